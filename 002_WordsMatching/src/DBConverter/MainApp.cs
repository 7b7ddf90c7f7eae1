/*
 * Converts a material-property Excel workbook into a lettered text record through Excel COM
 * interop, and records which Excel generation is installed. Main picks the mode from the
 * arguments. For -totxt, ConvertExcelToTxt opens the workbook and stops early if
 * ConvertExcelToTxt_PreCheckItem finds a required label missing. Otherwise it reads each section
 * into string arrays, lets SelectTypeForm settle one viscosity model and one pvT model, runs a
 * DataFit fitter when a data-fit model is picked, and writes temporary files beside the workbook.
 * A flag file in the common application-data folder is cleared at each start and set again only
 * when that conversion throws.
 */
using System;
using System.Linq;
using System.IO;
using System.Windows.Forms;
using Excel = Microsoft.Office.Interop.Excel;
using System.Threading.Tasks;
using System.Globalization;

namespace DBConverter
{
    internal partial class MainApp
    {
        /// <summary>
        /// Type code for the conversion-failure flag. It is the only value
        /// CreateFailedExceptionFlag maps to a file name; any other value makes that method return
        /// without touching the disk.
        /// </summary>
        const Int32 FailedExceptionType_Initializer = 1;
        
        /// <summary>
        /// 應用程式的主要進入點。
        /// </summary>
        [STAThread]
        public static void Main(string[] args)
        {
            // Clears any failure flag left from an earlier run before the arguments are looked at.
            // Afterwards the flag exists only if this run's -totxt conversion threw.
            CreateFailedExceptionFlag(FailedExceptionType_Initializer, true);
            // With no arguments the process ends right after clearing the flag. Argument
            // combinations that match no branch below also end without output.
            if (args.Length == 0)
            {
                return;
            }
			
            if (args.Length == 2 && args[0] == "-totxt")
            {
                // Any exception from the conversion becomes the failure flag instead of escaping,
                // including a TypeInitializationException raised when a static initializer fails.
                // The process then ends normally, and the flag file is left as the sign of
                // failure.
                try
                {
                    ConvertExcelToTxt(args[1]);
                }
                catch(System.TypeInitializationException)
                {
                    CreateFailedExceptionFlag(FailedExceptionType_Initializer, false);
                }
                catch(System.Exception)
                {
                    CreateFailedExceptionFlag(FailedExceptionType_Initializer, false);
                }
            }
            else if (args.Length == 4 && args[0] == "-toxls")
            {
                // This call is not wrapped in a try block. An exception here ends the process
                // without setting the failure flag that was cleared above.
                ConvertTxtToExcel(args[1], args[2], args[3]);
            }
            else if (args.Length == 1 && args[0] == "-tocheckversion")
            {
                 // Needs exactly one argument. It creates or removes the Excel-generation marker
                 // file and writes nothing else.
                 CheckExcelVersion();
            }

        }

