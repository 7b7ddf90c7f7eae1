using System;
using System.Collections;
using System.Collections.Generic;

namespace DBConverter
{
    /// <summary>
    /// One product record of a DBS file: the group header (_Materialname), the product line and
    /// the lines A to P, with the names and temperatures taken apart from them.
    /// </summary>
    public struct SimpoeStruct
    {
        public string _Materialname;
        public string _Productname;
        public string Materialname;
        public string Productname;
        public string Companyname;
        public string Melttemp;
        public string Moldtemp;
        public string Ejecttemp;
        public string A, B, C, D, E, F1, F2, G, H, I, J, K, L, M, N, O, P;
    }

    /// <summary>
    /// One C product as listed by AddToList_*: material, product line and the lines it merges.
    /// </summary>
    public struct CampusStruct
    {
        public string Materialname;
        public string Productname;
        public string A, B, C, E, G1, G2, H, L;
    }

    /// <summary>
    /// One Thomas file, as ReadThomasFile takes it apart.
    /// </summary>
    public struct ThomasStruct
    {
        public string Productname;
        public string Companyname;
        public string Materialname;
        public string Melttemp;
        public string Moldtemp;
        public string Ejecttemp;
        public string B, C, E1, G1, G2, H1, H2, I1, I2, L;
        public string[] D1;
        public string[] D2prefer;
        public string[] E2prefer;
    }

    /// <summary>
    /// Viscosity data of one product: rows of temperature (degC), shear rate (1/s), viscosity.
    /// </summary>
    public struct VisStruct
    {
        public string Productname;
        public double[,] data;
        public int datasize;
    }

    /// <summary>
    /// pvT data: data1 holds one row per isobar group {group, temperature, rows}, data2 one row
    /// per point {group, pressure, specific volume}.
    /// </summary>
    public struct PvtStruct
    {
        public double[,] data1;
        public double[,] data2;
        public int groupsize;
    }

    /// <summary>
    /// The records of one workbook as ConvertExcelToTxt writes them.
    /// </summary>
    public struct EvmetoStruct
    {
        public string Melttemp;
        public string Moldtemp;
        public string Ejecttemp;
        public string Ejectconv;
        public string Initialconv;
        public string Thermalsettype;
        public string Productname;
        public string Companyname;
        public string _Materialname;
        public string _Productname;
        public string A, B, C, D, E, F1, F2, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y;
    }

    /// <summary>
    /// Orders CampusStruct items by Materialname, then by Productname.
    /// </summary>
    public class CampusStructComparer : IComparer
    {
        public int Compare(object x, object y)
        {
            CampusStruct a = (CampusStruct)x;
            CampusStruct b = (CampusStruct)y;
            int result = String.CompareOrdinal(a.Materialname, b.Materialname);
            return result != 0 ? result : String.CompareOrdinal(a.Productname, b.Productname);
        }
    }

    /// <summary>
    /// Orders SimpoeStruct items by Materialname, so that equal materials stand together, then by
    /// Productname.
    /// </summary>
    public class SimpoeStructComparer : IComparer<SimpoeStruct>
    {
        public int Compare(SimpoeStruct a, SimpoeStruct b)
        {
            int result = String.CompareOrdinal(a.Materialname, b.Materialname);
            return result != 0 ? result : String.CompareOrdinal(a.Productname, b.Productname);
        }
    }
}