        /// <summary>
        /// Reads the workbook at filepath and writes its record to filepath + ".~tmp", so
        /// "mat.xlsx" yields "mat.xlsx.~tmp". When they apply, it also writes
        /// "mat.xlsxFamilyName.~tmp" and "mat.xlsxPVTRawData.~tmp", with no separator before those
        /// names. Values are carried as the cells' displayed Text strings, except the data-fit
        /// rows, which are parsed to double for fitting. Exceptions are not caught here.
        /// </summary>
        public static void ConvertExcelToTxt(string filepath)
        {
            int i;
            // Filled by MainForm.ReadInputData from the variable specific heat and variable
            // conductivity sheets. Their row count, GetUpperBound(0) + 1, decides whether the B
            // and C records fall back to tables.
            double[,] variablespecificheat = null;
            double[,] variablethermalconductivity = null;
            // The string arrays are at least as large as the slots assigned below. Slots never
            // assigned stay null, and the later emptiness checks test for both null and "".
            string[] product1 = new string[10];
            string[] TPDProcessAndDesignData = new string[10];
            string[] TGProduct = new string[5];
            string[] ThermalData = new string[5];
            string[] MechanicalData = new string[50];
            string[] SpecificData = new string[5];
            string[] ThermalConductivityData = new string[5];
            string[] CuringKineticData = new string[10];
            string[] pvtData = new string[50];
            string[] CPVT = new string[50];
            string[] viscosityData = new string[50];
            string[] NoFlowTemperature = new string[5];
            string[] MFRIndex = new string[5];
            // 16990 = 7 + 999 * 17. Slot 0 holds the single Fiber value and slots 1 to 6 the six
            // summary properties. From slot 7 come up to 999 detailed groups of 17 values each.
            string[] Fiber_Filler = new string[16990];
            string[] MaximumShearRate = new string[5];
            string[] MaximumShearStress = new string[5];
            string[] MaxMinMoldTemp = new string[5];
            string[] StressOpticalCoefficient = new string[5];
            string[] LeonovviscoelasticModeldata = new string[6];
            string[] LeonovviscoelasticModelWLFdata = new string[5];
            string[] ParallelShearModulus = new string[5];
            string[] CrystallizationKinetics = new string[8];
            string[] JunctureLossCoefficients = new string[2];
            string[] SolidDensity = new string[2];
            string[] HeatOfReaction = new string[1];
            string[] InductionTimeConstants = new string[2];
            // Hold the parsed viscosity and pvT input rows. Their datasize and groupsize are later
            // compared with 0 to decide whether the data-fit options count as available.
            VisStruct vfitdata = new VisStruct();
            PvtStruct pvtfitdata = new PvtStruct();
            int datacount;

            // Excel has to be running before the workbook can be added and before any GetValuePos
            // lookup.
            MainForm.StartExcelApp(false);

            // Workbooks.Add with a file name creates a new workbook based on that file, so the
            // source file is used as a template. The new workbook is kept in the shared
            // MainForm.excelWorkbook field.
            MainForm.excelWorkbook = MainForm.excelApp.Workbooks.Add(filepath);

            // When a required label is missing, Excel is quit and the method returns without
            // writing any file and without throwing. Main therefore sets no failure flag in this
            // case.
            if (ConvertExcelToTxt_PreCheckItem() == false)
            {
                MainForm.QuitExcelApp();
                return;
            }
            //General Description
            string sTemp = MainForm.GetValuePos("General Description", "Material", 1).Text;

            // Reads without a null test rely on ConvertExcelToTxt_PreCheckItem having found the
            // label. product1 keeps material (0), tradename (1), manufacturer (2) and data source
            // (3). Slot 0 later becomes the family-name file, slots 1 and 2 the header line, and
            // slot 3 the V record.
            product1[0] = MainForm.GetValuePos("General Description", "Material", 1).Text;
            product1[1] = MainForm.GetValuePos("General Description", "Tradename", 2).Text;
            product1[2] = MainForm.GetValuePos("General Description", "Manufacturer", 3).Text;
            // Data Source is not among the pre-checked labels. A missing label becomes "" here and
            // later a V record of -1.
            if (MainForm.GetValuePos("General Description", "Data Source", 4) != null)
            {
                product1[3] = MainForm.GetValuePos("General Description", "Data Source", 4).Text;
            }
            else
            {
                product1[3] = "";
            }

            //TPD, Processing & Design Data
            TPDProcessAndDesignData[0] = MainForm.GetValuePos("Processing and Design data", "Melt temperature", 1).Text;
            // TPDProcessAndDesignData keeps melt, mold and ejection temperatures (0 to 2),
            // ejection and initial conversion (3, 4) and polymer type (5). All six feed the header
            // line rather than a lettered record.
            TPDProcessAndDesignData[1] = MainForm.GetValuePos("Processing and Design data", "Mold wall temperature", 2).Text;
            TPDProcessAndDesignData[2] = MainForm.GetValuePos("Processing and Design data", "Ejection temp", 3).Text;
            TPDProcessAndDesignData[3] = MainForm.GetValuePos("Processing and Design data", "Ejection conversion", 4).Text;
            TPDProcessAndDesignData[4] = MainForm.GetValuePos("Processing and Design data", "Initial conversion", 5).Text;
            TPDProcessAndDesignData[5] = MainForm.GetValuePos("Processing and Design data", "Polymer type", 6).Text;
            //TG
            TGProduct[0] = MainForm.GetValuePos("Glass Transition Temperature", "Transition temperature", 1).Text;
            //Thermal
            ThermalData[0] = MainForm.GetValuePos("Thermal Properties", "a1,(Parallel)", 2).Text;
            // The two thermal-property values become the G record, which needs both of them to be
            // non-empty.
            ThermalData[1] = MainForm.GetValuePos("Thermal Properties", "a2,(Normal)", 3).Text;
            //Mechanical Data
            MechanicalData[0] = MainForm.GetValuePos("Mechanical Properties", "E1,(Parallel)", 2).Text;
            MechanicalData[1] = MainForm.GetValuePos("Mechanical Properties", "E2,(Normal)", 3).Text;
            MechanicalData[2] = MainForm.GetValuePos("Mechanical Properties", "n12(Parallel)", 6).Text;
            MechanicalData[3] = MainForm.GetValuePos("Mechanical Properties", "n23(Normal)", 7).Text;
            MechanicalData[4] = MainForm.GetValuePos("Mechanical Properties", "N(N=1~10)", 10).Text;
            MechanicalData[5] = MainForm.GetValuePos("Mechanical Properties", "Ge", 11).Text;
            MechanicalData[6] = MainForm.GetValuePos("Mechanical Properties", "G1", 12).Text;
            MechanicalData[7] = MainForm.GetValuePos("Mechanical Properties", "G2", 13).Text;
            MechanicalData[8] = MainForm.GetValuePos("Mechanical Properties", "G3", 14).Text;
            MechanicalData[9] = MainForm.GetValuePos("Mechanical Properties", "G4", 15).Text;
            MechanicalData[10] = MainForm.GetValuePos("Mechanical Properties", "G5", 16).Text;
            MechanicalData[11] = MainForm.GetValuePos("Mechanical Properties", "G6", 17).Text;
            MechanicalData[12] = MainForm.GetValuePos("Mechanical Properties", "G7", 18).Text;
            MechanicalData[13] = MainForm.GetValuePos("Mechanical Properties", "G8", 19).Text;
            MechanicalData[14] = MainForm.GetValuePos("Mechanical Properties", "G9", 20).Text;
            MechanicalData[15] = MainForm.GetValuePos("Mechanical Properties", "G10", 21).Text;

            MechanicalData[16] = MainForm.GetValuePos("Mechanical Properties", "L1", 24).Text;
            MechanicalData[17] = MainForm.GetValuePos("Mechanical Properties", "L2", 25).Text;
            MechanicalData[18] = MainForm.GetValuePos("Mechanical Properties", "L3", 26).Text;
            MechanicalData[19] = MainForm.GetValuePos("Mechanical Properties", "L4", 27).Text;
            MechanicalData[20] = MainForm.GetValuePos("Mechanical Properties", "L5", 28).Text;
            MechanicalData[21] = MainForm.GetValuePos("Mechanical Properties", "L6", 29).Text;
            MechanicalData[22] = MainForm.GetValuePos("Mechanical Properties", "L7", 30).Text;
            MechanicalData[23] = MainForm.GetValuePos("Mechanical Properties", "L8", 31).Text;
            MechanicalData[24] = MainForm.GetValuePos("Mechanical Properties", "L9", 32).Text;
            MechanicalData[25] = MainForm.GetValuePos("Mechanical Properties", "L10", 33).Text;
            //Specific
            SpecificData[0] = MainForm.GetValuePos("Specific Heat", "cp (avg)", 1).Text;
            //ThermalConductivity
            ThermalConductivityData[0] = MainForm.GetValuePos("Thermal Conductivity", "k (avg)", 1).Text;
            //CuringKinetic
            CuringKineticData[0] = MainForm.GetValuePos("Curing Kinetic", "m", 2).Text;
            // The six curing constants m, n, a1, a2, E1 and E2 keep this order in both forms of
            // the J record.
            CuringKineticData[1] = MainForm.GetValuePos("Curing Kinetic", "n", 3).Text;
            CuringKineticData[2] = MainForm.GetValuePos("Curing Kinetic", "a1", 4).Text;
            CuringKineticData[3] = MainForm.GetValuePos("Curing Kinetic", "a2", 5).Text;
            CuringKineticData[4] = MainForm.GetValuePos("Curing Kinetic", "E1", 6).Text;
            CuringKineticData[5] = MainForm.GetValuePos("Curing Kinetic", "E2", 7).Text;

            //Heat of Reaction
            HeatOfReaction[0] = MainForm.GetValuePos("Heat of Reaction", "Heat of Reaction", 1).Text;
            //Induction Time Constants
            InductionTimeConstants[0] = MainForm.GetValuePos("Induction Time Constants", "B1", 1).Text;
            // If Heat of Reaction or either induction constant is non-empty, the J record switches
            // to its nine-value form.
            InductionTimeConstants[1] = MainForm.GetValuePos("Induction Time Constants", "B2", 2).Text;
            //pvt
            pvtData[0] = MainForm.GetValuePos("pvT", "p", 2).Text;
            // pvtData keeps the constant density p in slot 0 and the three Spencer-Gilmore values
            // in slots 1 to 3. The ten-constant Tait set is in slots 4 to 13 and the
            // thirteen-constant set in slots 14 to 26. Each block feeds one choice of E record.
            pvtData[1] = MainForm.GetValuePos("pvT", "p'", 5).Text;
            pvtData[2] = MainForm.GetValuePos("pvT", "v'", 6).Text;
            pvtData[3] = MainForm.GetValuePos("pvT", "R'", 7).Text;
            pvtData[4] = MainForm.GetValuePos("pvT", "B1m, [m3/kg]", 10).Text;
            pvtData[5] = MainForm.GetValuePos("pvT", "B2m, [m3/kg.K]", 11).Text;
            pvtData[6] = MainForm.GetValuePos("pvT", "B3m, [Pa]", 12).Text;
            pvtData[7] = MainForm.GetValuePos("pvT", "B4m, [1/K]", 13).Text;
            pvtData[8] = MainForm.GetValuePos("pvT", "B1s, [m3/kg]", 14).Text;
            pvtData[9] = MainForm.GetValuePos("pvT", "B2s, [m3/kg.K]", 15).Text;
            pvtData[10] = MainForm.GetValuePos("pvT", "B3s, [Pa]", 16).Text;
            pvtData[11] = MainForm.GetValuePos("pvT", "B4s, [1/K]", 17).Text;
            pvtData[12] = MainForm.GetValuePos("pvT", "B5, [K]", 18).Text;
            pvtData[13] = MainForm.GetValuePos("pvT", "B6, [K/Pa]", 19).Text;
            // The same labels appear again for the thirteen-constant set, so only the third
            // argument separates these cells from those in slots 4 to 13.
            pvtData[14] = MainForm.GetValuePos("pvT", "B1m, [m3/kg]", 22).Text;
            pvtData[15] = MainForm.GetValuePos("pvT", "B2m, [m3/kg.K]", 23).Text;
            pvtData[16] = MainForm.GetValuePos("pvT", "B3m, [Pa]", 24).Text;
            pvtData[17] = MainForm.GetValuePos("pvT", "B4m, [1/K]", 25).Text;
            pvtData[18] = MainForm.GetValuePos("pvT", "B1s, [m3/kg]", 26).Text;
            pvtData[19] = MainForm.GetValuePos("pvT", "B2s, [m3/kg.K]", 27).Text;
            pvtData[20] = MainForm.GetValuePos("pvT", "B3s, [Pa]", 28).Text;
            pvtData[21] = MainForm.GetValuePos("pvT", "B4s, [1/K]", 29).Text;
            pvtData[22] = MainForm.GetValuePos("pvT", "B5, [K]", 30).Text;
            pvtData[23] = MainForm.GetValuePos("pvT", "B6, [K/Pa]", 31).Text;
            pvtData[24] = MainForm.GetValuePos("pvT", "B7, [m3/kg]", 32).Text;
            pvtData[25] = MainForm.GetValuePos("pvT", "B8, [1/K]", 33).Text;
            pvtData[26] = MainForm.GetValuePos("pvT", "B9, [1/Pa]", 34).Text;
            //viscosity
            viscosityData[0] = MainForm.GetValuePos("Viscosity", "eta", 2).Text;
            // viscosityData groups: 0 Newton, 1 to 3 power law, 4 to 8 five-constant
            // Cross-Arrhenius, 9 to 13 six-constant Cross-Arrhenius, 14 to 20 Cross-WLF, 21 to 25
            // the eight-constant WLF model, 26 thermoset Newton, 27 to 31 reactive model and 32 to
            // 38 Macosko. Each group sets one m_bVis flag when complete.
            viscosityData[1] = MainForm.GetValuePos("Viscosity", "B", 5).Text;
            viscosityData[2] = MainForm.GetValuePos("Viscosity", "Tb", 6).Text;
            viscosityData[3] = MainForm.GetValuePos("Viscosity", "n", 7).Text;
            viscosityData[4] = MainForm.GetValuePos("Viscosity", "B", 10).Text;
            viscosityData[5] = MainForm.GetValuePos("Viscosity", "Tb", 11).Text;
            viscosityData[6] = MainForm.GetValuePos("Viscosity", "t*", 12).Text;
            viscosityData[7] = MainForm.GetValuePos("Viscosity", "n", 13).Text;
            viscosityData[8] = MainForm.GetValuePos("Viscosity", "Beta", 14).Text;
            viscosityData[9] = MainForm.GetValuePos("Viscosity", "B", 17).Text;
            viscosityData[10] = MainForm.GetValuePos("Viscosity", "Tb", 18).Text;
            viscosityData[11] = MainForm.GetValuePos("Viscosity", "C", 19).Text;
            viscosityData[12] = MainForm.GetValuePos("Viscosity", "n", 20).Text;
            viscosityData[13] = MainForm.GetValuePos("Viscosity", "Beta", 21).Text;
            viscosityData[14] = MainForm.GetValuePos("Viscosity", "n", 25).Text;
            viscosityData[15] = MainForm.GetValuePos("Viscosity", "t*", 26).Text;
            viscosityData[16] = MainForm.GetValuePos("Viscosity", "A1", 27).Text;
            viscosityData[17] = MainForm.GetValuePos("Viscosity", "A2", 28).Text;
            viscosityData[18] = MainForm.GetValuePos("Viscosity", "D1", 29).Text;
            viscosityData[19] = MainForm.GetValuePos("Viscosity", "D2", 30).Text;
            viscosityData[20] = MainForm.GetValuePos("Viscosity", "D3", 31).Text;
            viscosityData[21] = MainForm.GetValuePos("Viscosity", "K1", 34).Text;
            viscosityData[22] = MainForm.GetValuePos("Viscosity", "K2", 35).Text;
            viscosityData[23] = MainForm.GetValuePos("Viscosity", "K3", 36).Text;
            viscosityData[24] = MainForm.GetValuePos("Viscosity", "K4", 37).Text;
            viscosityData[25] = MainForm.GetValuePos("Viscosity", "K5", 38).Text;
            viscosityData[26] = MainForm.GetValuePos("Viscosity", "eta", 45).Text;
            viscosityData[27] = MainForm.GetValuePos("Viscosity", "B", 48).Text;
            viscosityData[28] = MainForm.GetValuePos("Viscosity", "Tb", 49).Text;
            viscosityData[29] = MainForm.GetValuePos("Viscosity", "alpha", 50).Text;
            viscosityData[30] = MainForm.GetValuePos("Viscosity", "c1", 51).Text;
            viscosityData[31] = MainForm.GetValuePos("Viscosity", "c2", 52).Text;
            viscosityData[32] = MainForm.GetValuePos("Viscosity", "B", 55).Text;
            viscosityData[33] = MainForm.GetValuePos("Viscosity", "Tb", 56).Text;
            viscosityData[34] = MainForm.GetValuePos("Viscosity", "tau", 57).Text;
            viscosityData[35] = MainForm.GetValuePos("Viscosity", "n", 58).Text;
            viscosityData[36] = MainForm.GetValuePos("Viscosity", "alpha", 59).Text;
            viscosityData[37] = MainForm.GetValuePos("Viscosity", "c1", 60).Text;
            viscosityData[38] = MainForm.GetValuePos("Viscosity", "c2", 61).Text;
            //noflow
            Excel.Range exNoFlowVal = MainForm.GetValuePos("No-Flow Temperature", "No-Flow Temperature", 1);

            // Optional section. A missing label yields "", which later turns into a K record of
            // -1.
            if (exNoFlowVal != null)
            {
                NoFlowTemperature[0] = exNoFlowVal.Text;
            }
            else
            {
                NoFlowTemperature[0] = "";
            }

            //mfr
            Excel.Range exMFRVal = MainForm.GetValuePos("Melt Flow Rate Index", "MFR", 1);

            // Same optional pattern as No-Flow Temperature, ending in the L record.
            if(exMFRVal!=null)
                MFRIndex[0] = exMFRVal.Text;
            else
                MFRIndex[0] = "";

            //Fiber & Filler
            Excel.Range exFiber_FillerVal = MainForm.GetValuePos("Fiber", "Fiber", 1);
            // The single Fiber value is the lowest-priority source for the M record. It is used
            // only when no detailed group and no summary property is filled.
            if (exFiber_FillerVal != null)
                Fiber_Filler[0] = exFiber_FillerVal.Text;
            else
                Fiber_Filler[0] = "";

            // A missing label leaves its slot null, which the record builder treats as empty.
            Fiber_Filler[1] = MainForm.GetValuePos("Fiber", "Fiber Percentage", 4)?.Text;
            Fiber_Filler[2] = MainForm.GetValuePos("Fiber", "Aspect Ratio", 5)?.Text;
            Fiber_Filler[3] = MainForm.GetValuePos("Fiber", "Coefficient of Thermal Expansion", 6)?.Text;
            Fiber_Filler[4] = MainForm.GetValuePos("Fiber", "Elastic Modulus", 7)?.Text;
            Fiber_Filler[5] = MainForm.GetValuePos("Fiber", "Poisson's Ratio", 8)?.Text;
            Fiber_Filler[6] = MainForm.GetValuePos("Fiber", "Density", 9)?.Text;

            // idx walks the detailed slots starting at 7. Group i (counted from 0) ends up in
            // slots 7 + 17i to 23 + 17i, and at most 999 groups are read, which matches the array
            // size.
            int idx = 7;
            for (i = 0; i < 999; ++i)
            {
                // Each group occupies 17 consecutive rows of column 1, starting at row 17i + 1;
                // for i = 2 that is rows 35 to 51. Only the group's first three rows are tested
                // before it is read.
                string sGroup_A = MainForm.GetValuePos("Detailed Fiber and Filler Properties (17*n constants)", i * 17 + 1, 1).Text;
                string sGroup_B = MainForm.GetValuePos("Detailed Fiber and Filler Properties (17*n constants)", i * 17 + 2, 1).Text;
                string sGroup_C = MainForm.GetValuePos("Detailed Fiber and Filler Properties (17*n constants)", i * 17 + 3, 1).Text;

                // A group whose first three cells are not all filled ends the scan. A gap
                // therefore stops reading even if later groups exist.
                if (MainForm.ValueNotEmpty(sGroup_A) == false || MainForm.ValueNotEmpty(sGroup_B) == false || MainForm.ValueNotEmpty(sGroup_C) == false)
                    break;

                // The first value of every group passes through MainForm.ConvertSaveStr(sValue,
                // true). The other 16 values are copied as displayed.
                for (Int32 j = 0; j < 17; j++)
                {
                    string sValue = MainForm.GetValuePos("Detailed Fiber and Filler Properties (17*n constants)", i * 17 + j + 1, 1).Text;
                    if (j == 0)
                        //第一項轉文字
                        Fiber_Filler[idx++] = MainForm.ConvertSaveStr(sValue, true);
                    else
                        Fiber_Filler[idx++] = sValue;
                }
            }

            //MaxShearRate
            Excel.Range exMaxShearRateVal = MainForm.GetValuePos("Maximum Shear Rate", "Maximum Shear Rate", 1);
            // Optional single value. A missing label gives "" and later an N record of -1; the
            // shear-stress block below works the same way for the O record.
            if (exMaxShearRateVal != null)
                MaximumShearRate[0] = exMaxShearRateVal.Text;
            else
                MaximumShearRate[0] = "";

            //MaxShearStress
            Excel.Range exMaxShearStressVal = MainForm.GetValuePos("Maximum Shear Stress", "Maximum Shear Stress", 1);

            if (exMaxShearStressVal != null)
                MaximumShearStress[0] = exMaxShearStressVal.Text;
            else
                MaximumShearStress[0] = "";

            //MaxMinMoldTemp
            Excel.Range mmtMaximumMeltTemp = MainForm.GetValuePos("Max. Min. Mold Temp", "Maximum Melt temperature", 1);
            Excel.Range mmtMinimumMeltTemp = MainForm.GetValuePos("Max. Min. Mold Temp", "Minimum Melt temperature", 2);
            Excel.Range mmtMaximumMoldTemp = MainForm.GetValuePos("Max. Min. Mold Temp", "Maximum Mold temperature", 3);
            Excel.Range mmtMinimumMoldTemp = MainForm.GetValuePos("Max. Min. Mold Temp", "Minimum Mold temperature", 4);

            // All four temperatures are kept only when all four labels exist. If any one is
            // missing, all four slots become "" and the P record is written as -1.
            if (mmtMaximumMeltTemp==null || mmtMinimumMeltTemp==null || mmtMaximumMoldTemp==null || mmtMinimumMoldTemp==null)
            {
                MaxMinMoldTemp[0] = "";
                MaxMinMoldTemp[1] = "";
                MaxMinMoldTemp[2] = "";
                MaxMinMoldTemp[3] = "";
            }
            else 
            {
                MaxMinMoldTemp[0] = mmtMaximumMeltTemp.Text;
                MaxMinMoldTemp[1] = mmtMinimumMeltTemp.Text;
                MaxMinMoldTemp[2] = mmtMaximumMoldTemp.Text;
                MaxMinMoldTemp[3] = mmtMinimumMoldTemp.Text;
            }
            
            //StressOpticalCoefficient
            Excel.Range sococAboveTg = MainForm.GetValuePos("Stress Optical Coefficient", "Above Tg", 1);
            Excel.Range sococBelowTg = MainForm.GetValuePos("Stress Optical Coefficient", "Below Tg", 2);

            // The two coefficients are kept or blanked together, feeding the Q record.
            if(sococAboveTg==null || sococBelowTg==null)
            {
                StressOpticalCoefficient[0] = "";  
                StressOpticalCoefficient[1] = "";  
            }
            else
            {
                StressOpticalCoefficient[0] = sococAboveTg.Text;
                StressOpticalCoefficient[1] = sococBelowTg.Text;
            }
            

            //LeonovviscoelasticModeldata
            Excel.Range lvmdT0 = MainForm.GetValuePos("Leonov viscoelastic model data", "T0", 1);
            Excel.Range lvmdEthda0 = MainForm.GetValuePos("Leonov viscoelastic model data", "Ethda0", 2);
            Excel.Range lvmdLanda0 = MainForm.GetValuePos("Leonov viscoelastic model data", "Landa0", 3);
            Excel.Range lvmdEthda1 = MainForm.GetValuePos("Leonov viscoelastic model data", "Ethda1", 4);
            Excel.Range lvmdLanda1 = MainForm.GetValuePos("Leonov viscoelastic model data", "Landa1", 5);
            Excel.Range lvmds = MainForm.GetValuePos("Leonov viscoelastic model data", "s", 6);


            // All six Leonov labels must exist. Otherwise all six slots are blanked and the R
            // record becomes -1.
            if (lvmdT0 == null || lvmdEthda0 == null || lvmdLanda0 == null || lvmdEthda1 == null || lvmdLanda1 == null || lvmds == null)
            {
                LeonovviscoelasticModeldata[0] = "";
                LeonovviscoelasticModeldata[1] = "";
                LeonovviscoelasticModeldata[2] = "";
                LeonovviscoelasticModeldata[3] = "";
                LeonovviscoelasticModeldata[4] = "";
                LeonovviscoelasticModeldata[5] = "";
            }
            else
            {
                LeonovviscoelasticModeldata[0] = lvmdT0.Text;
                LeonovviscoelasticModeldata[1] = lvmdEthda0.Text;
                LeonovviscoelasticModeldata[2] = lvmdLanda0.Text;
                LeonovviscoelasticModeldata[3] = lvmdEthda1.Text;
                LeonovviscoelasticModeldata[4] = lvmdLanda1.Text;
                LeonovviscoelasticModeldata[5] = lvmds.Text;
            }

            //LeonovviscoelasticModelWLFdata
            Excel.Range lvmwdC1 = MainForm.GetValuePos("Leonov viscoelastic model WLF data", "C1", 1);
            Excel.Range lvmwdC2= MainForm.GetValuePos("Leonov viscoelastic model WLF data", "C2", 2);
            Excel.Range lvmwdTref = MainForm.GetValuePos("Leonov viscoelastic model WLF data", "Tref", 3);


            // Same all-or-nothing rule for C1, C2 and Tref, feeding the S record.
            if (lvmwdC1 == null || lvmwdC2 == null || lvmwdTref == null )
            {
                LeonovviscoelasticModelWLFdata[0] = "";
                LeonovviscoelasticModelWLFdata[1] = "";
                LeonovviscoelasticModelWLFdata[2] = "";
            }
            else
            {
                LeonovviscoelasticModelWLFdata[0] = lvmwdC1.Text;
                LeonovviscoelasticModelWLFdata[1] = lvmwdC2.Text;
                LeonovviscoelasticModelWLFdata[2] = lvmwdTref.Text;
            }
            //ParallelShearModulus
            Excel.Range psm = MainForm.GetValuePos("Parallel Shear Modulus", "Parallel Shear Modulus", 1);
            // Single optional value for the T record.
            if(psm==null)
            {
                ParallelShearModulus[0] = "";
            }
            else
            {
                ParallelShearModulus[0] = psm.Text;
            }

            //CrystallizationKinetics
            Excel.Range cKerTm = MainForm.GetValuePos("Crystallization Kinetics", "Tm", 1);
            Excel.Range cKerXend = MainForm.GetValuePos("Crystallization Kinetics", "X∞", 2);
            Excel.Range cKern = MainForm.GetValuePos("Crystallization Kinetics", "n", 3);
            Excel.Range cKerdeltaHc = MainForm.GetValuePos("Crystallization Kinetics", "delta-Hc", 4);
            Excel.Range cKerKg = MainForm.GetValuePos("Crystallization Kinetics", "Kg", 5);
            Excel.Range cKert_half = MainForm.GetValuePos("Crystallization Kinetics", "1/t-half", 6);
            Excel.Range cKerC1 = MainForm.GetValuePos("Crystallization Kinetics", "C1", 7);
            Excel.Range cKerC2 = MainForm.GetValuePos("Crystallization Kinetics", "C2", 8);

            // All eight crystallization labels must exist for any of them to reach the U record.
            if (cKerTm == null || cKerXend == null || cKern == null || cKerdeltaHc == null || cKerKg == null || cKert_half == null || cKerC1 == null || cKerC2 == null)
            {
                CrystallizationKinetics[0] = "";
                CrystallizationKinetics[1] = "";
                CrystallizationKinetics[2] = "";
                CrystallizationKinetics[3] = "";
                CrystallizationKinetics[4] = "";
                CrystallizationKinetics[5] = "";
                CrystallizationKinetics[6] = "";
                CrystallizationKinetics[7] = "";
            }
            else
            {
                CrystallizationKinetics[0] = cKerTm.Text;
                CrystallizationKinetics[1] = cKerXend.Text;
                CrystallizationKinetics[2] = cKern.Text;
                CrystallizationKinetics[3] = cKerdeltaHc.Text;
                CrystallizationKinetics[4] = cKerKg.Text;
                CrystallizationKinetics[5] = cKert_half.Text;
                CrystallizationKinetics[6] = cKerC1.Text;
                CrystallizationKinetics[7] = cKerC2.Text;
            }

            //JunctureLossCoefficients
            Excel.Range jlcC1 = MainForm.GetValuePos("Juncture Loss Coefficients", "C1", 1);
            Excel.Range jlcC2 = MainForm.GetValuePos("Juncture Loss Coefficients", "C2", 2);

            // The two juncture coefficients are kept or blanked together for the W record.
            if(jlcC1==null || jlcC2 == null)
            {
                JunctureLossCoefficients[0] ="";
                JunctureLossCoefficients[1] ="";
            }
            else
            {
                JunctureLossCoefficients[0] = jlcC1.Text;
                JunctureLossCoefficients[1] = jlcC2.Text;
            }

            //SolidDensity
            Excel.Range sdSolidDensity = MainForm.GetValuePos("Solid Density", "Solid Density", 1);
            Excel.Range sdMeltDensity = MainForm.GetValuePos("Solid Density", "Melt Density", 1);

            // Solid and melt density are handled separately, because the X record has forms for
            // both values, for melt only and for solid only.
            if (sdSolidDensity == null)
            {
                SolidDensity[0] = "";
            }
            else
            {
                SolidDensity[0] = sdSolidDensity.Text;
            }

            if (sdMeltDensity == null)
            {
                SolidDensity[1] = "";
            }
            else
            {
                SolidDensity[1] = sdMeltDensity.Text;
            }

            //variable Specific heat
            variablespecificheat = MainForm.ReadInputData("Variable Specific Heat", 2, 2);

            //variablethermalconductivity
            variablethermalconductivity = MainForm.ReadInputData("Variable Thermal Conductivity", 2, 2);

            //viscosity input data
            datacount = 0;
            // Counts the rows of the viscosity input sheet, from row 2 downward in column 0, until
            // a cell is missing or empty. With rows 2 to 6 filled and row 7 empty, datacount is 5;
            // rows after a gap are ignored.
            i = 2;
            do
            {
                if (MainForm.GetValuePos("Viscosity input data", i, 0) == null)
                    break;

                sTemp = MainForm.GetValuePos("Viscosity input data", i, 0).Text;
                if (sTemp == null || sTemp == "")
                    break;

                datacount++;
                i++;
            } while (true);
            if (datacount > 0)
            {
                // Each row's three columns are parsed after RemoveNonNumberChar cuts the text at
                // its first non-numeric character. A cell whose text starts with anything else
                // becomes an empty string, and double.Parse throws a FormatException.
                vfitdata.datasize = datacount;
                vfitdata.data = new double[datacount, 3];
                i = 2;
                for (Int32 jj = 0; jj < datacount; jj++)
                {
                    vfitdata.data[jj, 0] = double.Parse(RemoveNonNumberChar(MainForm.GetValuePos("Viscosity input data", i, 0).Text), NumberStyles.Float);
                    vfitdata.data[jj, 1] = double.Parse(RemoveNonNumberChar(MainForm.GetValuePos("Viscosity input data", i, 1).Text), NumberStyles.Float);
                    vfitdata.data[jj, 2] = double.Parse(RemoveNonNumberChar(MainForm.GetValuePos("Viscosity input data", i, 2).Text), NumberStyles.Float);
                    i++;
                }
            }

            //pvt input data
            datacount = 0;
            // Same row count for the pvT input sheet: temperature in column 0 and the two other
            // values in columns 1 and 2.
            i = 2;
            do
            {
                if (MainForm.GetValuePos("pvT input data", i, 0) == null)
                    break;

                sTemp = MainForm.GetValuePos("pvT input data", i, 0).Text;
                if (sTemp == null || sTemp == "")
                    break;

                datacount++;
                i++;
            } while (true);
            if (datacount > 0)
            {
                // Sized by row count, because there can be no more temperature groups than rows.
                // Unused trailing rows of data1 stay 0.
                pvtfitdata.data1 = new double[datacount, 3];
                pvtfitdata.data2 = new double[datacount, 3];

                //find same temp
                int group = 0;
                i = 2;
                // last_temp starts at a value the first row's temperature normally differs from,
                // so the first row opens group 1.
                double last_temp = -65535;
                Int32 jj = 0;
                for (jj = 0; jj < datacount; jj++)
                {
                    double d = double.Parse(RemoveNonNumberChar(MainForm.GetValuePos("pvT input data", i, 0).Text), NumberStyles.Float);
                    // Consecutive rows with the same temperature share a group. Temperatures 100,
                    // 100, 150 give data1 rows {1, 100, 2} and {2, 150, 1}, meaning group number,
                    // temperature and row count. The sequence 100, 150, 100 gives three groups,
                    // since only neighbouring rows are compared.
                    if (d != last_temp)
                    {
                        group++;
                        pvtfitdata.data1[group-1, 0] = group;
                        pvtfitdata.data1[group-1, 1] = d;
                        pvtfitdata.data1[group-1, 2] = 1;
                        last_temp = d;
                    }
                    else
                    {
                        pvtfitdata.data1[group - 1, 2]++;
                    }
                    // data2 keeps one row per input row: its group number and the two other
                    // columns, in sheet order. SavePVTRawData relies on this order to pair rows
                    // with groups.
                    pvtfitdata.data2[jj, 0] = group;
                    pvtfitdata.data2[jj, 1] = double.Parse(RemoveNonNumberChar(MainForm.GetValuePos("pvT input data", i, 1).Text), NumberStyles.Float);
                    pvtfitdata.data2[jj, 2] = double.Parse(RemoveNonNumberChar(MainForm.GetValuePos("pvT input data", i, 2).Text), NumberStyles.Float);
                    i++;
                }
                // groupsize is only set when at least one pvT input row exists.
                pvtfitdata.groupsize = group;
            }

            //Cured pvT
            CPVT[0] = MainForm.GetValuePos("Cured pvT", "p", 2).Text;
            // CPVT keeps p in slot 0 and the ten cured constants in slots 1 to 10, feeding the Y
            // record.
            CPVT[1] = MainForm.GetValuePos("Cured pvT", "B1m, [m3/kg]", 5).Text;
            CPVT[2] = MainForm.GetValuePos("Cured pvT", "B2m, [m3/kg.K]", 6).Text;
            CPVT[3] = MainForm.GetValuePos("Cured pvT", "B3m, [Pa]", 7).Text;
            CPVT[4] = MainForm.GetValuePos("Cured pvT", "B4m, [1/K]", 8).Text;
            CPVT[5] = MainForm.GetValuePos("Cured pvT", "B1s, [m3/kg]", 9).Text;
            CPVT[6] = MainForm.GetValuePos("Cured pvT", "B2s, [m3/kg.K]", 10).Text;
            CPVT[7] = MainForm.GetValuePos("Cured pvT", "B3s, [Pa]", 11).Text;
            CPVT[8] = MainForm.GetValuePos("Cured pvT", "B4s, [1/K]", 12).Text;
            CPVT[9] = MainForm.GetValuePos("Cured pvT", "B5, [K]", 13).Text;
            CPVT[10] = MainForm.GetValuePos("Cured pvT", "B6, [K/Pa]", 14).Text;

            //print to txt:
            EvmetoStruct currItem = new EvmetoStruct(); // define structure type

            // -9.999999e+99 is data was not finished

            //General Setting
            currItem.Melttemp = TPDProcessAndDesignData[0];
            currItem.Moldtemp = TPDProcessAndDesignData[1];
            currItem.Ejecttemp = TPDProcessAndDesignData[2];
            // An empty ejection or initial conversion is written as -9.999999e+99, so those two
            // positions are never blank in the header line.
            currItem.Ejectconv = (TPDProcessAndDesignData[3] == null || TPDProcessAndDesignData[3] == "") ? "-9.999999e+99" : TPDProcessAndDesignData[3];
            currItem.Initialconv = (TPDProcessAndDesignData[4] == null || TPDProcessAndDesignData[4] == "") ? "-9.999999e+99" : TPDProcessAndDesignData[4];
            // Only whether a polymer type is given is recorded: "0" when it is empty, "1"
            // otherwise.
            currItem.Thermalsettype = (TPDProcessAndDesignData[5] == null || TPDProcessAndDesignData[5] == "") ? "0" : "1";
            currItem.Productname = product1[1];
            currItem.Companyname = product1[2];
            currItem._Materialname = "1     1  " + product1[0] + "   | " + currItem.Melttemp + "  " + currItem.Moldtemp + "  " + currItem.Ejecttemp + "  " +
                currItem.Ejectconv + "  " + currItem.Initialconv + "   | Type:" + currItem.Thermalsettype;

            // Builds the header line, for example "Maker / Grade  | 230  50  120  -9.999999e+99
            // -9.999999e+99   | Type:0". Without a manufacturer, the "Maker / " prefix is left
            // out.
            if (MainForm.ValueNotEmpty(currItem.Companyname))
            {
                currItem._Productname = currItem.Companyname + " / " + currItem.Productname + "  | " + currItem.Melttemp + "  " + currItem.Moldtemp + "  " + currItem.Ejecttemp + "  " + currItem.Ejectconv + "  "
                                                + currItem.Initialconv + "   | Type:" + currItem.Thermalsettype;
            }
            else
            {
                currItem._Productname = currItem.Productname + "  | " + currItem.Melttemp + "  " + currItem.Moldtemp + "  " + currItem.Ejecttemp + "  " + currItem.Ejectconv + "  "
                                                + currItem.Initialconv + "   | Type:" + currItem.Thermalsettype;
            }

            // Most lettered lines hold five spaces, the letter, three spaces, the number of
            // values, three spaces, and then the values separated by two spaces. A count of -1
            // marks a section with no data. The A record is written even when Tg is empty.
            currItem.A = "     A   1   " + TGProduct[0];

            if (SpecificData[0] != null && SpecificData[0] != "")
            {
                // A constant specific heat takes priority over the variable table.
                currItem.B = "     B   1   " + SpecificData[0];
            }
            else
            {
                // Otherwise the table rows are written as pairs with count = rows * 2, so three
                // rows give "     B   6   t0  c0  t1  c1  t2  c2 | Method:1". With neither source,
                // B stays null and is written as an empty line.
                if (variablespecificheat != null && variablespecificheat.GetUpperBound(0) + 1 > 0)
                {
                    i = variablespecificheat.GetUpperBound(0) + 1;
                    currItem.B = "     B   " + Convert.ToString(i * 2) + " ";
                    for (Int32 jj=0; jj< i;jj++)
                    {
                        currItem.B = currItem.B + "  " + Convert.ToString(variablespecificheat[jj, 0]) + "  " + Convert.ToString(variablespecificheat[jj, 1]);
                    }

                    currItem.B = currItem.B + " | Method:1";
                }
            }

            if (ThermalConductivityData[0] != null && ThermalConductivityData[0] != "")
            {
                currItem.C = "     C   1   " + ThermalConductivityData[0];
            }
            else
            {
                // Same rule as for B: constant conductivity first, then the variable table as
                // value pairs. Otherwise C stays null and becomes an empty line.
                if (variablethermalconductivity != null && variablethermalconductivity.GetUpperBound(0) + 1 > 0)
                {
                    i = variablethermalconductivity.GetUpperBound(0) + 1;
                    currItem.C = "     C   " + Convert.ToString(i * 2) + " ";
                    for (Int32 jj = 0; jj < i; jj++)
                    {
                        currItem.C = currItem.C + "  " + Convert.ToString(variablethermalconductivity[jj, 0]) + "  " + Convert.ToString(variablethermalconductivity[jj, 1]);
                    }
                    currItem.C = currItem.C + " | Method:1";
                }
            }

            // The m_bVis and m_bPvt flags tell the form which models have a complete set of
            // values, and viscount and pvtcount count those models.
            SelectTypeForm stForm = new SelectTypeForm();
            int viscount = 0, pvtcount = 0;
            // m_bVis indices follow the viscosityData groups: 0 Newton, 1 power law, 2 and 3
            // Cross-Arrhenius with five and six constants, 4 Cross-WLF, 5 eight-constant WLF, 6
            // thermoset Newton, 7 reactive, 8 Macosko, 9 fitted input data. A group counts only if
            // every value in it is non-null and non-empty.
            if(viscosityData[0]!=null && viscosityData[0]!="")
            {
                stForm.m_bVis[0] = true;
                viscount++;
            }
            if (viscosityData[1] != null && viscosityData[2] != null && viscosityData[3] != null &&
                viscosityData[1]!="" && viscosityData[2]!="" && viscosityData[3]!=""  )
            {
                stForm.m_bVis[1] = true;
                viscount++;

            }

            if( viscosityData[4]!=null && viscosityData[5]!=null && viscosityData[6]!=null && viscosityData[7]!=null && viscosityData[8]!=null &&
                viscosityData[4] != "" && viscosityData[5] != "" && viscosityData[6] != "" && viscosityData[7] != "" && viscosityData[8] != "")
            {
                stForm.m_bVis[2] = true;
                viscount++;

            }

            if (viscosityData[9] != null && viscosityData[10] != null && viscosityData[11] != null && viscosityData[12] != null && viscosityData[13] != null &&
                viscosityData[9] != "" && viscosityData[10] != "" && viscosityData[11] != "" && viscosityData[12] != "" && viscosityData[13] != "")
            {
                stForm.m_bVis[3] = true;
                viscount++;
            }

            // All seven values, D3 included, must be filled, as the D record writes seven.
            if (viscosityData[14] != null && viscosityData[15] != null && viscosityData[16] != null && viscosityData[17] != null && viscosityData[18] != null
                    && viscosityData[19] != null && viscosityData[20] != null &&
                viscosityData[14] != "" && viscosityData[15] != "" && viscosityData[16] != "" && viscosityData[17] != "" && viscosityData[18] != "" 
                    && viscosityData[19] != "" && viscosityData[20] != "")
            {
                stForm.m_bVis[4] = true;
                viscount++;
            }

            if (viscosityData[21] != null && viscosityData[22] != null && viscosityData[23] != null && viscosityData[24] != null && viscosityData[25] != null &&
                viscosityData[21] != "" && viscosityData[22] != "" && viscosityData[23] != "" && viscosityData[24] != "" && viscosityData[25] != "")
            {
                stForm.m_bVis[5] = true;
                viscount++;
            }

            if(viscosityData[26]!=null && viscosityData[26]!="")
            {
                stForm.m_bVis[6] = true;
                viscount++;
            }

            if(viscosityData[27]!=null && viscosityData[28]!=null && viscosityData[29]!=null && viscosityData[30]!=null && viscosityData[31]!=null &&
                viscosityData[27]!="" && viscosityData[28]!="" && viscosityData[29]!="" && viscosityData[30]!="" && viscosityData[31]!="")
            {
                stForm.m_bVis[7] = true;
                viscount++;
            }

            if(viscosityData[32]!=null && viscosityData[33]!=null && viscosityData[34]!=null && viscosityData[35]!=null && viscosityData[36]!=null && viscosityData[37]!=null && viscosityData[38]!=null &&
               viscosityData[32]!="" && viscosityData[33]!="" && viscosityData[34]!="" && viscosityData[35]!="" && viscosityData[36]!="" && viscosityData[37]!="" && viscosityData[38]!="")
            {
                stForm.m_bVis[8] = true;
                viscount++;
            }

            // The viscosity data-fit option counts as available as soon as one numeric input row
            // was read.
            if(vfitdata.datasize > 0 )
            {
                stForm.m_bVis[9] = true;
                viscount++;
            }

            // m_bPvt indices: 0 constant density, 1 Spencer-Gilmore, 2 ten-constant Tait, 3
            // thirteen-constant Tait, 4 fitted input data.
            if (pvtData[0] != null && pvtData[0] !="")
            {
                stForm.m_bPvt[0] = true;
                pvtcount++;
            }
                
             if (pvtData[1] != null && pvtData[2] != null && pvtData[3] != null &&
                 pvtData[1] != "" && pvtData[2] != "" && pvtData[3] != "")
                {
                stForm.m_bPvt[1] = true;
                    pvtcount++;
                }

            if(pvtData[4] != null && pvtData[5] != null && pvtData[6] != null && pvtData[7] != null && pvtData[8] != null && pvtData[9] != null && pvtData[10] != null &&
               pvtData[11] != null && pvtData[12] != null && pvtData[13] != null &&
               pvtData[4] != "" && pvtData[5] != "" && pvtData[6] != "" && pvtData[7] != "" && pvtData[8] != "" && pvtData[9] != "" && pvtData[10] != "" &&
               pvtData[11] != "" && pvtData[12] != "" && pvtData[13] != "")
            {
                stForm.m_bPvt[2] = true;
                    pvtcount++;
            }

            if(pvtData[14] != null && pvtData[15] != null && pvtData[16] != null && pvtData[17] != null && pvtData[18] != null &&
               pvtData[19] != null && pvtData[20] != null && pvtData[21] != null && pvtData[22] != null && pvtData[23] != null &&
               pvtData[24] != null && pvtData[25] != null && pvtData[26] != null &&
               pvtData[14] != "" && pvtData[15] != "" && pvtData[16] != "" && pvtData[17] != "" && pvtData[18] != "" && pvtData[19] != "" &&
               pvtData[20] != "" && pvtData[21] != "" && pvtData[22] != "" && pvtData[23] != "" && pvtData[24] != "" && pvtData[25] != "" && pvtData[26] != "")
            {
                stForm.m_bPvt[3] = true;
                pvtcount++;
            }

            // Like the viscosity fit, the pvT fit is available once at least one input group
            // exists.
            if (pvtfitdata.groupsize > 0)
            {
                stForm.m_bPvt[4] = true;
                pvtcount++;
            }

            // The dialog is shown only when there is a real choice, meaning more than one complete
            // model of either kind. Otherwise the form's load handler is run directly, so the form
            // is initialised without being shown.
            if (viscount > 1 || pvtcount > 1)
            {
                stForm.ShowDialog();
            }
            else
            {
                stForm.SelectTypeForm_Load(null,null);
            }

            // The selection texts are compared with exact strings. A text that matches none of
            // them leaves D null (or E below), and a null field is written as an empty line.
            if (stForm.m_sVistext == "Newton Fluid")
            {
                currItem.D = "     D   1   " + viscosityData[0];
            }
            else if (stForm.m_sVistext == "Power Law (3 constants)")
            {
                currItem.D = "     D   3   " + viscosityData[1] + "  " + viscosityData[2] + "  " + viscosityData[3];
            }
            else if (stForm.m_sVistext == "Cross-Arrhenius (5 constants)")
            {
                currItem.D = "     D   5   " + viscosityData[4] + "  " + viscosityData[5] + "  " + viscosityData[6] + "  " + viscosityData[7] + "  " + viscosityData[8];
            }
            else if (stForm.m_sVistext== "Cross-Arrhenius (6 constants)")
            {
                // The six-constant form writes the five sheet values and a sixth value of 0.
                currItem.D = "     D   6   " + viscosityData[9] + "  " + viscosityData[10] + "  " + viscosityData[11] + "  " + viscosityData[12] + "  " +
                        viscosityData[13] + "  0";
            }
            else if (stForm.m_sVistext == "Cross-WLF constants(7 constants)")
            {
                // Cross-WLF values are written reordered as D1, D2, D3, A1, A2, t* and n, which
                // are slots 18, 19, 20, 16, 17, 15 and 14.
                currItem.D = "     D   7   " + viscosityData[18] + "  " + viscosityData[19] + "  " + viscosityData[20] + "  " + viscosityData[16] + "  " +
                        viscosityData[17] + "  " + viscosityData[15] + "  " + viscosityData[14];
            }
            else if (stForm.m_sVistext == "Campus Careeau WLF(8 constants)")
            {
                // Only five values come from the sheet. The count still says 8, and three zeros
                // fill the rest.
                currItem.D = "     D   8   " + viscosityData[21] + "  " + viscosityData[22] + "  " + viscosityData[23] + "  " + viscosityData[24] + "  " +
                        viscosityData[25] + "  0  0  0";
            }
            else if (stForm.m_sVistext == "Newton Fluid(Thermoset)")
            {
                currItem.D = "     D   1   " + viscosityData[26];
            }
            else if (stForm.m_sVistext == "Reactive Model(5 constants)")
            {
                currItem.D = "     D   5   " + viscosityData[27] + "  " + viscosityData[28] + "  " + viscosityData[29] + "  " + viscosityData[30] + "  " +
                        viscosityData[31];
            }
            else if (stForm.m_sVistext == "Macosko model(7 constants)")
            {
                currItem.D = "     D   7   " + viscosityData[32] + "  " + viscosityData[33] + "  " + viscosityData[34] + "  " + viscosityData[35] + "  " +
                        viscosityData[36] + "  " + viscosityData[37] + "  " + viscosityData[38];
            }
            else if (stForm.m_sVistext == "Viscosity input data(data fit)")
            {
                // Fits the viscosity rows and writes the fitted values as a five-value record with
                // the last value fixed at 0. The fourth value is derived from nR1: nR1 = 4 gives 1
                // - 1/4 = 0.75.
                DataFit.VisEqnT vfiter = new DataFit.VisEqnT();
                vfiter.ReadFromArary(vfitdata.datasize, vfitdata.data);
                vfiter.Run();
                currItem.D = "     D   5   " + vfiter.vZH1.ToString() + "  " + vfiter.TB1.ToString() + "  " +
                        vfiter.SS1.ToString() + "  " + (1.0 - 1.0 / vfiter.nR1).ToString() + "  0";  // n = 1-1/Nr;
            }

            // These comparison strings must match the form's texts character for character, or no
            // E record is built.
            if (stForm.m_sPvttext == "Costant Density")
            {
                currItem.E = "     E   1   " + pvtData[0];
            }
            else if (stForm.m_sPvttext == "Spencer Gilmore(3 constants)")
            {
                currItem.E = "     E   3   " + pvtData[1] + "  " + pvtData[2] + "  " + pvtData[3];
            }
            else if (stForm.m_sPvttext == "Tait Equation (10 constants)")
            {
                currItem.E = "     E   10   " + pvtData[4] + "  " + pvtData[5] + "  " + pvtData[6] + "  " + pvtData[7] + "  " + pvtData[8] + "  " + pvtData[9] + "  "
                                + pvtData[10] + "  " + pvtData[11] + "  " + pvtData[12] + "  " + pvtData[13];
            }
            else if (stForm.m_sPvttext == "Tait Equation (13 constants)")
            {
                currItem.E = "     E   13   " + pvtData[14] + "  " + pvtData[15] + "  " + pvtData[16] + "  " + pvtData[17] + "  " + pvtData[18] + "  " +
                    pvtData[19] + "  " + pvtData[20] + "  " + pvtData[21] + "  " + pvtData[22] + "  " + pvtData[23] + "  " + pvtData[24] + "  " + pvtData[25] + "  " +
                    pvtData[26];
            }
            else if (stForm.m_sPvttext == "pvT input data(data fit)")
            {
                // The raw pvT rows are saved to filepath + "PVTRawData.~tmp" before fitting, so
                // they are on disk even if the fit throws.
                DataFit.PVTEqn pvtfiter = new DataFit.PVTEqn();

                //Save Data
                SavePVTRawData(filepath+ "PVTRawData.~tmp", pvtfitdata);

                pvtfiter.ReadFromArary(pvtfitdata.groupsize, pvtfitdata.data1, pvtfitdata.data2);
                pvtfiter.Run();
                // The fitted b5 is written with 273.15 added, the Celsius-to-Kelvin offset, so a
                // fitted 150 appears as 423.15. The other twelve values are written as returned.
                currItem.E = "     E   13   " + pvtfiter.b1l.ToString() + "  " + pvtfiter.b2l.ToString() + "  " + pvtfiter.b3l.ToString() + "  " + pvtfiter.b4l.ToString() + "  "
                    + pvtfiter.b1s.ToString() + "  " + pvtfiter.b2s.ToString() + "  " + pvtfiter.b3s.ToString() + "  " + pvtfiter.b4s.ToString() + "  "
                    + (pvtfiter.b5 + 273.15).ToString() + "  " + pvtfiter.b6.ToString() + "  " + pvtfiter.b7.ToString() + "  " + pvtfiter.b8.ToString() + "  " + pvtfiter.b9.ToString();
            }

            int nCount;
            // N must be an integer from 1 to 10. For N = 3, F1 is "     F   4  Ge  G1  G2  G3" (Ge
            // plus N values) and F2 is "     F   3  L1  L2  L3". Any other N, including an empty
            // or non-integer one, writes -1 on both lines.
            if (MainForm.ValueNotEmpty(MechanicalData[4]) == true && Int32.TryParse(MechanicalData[4], out nCount))
            {
                if (nCount >= 1 && nCount <= 10)
                {
                    currItem.F1 = "     F   " + (nCount + 1).ToString() + "  " + MechanicalData[5];
                    currItem.F2 = "     F   " + nCount.ToString();
                    for (i = 0; i < nCount; i++)
                    {
                        currItem.F1 = currItem.F1 + "  " + MechanicalData[i + 6];
                        currItem.F2 = currItem.F2 + "  " + MechanicalData[i + 16];
                    }
                }
                else
                {
                    currItem.F1 = "     F   -1";
                    currItem.F2 = "     F   -1";
                }
            }
            else
            {
                currItem.F1 = "     F   -1";
                currItem.F2 = "     F   -1";
            }

            // G needs both expansion values. A missing one writes -1 for the pair.
            if (ThermalData[0] != null && ThermalData[1] != null && ThermalData[0]!="" && ThermalData[1]!="")
            {
                currItem.G = "     G   2   " + ThermalData[0] + "  " + ThermalData[1];
            }
            else
            {
                currItem.G = "     G   -1";
            }

            currItem.H = "     H   2   " + MechanicalData[0] + "  " + MechanicalData[1];
            currItem.I = "     I   2   " + MechanicalData[2] + "  " + MechanicalData[3];

            // Any of the three extra values switches J to nine values: the six curing constants,
            // then heat of reaction and the two induction constants. Each missing extra is
            // replaced by -9.999999e+99. The six curing constants are not tested in this branch.
            if (MainForm.ValueNotEmpty(HeatOfReaction[0]) == true || MainForm.ValueNotEmpty(InductionTimeConstants[0]) == true ||
                MainForm.ValueNotEmpty(InductionTimeConstants[1]) == true)
            {
                currItem.J = "     J   9   " + CuringKineticData[0] + "  " + CuringKineticData[1] + "  " + CuringKineticData[2] + "  " + CuringKineticData[3] + "  " +
                    CuringKineticData[4] + "  " + CuringKineticData[5];
                HeatOfReaction[0] = MainForm.ValueNotEmpty(HeatOfReaction[0]) ? HeatOfReaction[0] : "-9.999999e+99";
                InductionTimeConstants[0] = MainForm.ValueNotEmpty(InductionTimeConstants[0]) ? InductionTimeConstants[0] : "-9.999999e+99";
                InductionTimeConstants[1] = MainForm.ValueNotEmpty(InductionTimeConstants[1]) ? InductionTimeConstants[1] : "-9.999999e+99";
                currItem.J = currItem.J + "  " + HeatOfReaction[0] + "  " + InductionTimeConstants[0] + "  " + InductionTimeConstants[1];
            }
            else if (CuringKineticData[0] != null && CuringKineticData[1] != null && CuringKineticData[2] != null && CuringKineticData[3] != null &&
                CuringKineticData[4] != null && CuringKineticData[5] != null &&
                CuringKineticData[0] != "" && CuringKineticData[1] != "" && CuringKineticData[2] != "" && CuringKineticData[3] != "" &&
                CuringKineticData[4] != "" && CuringKineticData[5] != "")
            {
                // Without extras, J carries the six curing constants only when all six are filled.
                // Otherwise it is -1.
                currItem.J = "     J   6   " + CuringKineticData[0] + "  " + CuringKineticData[1] + "  " + CuringKineticData[2] + "  " + CuringKineticData[3] + "  " +
                    CuringKineticData[4] + "  " + CuringKineticData[5];
            }
            else
            {
                currItem.J = "     J   -1";
            }

            // K, L, N, O and T follow the same single-value rule: one value when non-empty,
            // otherwise -1.
            if (NoFlowTemperature[0] != null && NoFlowTemperature[0] != "" )
            {
                currItem.K = "     K   1   " + NoFlowTemperature[0];
            }
            else
            {
                currItem.K = "     K   -1";
            }

            if (MFRIndex[0] != null && MFRIndex[0] != "")
            {
                currItem.L = "     L   1   " + MFRIndex[0];
            }
            else
            {
                currItem.L = "     L   -1";
            }

            //if fiber and filler detail filled, using detailed
            if(MainForm.ValueNotEmpty(Fiber_Filler,7,9)==true)
            {
                // Counts complete detailed groups. Group jj counts while ValueNotEmpty reports its
                // slots 7 + 17jj to 9 + 17jj as filled, and counting stops at the first group that
                // is not. With two such groups, i = 2 and the record carries 34 values from slots
                // 7 to 40.
                i = 0;
                for(Int32 jj=0; jj<999; jj++)
                {
                    if(MainForm.ValueNotEmpty(Fiber_Filler,jj*17+7,jj*17+9)==false) break;
                    i = i + 1;
                }

                // Each value goes through GetEmptyValIfNullStr and is followed by two spaces, the
                // last one included.
                currItem.M = "     M   " + Convert.ToString(17 * i) + "   ";
                for (Int32 jj = 0; jj < 17*i; jj++)
                {
                    currItem.M = currItem.M + MainForm.GetEmptyValIfNullStr(Fiber_Filler[7 + jj]);
                    if (jj != (17 * i))
                        currItem.M = currItem.M + "  ";
                }
            }
            else if (MainForm.ValueNotEmpty(Fiber_Filler[1])==true || MainForm.ValueNotEmpty(Fiber_Filler[2]) == true || MainForm.ValueNotEmpty(Fiber_Filler[3])==true ||
                MainForm.ValueNotEmpty(Fiber_Filler[4]) == true || MainForm.ValueNotEmpty(Fiber_Filler[5])==true || MainForm.ValueNotEmpty(Fiber_Filler[6])==true)
                {
                // The six summary fiber properties are used when any one of them is filled.
                // Missing ones go through GetEmptyValIfNullStr.
                currItem.M = "     M   6   " + MainForm.GetEmptyValIfNullStr(Fiber_Filler[1]) + "  " + MainForm.GetEmptyValIfNullStr(Fiber_Filler[2]) + "  " + MainForm.GetEmptyValIfNullStr(Fiber_Filler[3]) + "  " +
                   MainForm.GetEmptyValIfNullStr(Fiber_Filler[4]) + "  " + MainForm.GetEmptyValIfNullStr(Fiber_Filler[5]) + "  " + MainForm.GetEmptyValIfNullStr(Fiber_Filler[6]);
            }
            else if (Fiber_Filler[0] != null && Fiber_Filler[0] != "")
            {
                    // Last fallback before -1: the single Fiber value.
                    currItem.M = "     M   1   " + Fiber_Filler[0];
            }
            else
            {
                currItem.M = "     M   -1";
            }

            if (MaximumShearRate[0] != null && MaximumShearRate[0] != "")
            {
                currItem.N = "     N   1   " + MaximumShearRate[0];
            }
            else
            {
                currItem.N = "     N   -1";
            }

            if (MaximumShearStress[0] != null && MaximumShearStress[0] != "")
            {
                currItem.O = "     O   1   " + MaximumShearStress[0];
            }
            else
            {
                currItem.O = "     O   -1";
            }

            if(MaxMinMoldTemp[0]!=null && MaxMinMoldTemp[1]!=null && MaxMinMoldTemp[2]!=null && MaxMinMoldTemp[3]!=null
                && MaxMinMoldTemp[0]!="" && MaxMinMoldTemp[1]!="" && MaxMinMoldTemp[2]!="" && MaxMinMoldTemp[3]!="")
            {
                // All four melt and mold temperatures must be non-empty for P to carry them.
                currItem.P = "     P   4   " + MaxMinMoldTemp[0] + "  " + MaxMinMoldTemp[1] + "  " + MaxMinMoldTemp[2] + "  " + MaxMinMoldTemp[3];
            }
            else
            {
                currItem.P = "     P   -1";
            }

            if (StressOpticalCoefficient[0] != null && StressOpticalCoefficient[1] != null
                && StressOpticalCoefficient[0] != "" && StressOpticalCoefficient[1] != "" )
            {
                // Q carries the above-Tg and below-Tg coefficients only when both are filled.
                currItem.Q = "     Q   2   " + StressOpticalCoefficient[0] + "  " + StressOpticalCoefficient[1];
            }
            else
            {
                currItem.Q = "     Q   -1";
            }
            
            if (LeonovviscoelasticModeldata[0] != null && LeonovviscoelasticModeldata[1] != null && LeonovviscoelasticModeldata[2] != null 
                && LeonovviscoelasticModeldata[3] != null && LeonovviscoelasticModeldata[4] != null && LeonovviscoelasticModeldata[5] != null
                && LeonovviscoelasticModeldata[0]!="" && LeonovviscoelasticModeldata[1]!="" && LeonovviscoelasticModeldata[2]!="" 
                && LeonovviscoelasticModeldata[3]!="" && LeonovviscoelasticModeldata[4]!="" && LeonovviscoelasticModeldata[5]!="" )
            {
                // R writes T0, Ethda0, Landa0, Ethda1, Landa1 and s in sheet order.
                currItem.R = "     R   6   " + LeonovviscoelasticModeldata[0] + "  " + LeonovviscoelasticModeldata[1] + "  " + LeonovviscoelasticModeldata[2] + "  " 
                    + LeonovviscoelasticModeldata[3] + "  " + LeonovviscoelasticModeldata[4] + "  " + LeonovviscoelasticModeldata[5];
            }
            else
            {
                currItem.R = "     R   -1";
            }

            if (LeonovviscoelasticModelWLFdata[0] != null && LeonovviscoelasticModelWLFdata[1] != null && LeonovviscoelasticModelWLFdata[2] != null
                && LeonovviscoelasticModelWLFdata[0] != "" && LeonovviscoelasticModelWLFdata[1] != "" && LeonovviscoelasticModelWLFdata[2] != "" )
            {
                // S writes C1, C2 and Tref only when all three are filled.
                currItem.S = "     S   3   " + LeonovviscoelasticModelWLFdata[0] + "  " + LeonovviscoelasticModelWLFdata[1] + "  " + LeonovviscoelasticModelWLFdata[2];
            }
            else
            {
                currItem.S = "     S   -1";
            }

            if(ParallelShearModulus[0]!=null && ParallelShearModulus[0]!="")
            {
                currItem.T = "     T   1   " + ParallelShearModulus[0];
            }
            else
            {
                currItem.T = "     T   -1";
            }

            if(CrystallizationKinetics[0]!=null && CrystallizationKinetics[1]!=null  && CrystallizationKinetics[2]!=null && CrystallizationKinetics[3]!=null
                && CrystallizationKinetics[4]!=null && CrystallizationKinetics[5]!=null && CrystallizationKinetics[6]!=null && CrystallizationKinetics[7]!=null 
                && CrystallizationKinetics[0]!="" && CrystallizationKinetics[1]!="" && CrystallizationKinetics[2]!="" && CrystallizationKinetics[3]!="" 
                && CrystallizationKinetics[4]!="" && CrystallizationKinetics[5]!="" && CrystallizationKinetics[6]!="" &&CrystallizationKinetics[7]!="" )
            {
                // U writes all eight crystallization values in the order they were read.
                currItem.U = "     U   8   " + CrystallizationKinetics[0] + "  " + CrystallizationKinetics[1] + "  " + CrystallizationKinetics[2] + "  " 
                    + CrystallizationKinetics[3] + "  " + CrystallizationKinetics[4] + "  " + CrystallizationKinetics[5] + "  " 
                    + CrystallizationKinetics[6] + "  " + CrystallizationKinetics[7] ;
            }
            else
            {
                currItem.U = "     U   -1";
            }

            if(product1[3]!=null && product1[3]!="")
            {
                // V carries the data source from the General Description sheet.
                currItem.V = "     V   1   " + product1[3];
            }
            else
            {
                currItem.V = "     V   -1";
            }

            if(JunctureLossCoefficients[0]!=null && JunctureLossCoefficients[1]!=null && JunctureLossCoefficients[0]!="" && JunctureLossCoefficients[1]!="")
            {
                // W writes C1 and C2 only when both are filled.
                currItem.W = "     W   2   " + JunctureLossCoefficients[0] + "  " + JunctureLossCoefficients[1] ;
            }
            else
            {
                currItem.W = "     W   -1";
            }

            if(SolidDensity[0]!=null && SolidDensity[0]!="" && SolidDensity[1]!=null && SolidDensity[1]!="") 
            {
                // X has three forms: both densities as two values, melt only as two values with
                // -9.999999e+99 in the solid position, and solid only as one value.
                currItem.X = "     X   2   " + SolidDensity[0] + "  " + SolidDensity[1];
            }
            else if(SolidDensity[1]!=null && SolidDensity[1]!="")
            {
                currItem.X = "     X   2   -9.999999e+99   " + SolidDensity[1];
            }
            else if(SolidDensity[0]!=null && SolidDensity[0]!="")
            {
                currItem.X = "     X   1   " + SolidDensity[0];
            }
            else
            {
                currItem.X = "     X   -1";
            }

            // The full cured set in slots 1 to 10 takes priority over the single p value in slot
            // 0.
            if(MainForm.ValueNotEmpty(CPVT,1,10))
            {
                currItem.Y = "     Y   10   " + CPVT[1] + "  " + CPVT[2] + "  " + CPVT[3] + "  " + CPVT[4] + "  " + CPVT[5] + "  "
                    + CPVT[6] + "  " + CPVT[7] + "  " + CPVT[8] + "  " + CPVT[9] + "  " + CPVT[10];
            }
            else if(MainForm.ValueNotEmpty(CPVT[0]))
            {
                currItem.Y = "     Y   1   " + CPVT[0];
            }
            else
            {
                currItem.Y = "     Y   -1";
            }

            if(MainForm.ValueNotEmpty(product1[0]))
            {
                // The material name goes to its own file, filepath + "FamilyName.~tmp", only when
                // it is non-empty. new StreamWriter(path) replaces any earlier file of that name.
                var sw = new StreamWriter(filepath + "FamilyName.~tmp");
                sw.WriteLine(product1[0]);
                sw.Close();
            }

            //Write to Temp File
            StreamWriter tempwt = new StreamWriter(filepath + ".~tmp");
            // Writes 27 lines in fixed order: the header, then A to Y, with F taking two lines. A
            // null field still produces an empty line, so every record keeps its position.
            tempwt.WriteLine(currItem._Productname);
            tempwt.WriteLine(currItem.A);
            tempwt.WriteLine(currItem.B);
            tempwt.WriteLine(currItem.C);
            tempwt.WriteLine(currItem.D);
            tempwt.WriteLine(currItem.E);
            tempwt.WriteLine(currItem.F1);
            tempwt.WriteLine(currItem.F2);
            tempwt.WriteLine(currItem.G);
            tempwt.WriteLine(currItem.H);
            tempwt.WriteLine(currItem.I);
            tempwt.WriteLine(currItem.J);
            tempwt.WriteLine(currItem.K);
            tempwt.WriteLine(currItem.L);
            tempwt.WriteLine(currItem.M);
            tempwt.WriteLine(currItem.N);
            tempwt.WriteLine(currItem.O);
            tempwt.WriteLine(currItem.P);
            tempwt.WriteLine(currItem.Q);
            tempwt.WriteLine(currItem.R);
            tempwt.WriteLine(currItem.S);
            tempwt.WriteLine(currItem.T);
            tempwt.WriteLine(currItem.U);
            tempwt.WriteLine(currItem.V);
            tempwt.WriteLine(currItem.W);
            tempwt.WriteLine(currItem.X);
            tempwt.WriteLine(currItem.Y);
            // The end marker is written without a trailing newline.
            tempwt.Write("#EOF");
            tempwt.Close();

            //End of file

            MainForm.QuitExcelApp();
        }

        //前置檢查
        public static bool ConvertExcelToTxt_PreCheckItem()
        {
            // Returns false at the first required label it cannot find. Labels the converter reads
            // with its own null checks, such as Data Source, No-Flow Temperature or the fiber
            // section, are not required here.
            if (MainForm.GetValuePos("General Description", "Material", 1) == null || MainForm.GetValuePos("General Description", "Material", 1) == null)
            {
                return false;
            }
            if (MainForm.GetValuePos("General Description", "Tradename", 2) == null )
            {
                return false;
            }
            if(MainForm.GetValuePos("General Description", "Manufacturer", 3) == null )
            {
                return false;
            }

            if (MainForm.GetValuePos("Processing and Design data", "Melt temperature", 1) == null )
            {
                return false;
            }
            if(MainForm.GetValuePos("Processing and Design data", "Mold wall temperature", 2) == null)
            {
                return false;
            }
            if(MainForm.GetValuePos("Processing and Design data", "Ejection temp", 3) == null )
            {
                return false;
            }

            if (MainForm.GetValuePos("Glass Transition Temperature", "Transition temperature", 1) == null )
            {
                return false;
            }

            if (MainForm.GetValuePos("Thermal Properties", "a1,(Parallel)", 2) == null )
            {
                return false;
            }
            if(MainForm.GetValuePos("Thermal Properties", "a2,(Normal)", 3) == null)
            {
                return false;
            }

            if (MainForm.GetValuePos("Mechanical Properties", "E1,(Parallel)", 2) == null )
            {
                return false;
            }
            if(MainForm.GetValuePos("Mechanical Properties", "E2,(Normal)", 3) == null )
            {
                return false;
            }
            if(MainForm.GetValuePos("Mechanical Properties", "n12(Parallel)", 6) == null)
            {
                return false;
            }
            if(MainForm.GetValuePos("Mechanical Properties", "n23(Normal)", 7) == null )
            {
                return false;
            }
            // Only the label for N must exist. Its value is range-checked later, when the F
            // records are built.
            if(MainForm.GetValuePos("Mechanical Properties", "N(N=1~10)", 10) == null )
            {
                return false;
            }
            if(MainForm.GetValuePos("Mechanical Properties", "Ge", 11) == null)
            {
                return false;
            }
            if(MainForm.GetValuePos("Mechanical Properties", "G1", 12) == null)
            {
                return false;
            }
            if (MainForm.GetValuePos("Mechanical Properties", "G2", 13) == null)
            {
                return false;
            }
            if (MainForm.GetValuePos("Mechanical Properties", "G3", 14) == null )
            {
                return false;
            }
            if(MainForm.GetValuePos("Mechanical Properties", "G4", 15) == null )
            {
                return false;
            }
            if(MainForm.GetValuePos("Mechanical Properties", "G5", 16) == null )
            {
                return false;
            }
            if(MainForm.GetValuePos("Mechanical Properties", "G6", 17) == null )
            {
                return false;
            }
            if(MainForm.GetValuePos("Mechanical Properties", "G7", 18) == null )
            {
                return false;
            }
            if(MainForm.GetValuePos("Mechanical Properties", "G8", 19) == null )
            {
                return false;
            }
            if(MainForm.GetValuePos("Mechanical Properties", "G9", 20) == null )
            {
                return false;
            }
            if(MainForm.GetValuePos("Mechanical Properties", "G10", 21) == null )
            {
                return false;
            }
            if(MainForm.GetValuePos("Mechanical Properties", "L1", 24) == null )
            {
                return false;
            }
            if(MainForm.GetValuePos("Mechanical Properties", "L2", 25) == null )
            {
                return false;
            }
            if(MainForm.GetValuePos("Mechanical Properties", "L3", 26) == null )
            {
                return false;
            }
            if(MainForm.GetValuePos("Mechanical Properties", "L4", 27) == null )
            {
                return false;
            }
            if(MainForm.GetValuePos("Mechanical Properties", "L5", 28) == null )
            {
                return false;
            }
            if(MainForm.GetValuePos("Mechanical Properties", "L6", 29) == null )
            {
                return false;
            }
            if(MainForm.GetValuePos("Mechanical Properties", "L7", 30) == null )
            {
                return false;
            }
            if(MainForm.GetValuePos("Mechanical Properties", "L8", 31) == null )
            {
                return false;
            }
            if(MainForm.GetValuePos("Mechanical Properties", "L9", 32) == null )
            {
                return false;
            }
            if(MainForm.GetValuePos("Mechanical Properties", "L10", 33) == null )
            {
                return false;
            }

            // Specific heat passes with either the average value or a variable-table cell in row
            // 2, column 0 or 1. The check fails only when all three are missing.
            if (MainForm.GetValuePos("Specific Heat", "cp (avg)", 1) == null && (MainForm.GetValuePos("Variable Specific Heat", 2, 0) == null && MainForm.GetValuePos("Variable Specific Heat", 2, 1) == null))
            {
                return false;
            }

            // Same either-or rule for thermal conductivity and its variable table.
            if (MainForm.GetValuePos("Thermal Conductivity", "k (avg)", 1) == null && (MainForm.GetValuePos("Variable Thermal Conductivity", 2, 0) == null && MainForm.GetValuePos("Variable Thermal Conductivity", 2, 1) == null))
            {
                return false;
            }

            // The curing, pvT and viscosity labels checked from here on are the ones
            // ConvertExcelToTxt reads with .Text and no null test.
            if (MainForm.GetValuePos("Curing Kinetic", "m", 2) == null)
            {
                return false;
            }
            if(MainForm.GetValuePos("Curing Kinetic", "n", 3) == null )
            {
                return false;
            }

            if(MainForm.GetValuePos("Curing Kinetic", "a1", 4) == null )
            {
                return false;
            }

            if(MainForm.GetValuePos("Curing Kinetic", "a2", 5) == null)
            {
                return false;
            }

            if(MainForm.GetValuePos("Curing Kinetic", "E1", 6) == null)
            {
                return false;
            }

            if(MainForm.GetValuePos("Curing Kinetic", "E2", 7) == null)
            {
                return false;
            }

            if (MainForm.GetValuePos("pvT", "p", 2) == null)
            {
                return false;
            }

            if ( MainForm.GetValuePos("pvT", "p'", 5) == null)
            {
                return false;
            }

            if (MainForm.GetValuePos("pvT", "v'", 6) == null)
            {
                return false;
            }

            if (MainForm.GetValuePos("pvT", "R'", 7) == null )
            {
                return false;
            }

            if (MainForm.GetValuePos("pvT", "B1m, [m3/kg]", 10) == null )
            {
                return false;
            }

            if (MainForm.GetValuePos("pvT", "B2m, [m3/kg.K]", 11) == null)
            {
                return false;
            }

            if (MainForm.GetValuePos("pvT", "B3m, [Pa]", 12) == null)
            {
                return false;
            }

            if (MainForm.GetValuePos("pvT", "B4m, [1/K]", 13) == null)
            {
                return false;
            }

            if (MainForm.GetValuePos("pvT", "B1s, [m3/kg]", 14) == null )
            {
                return false;
            }

            if (MainForm.GetValuePos("pvT", "B2s, [m3/kg.K]", 15) == null )
            {
                return false;
            }

            if (MainForm.GetValuePos("pvT", "B3s, [Pa]", 16) == null)
            {
                return false;
            }

            if (MainForm.GetValuePos("pvT", "B4s, [1/K]", 17) == null)
            {
                return false;
            }

            if (MainForm.GetValuePos("pvT", "B5, [K]", 18) == null )
            {
                return false;
            }

            if (MainForm.GetValuePos("pvT", "B6, [K/Pa]", 19) == null)
            {
                return false;
            }

            if (MainForm.GetValuePos("pvT", "B1m, [m3/kg]", 22) == null )
            {
                return false;
            }

            if (MainForm.GetValuePos("pvT", "B2m, [m3/kg.K]", 23) == null )
            {
                return false;
            }

            if (MainForm.GetValuePos("pvT", "B3m, [Pa]", 24) == null)
            {
                return false;
            }

            if (MainForm.GetValuePos("pvT", "B4m, [1/K]", 25) == null)
            {
                return false;
            }

            if (MainForm.GetValuePos("pvT", "B1s, [m3/kg]", 26) == null)
            {
                return false;
            }

            if (MainForm.GetValuePos("pvT", "B2s, [m3/kg.K]", 27) == null )
            {
                return false;
            }

            if (MainForm.GetValuePos("pvT", "B3s, [Pa]", 28) == null)
            {
                return false;
            }

            if (MainForm.GetValuePos("pvT", "B4s, [1/K]", 29) == null )
            {
                return false;
            }

            if (MainForm.GetValuePos("pvT", "B5, [K]", 30) == null)
            {
                return false;
            }

            if (MainForm.GetValuePos("pvT", "B6, [K/Pa]", 31) == null)
            {
                return false;
            }

            if (MainForm.GetValuePos("pvT", "B7, [m3/kg]", 32) == null )
            {
                return false;
            }

            if (MainForm.GetValuePos("pvT", "B8, [1/K]", 33) == null )
            {
                return false;
            }

            if (MainForm.GetValuePos("pvT", "B9, [1/Pa]", 34) == null )
            {
                return false;
            }

            if (MainForm.GetValuePos("Viscosity", "eta", 2) == null )
            {
                return false;
            }

            if (MainForm.GetValuePos("Viscosity", "B", 5) == null)
            {
                return false;
            }

            if (MainForm.GetValuePos("Viscosity", "Tb", 6) == null)
            {
                return false;
            }

            if (MainForm.GetValuePos("Viscosity", "n", 7) == null )
            {
                return false;
            }

            if (MainForm.GetValuePos("Viscosity", "B", 10) == null )
            {
                return false;
            }

            if (MainForm.GetValuePos("Viscosity", "Tb", 11) == null )
            {
                return false;
            }

            if (MainForm.GetValuePos("Viscosity", "t*", 12) == null )
            {
                return false;
            }

            if (MainForm.GetValuePos("Viscosity", "n", 13) == null )
            {
                return false;
            }

            if (MainForm.GetValuePos("Viscosity", "Beta", 14) == null )
            {
                return false;
            }

            if (MainForm.GetValuePos("Viscosity", "B", 17) == null )
            {
                return false;
            }

            if (MainForm.GetValuePos("Viscosity", "Tb", 18) == null)
            {
                return false;
            }

            if (MainForm.GetValuePos("Viscosity", "C", 19) == null )
            {
                return false;
            }

            if (MainForm.GetValuePos("Viscosity", "n", 20) == null )
            {
                return false;
            }

            if (MainForm.GetValuePos("Viscosity", "Beta", 21) == null )
            {
                return false;
            }

            if (MainForm.GetValuePos("Viscosity", "n", 25) == null )
            {
                return false;
            }

            if (MainForm.GetValuePos("Viscosity", "t*", 26) == null )
            {
                return false;
            }

            if (MainForm.GetValuePos("Viscosity", "A1", 27) == null )
            {
                return false;
            }

            if (MainForm.GetValuePos("Viscosity", "A2", 28) == null)
            {
                return false;
            }

            if (MainForm.GetValuePos("Viscosity", "D1", 29) == null )
            {
                return false;
            }

            if (MainForm.GetValuePos("Viscosity", "D2", 30) == null )
            {
                return false;
            }

            if (MainForm.GetValuePos("Viscosity", "D3", 31) == null )
            {
                return false;
            }

            if (MainForm.GetValuePos("Viscosity", "K1", 34) == null )
            {
                return false;
            }

            if (MainForm.GetValuePos("Viscosity", "K2", 35) == null )
            {
                return false;
            }

            if (MainForm.GetValuePos("Viscosity", "K3", 36) == null )
            {
                return false;
            }

            if (MainForm.GetValuePos("Viscosity", "K4", 37) == null )
            {
                return false;
            }

            if (MainForm.GetValuePos("Viscosity", "K5", 38) == null )
            {
                return false;
            }

            if (MainForm.GetValuePos("Viscosity", "eta", 45) == null )
            {
                return false;
            }

            if (MainForm.GetValuePos("Viscosity", "B", 48) == null )
            {
                return false;
            }

            if (MainForm.GetValuePos("Viscosity", "Tb", 49) == null)
            {
                return false;
            }

            if (MainForm.GetValuePos("Viscosity", "alpha", 50) == null )
            {
                return false;
            }

            if (MainForm.GetValuePos("Viscosity", "c1", 51) == null )
            {
                return false;
            }

            if (MainForm.GetValuePos("Viscosity", "c2", 52) == null )
            {
                return false;
            }

            if (MainForm.GetValuePos("Viscosity", "B", 55) == null )
            {
                return false;
            }

            if (MainForm.GetValuePos("Viscosity", "Tb", 56) == null )
            {
                return false;
            }

            if (MainForm.GetValuePos("Viscosity", "tau", 57) == null )
            {
                return false;
            }

            if (MainForm.GetValuePos("Viscosity", "n", 58) == null )
            {
                return false;
            }

            if (MainForm.GetValuePos("Viscosity", "alpha", 59) == null )
            {
                return false;
            }

            if (MainForm.GetValuePos("Viscosity", "c1", 60) == null )
            {
                return false;
            }

            if (MainForm.GetValuePos("Viscosity", "c2", 61) == null)
            {
                return false;
            }
            // All required labels were found. This says nothing about whether their cells hold
            // values.
            return true;
        }

        /// <summary>
        /// Starts Excel only to read its version. It then creates or deletes a marker file in the
        /// common application-data folder, depending on whether the version is at least 12.
        /// </summary>
        public static void CheckExcelVersion()
        {

            // If Excel cannot be started, the marker is left as it was.
            if(MainForm.StartExcelApp(false)==false)
            {
                return;
            }


            double dVersion = 0;
            string vstr = MainForm.excelApp.Version;

            try
            {
                // Excel reports its version as a dotted string. The retry replaces periods with
                // commas so the parse also works in cultures that use a comma as decimal
                // separator. A second failure throws out of the method.
                dVersion = double.Parse(vstr);
            }
            catch (Exception)
            {
                vstr = vstr.Replace(".", ",");
                dVersion = double.Parse(vstr);
            }

            MainForm.QuitExcelApp();

            string regpath = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
            regpath = Path.Combine(regpath, "Simpoe", "USE_NEW_EXCEL_VERSION");
             
            // Version 12 or newer creates the marker if it is absent, and anything older deletes
            // it. The file thus reflects the last check that got this far.
            if (dVersion >= 12)
            {
                if (!File.Exists(regpath))
                    File.CreateText(regpath);
            }
            else
            {
                if(File.Exists(regpath))
                    File.Delete(regpath);
            }
                 

        }

        /// <summary>
        /// Sets or clears a flag file, named after dType, in the common application-data folder.
        /// bDelete = true only removes the file; false removes it and creates a new empty one.
        /// </summary>
        public static void CreateFailedExceptionFlag(Int32 dType, bool bDelete = true)
        {
            string filename = "";
            if (dType == FailedExceptionType_Initializer)
                filename = "FAILED_EXCEPTION_TYPE_INITIALIZER";
            else
                return;

            string fpath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "Simpoe", filename);

            // Deleting first means a false call always leaves a freshly created empty file,
            // whatever was there before.
            if (File.Exists(fpath))
                File.Delete(fpath);

            if (bDelete == false)
                File.CreateText(fpath).Close();

        }

        /// <summary>
        /// Keeps only the leading run of characters from 0-9, -, +, ., e and E, and drops
        /// everything from the first other character. "230 C" gives "230", "1,5" gives "1", and "
        /// 12" with a leading space gives "", which double.Parse rejects.
        /// </summary>
        public static string RemoveNonNumberChar(string text)
        {
            return new string(text.ToCharArray()
                               .TakeWhile(c => "0123456789-+.eE".Contains(c))
                               .ToArray());
        }

        //儲存pvTFitter原始資料
        public static void SavePVTRawData(string filepath, PvtStruct pvtfitdata )
        {
            //Save fitter data
            var sw = new StreamWriter(filepath);
            //Write Amount of data
            int vcount = 0;
            // The first line is the total row count, summed from each group's count in data1
            // column 2. Groups of two rows at 100 and one at 150 give 3.
            for(Int32 i=0; i< pvtfitdata.groupsize; i++)
            {
                vcount = vcount + (Int32)pvtfitdata.data1[i, 2];
            }
            sw.WriteLine(vcount.ToString());

            vcount = 0;
            for(Int32 i=0; i< pvtfitdata.groupsize; i++)
            {
                // Then comes one line per row: the group's temperature and the row's two values
                // from data2, separated by a space and a tab. vcount walks data2 in order, which
                // pairs correctly because each group's rows are contiguous there.
                for (Int32 j = 0; j < pvtfitdata.data1[i, 2]; j++)
                {
                    sw.WriteLine(pvtfitdata.data1[i, 1].ToString() + " \t" + pvtfitdata.data2[vcount, 1].ToString() + " \t" + pvtfitdata.data2[vcount, 2].ToString());
                    vcount++;
                }
            }
            sw.Close();
        }
    }
}
