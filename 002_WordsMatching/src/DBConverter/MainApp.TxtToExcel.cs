using System;
using System.IO;

namespace DBConverter
{
    internal partial class MainApp
    {
        /// <summary>
        /// The way back of ConvertExcelToTxt: a new workbook from the template at
        /// Defexcelfilepath gets familyname as Material and every value of the record file at
        /// txtpath in the cell ConvertExcelToTxt reads it from, and is saved to xlspath. Records
        /// with count -1 and the -9.999999e+99 marker leave their cells empty.
        /// </summary>
        public static void ConvertTxtToExcel(string txtpath, string xlspath, string familyname)
        {
            string[] lines = File.ReadAllLines(txtpath);

            // Excel must be running before the next line, which uses MainForm.excelApp.
            MainForm.StartExcelApp(false);
            // Workbooks.Add with a file path makes a new workbook based on that template, so the
            // template file is not written to; the result reaches disk only when it is closed at
            // the end.
            MainForm.excelWorkbook = MainForm.excelApp.Workbooks.Add(DBConverter.Properties.Settings.Default.Defexcelfilepath);
            PutValue("General Description", "Material", 1, familyname);

            //Product line: "Company / Product  | melt  mold  eject  ejectconv  initconv   | Type:t"
            string[] product = lines[0].Split('|');
            // The maker is split off at the first " / ": for "Maker / Grade 5 " Manufacturer gets
            // "Maker" and product[0] becomes "Grade 5 ", trimmed below into the Tradename. Without
            // the separator the whole part is the Tradename and Manufacturer is not written.
            int iSeek = product[0].IndexOf(" / ");
            if (iSeek != -1)
            {
                PutValue("General Description", "Manufacturer", 3, product[0].Substring(0, iSeek).Trim());
                product[0] = product[0].Substring(iSeek + 3);
            }
            PutValue("General Description", "Tradename", 2, product[0].Trim());
            // The line needs at least three '|' parts, or product[1] or product[2] throws; missing
            // values leave processing cells untouched and extra ones are dropped.
            PutValues("Processing and Design data", product[1], 0, new[] { "Melt temperature", "Mold wall temperature", "Ejection temp", "Ejection conversion", "Initial conversion" }, 1);
            // Only "Type:1", after trimming, marks a thermoset; any other type writes nothing to
            // Polymer type.
            if (product[2].Trim() == "Type:1")
                PutValue("Processing and Design data", "Polymer type", 6, "1");
            // thermoset switches the D record between two label sets and offsets.
            bool thermoset = product[2].Trim() == "Type:1";

            int line = 1;
            // The letter at position i reads lines[i + 1]; F is listed twice because two
            // consecutive lines hold its two records.
            foreach (char record in "ABCDEFFGHIJKLMNOPQRSTUVWXY")
            {
                string[] values = lines[line].Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                // This is worked out before line++ and looks one line ahead: the first F line is
                // followed by the second, which starts with F, while the second F is followed by
                // G's line, so firstF is false there.
                bool firstF = record == 'F' && lines[line + 1].TrimStart().StartsWith("F");
                // Advancing before the checks keeps every later record on its own line even when
                // this one is skipped.
                line++;
                int count;
                // A line with fewer than two tokens, a count that is not an integer, or a negative
                // count such as -1 is skipped, and its cells stay as in the template.
                if (values.Length < 2 || !Int32.TryParse(values[1], out count) || count < 0)
                    continue;
                // rest holds the values after the letter and count, and PutValues splits it on
                // spaces again, so the double-space join does no harm. For "D 3 1e3 5000 0.3",
                // rest is "1e3  5000  0.3" and B, Tb and n go to offsets 5, 6 and 7.
                string rest = String.Join("  ", values, 2, values.Length - 2);
                switch (record)
                {
                    case 'A':
                        PutValues("Glass Transition Temperature", rest, 0, new[] { "Transition temperature" }, 1);
                        break;
                    case 'B':
                    case 'C':
                        string heading = record == 'B' ? "Specific Heat" : "Thermal Conductivity";
                        // One value is the average; more values fill the variable table two per
                        // row, so count 4 writes positions (2,0), (2,1), (3,0) and (3,1).
                        if (count == 1)
                            PutValues(heading, rest, 0, new[] { record == 'B' ? "cp (avg)" : "k (avg)" }, 1);
                        else
                            for (int i = 0; i < count; i++)
                                MainForm.GetValuePos("Variable " + heading, 2 + i / 2, i % 2).Value2 = values[2 + i];
                        break;
                    // Apart from counts 5 and 7, where thermoset picks the label set, the count
                    // alone chooses the model; other counts such as 2 or 4 write nothing. With
                    // count 8, only the first five values are written, to K1 to K5, because
                    // PutValues stops at the end of its labels.
                    case 'D':
                        // A single value goes to offset 45 for a thermoset and 2 otherwise.
                        if (count == 1)
                            PutValue("Viscosity", "eta", thermoset ? 45 : 2, values[2]);
                        else if (count == 3)
                            PutValues("Viscosity", rest, 0, new[] { "B", "Tb", "n" }, 5);
                        else if (count == 5 && thermoset)
                            PutValues("Viscosity", rest, 0, new[] { "B", "Tb", "alpha", "c1", "c2" }, 48);
                        else if (count == 5)
                            PutValues("Viscosity", rest, 0, new[] { "B", "Tb", "t*", "n", "Beta" }, 10);
                        else if (count == 6)
                            PutValues("Viscosity", rest, 0, new[] { "B", "Tb", "C", "n", "Beta" }, 17);
                        else if (count == 7 && thermoset)
                            PutValues("Viscosity", rest, 0, new[] { "B", "Tb", "tau", "n", "alpha", "c1", "c2" }, 55);
                        else if (count == 7)
                        {
                            // D1 D2 D3 A1 A2 t* n stand in the sheet as n t* A1 A2 D1 D2 D3.
                            PutValues("Viscosity", rest, 0, new[] { "D1", "D2", "D3" }, 29);
                            PutValues("Viscosity", rest, 3, new[] { "A1", "A2" }, 27);
                            // values[7] and values[8] are rest's sixth and seventh values, because
                            // values still begins with the letter and count.
                            PutValue("Viscosity", "t*", 26, values[7]);
                            PutValue("Viscosity", "n", 25, values[8]);
                        }
                        else if (count == 8)
                            PutValues("Viscosity", rest, 0, new[] { "K1", "K2", "K3", "K4", "K5" }, 34);
                        break;
                    case 'E':
                        // Any count other than 1 or 3 uses the 13-label list, at offset 10 when
                        // the count is 10 and at 22 otherwise. With count 10, only B1m to B6 get
                        // values, since values run out first.
                        if (count == 1)
                            PutValue("pvT", "p", 2, values[2]);
                        else if (count == 3)
                            PutValues("pvT", rest, 0, new[] { "p'", "v'", "R'" }, 5);
                        else
                            PutValues("pvT", rest, 0, new[] { "B1m, [m3/kg]", "B2m, [m3/kg.K]", "B3m, [Pa]", "B4m, [1/K]", "B1s, [m3/kg]", "B2s, [m3/kg.K]",
                                "B3s, [Pa]", "B4s, [1/K]", "B5, [K]", "B6, [K/Pa]", "B7, [m3/kg]", "B8, [1/K]", "B9, [1/Pa]" }, count == 10 ? 10 : 22);
                        break;
                    case 'F':
                        if (firstF)
                        {
                            // The first value is Ge, so N is one less than the count: count 4
                            // writes N = 3 and then Ge, G1, G2 and G3 at offsets 11 to 14.
                            PutValue("Mechanical Properties", "N(N=1~10)", 10, (count - 1).ToString());
                            PutValues("Mechanical Properties", rest, 0, new[] { "Ge", "G1", "G2", "G3", "G4", "G5", "G6", "G7", "G8", "G9", "G10" }, 11);
                        }
                        else
                            PutValues("Mechanical Properties", rest, 0, new[] { "L1", "L2", "L3", "L4", "L5", "L6", "L7", "L8", "L9", "L10" }, 24);
                        break;
                    case 'G':
                        PutValues("Thermal Properties", rest, 0, new[] { "a1,(Parallel)", "a2,(Normal)" }, 2);
                        break;
                    case 'H':
                        PutValues("Mechanical Properties", rest, 0, new[] { "E1,(Parallel)", "E2,(Normal)" }, 2);
                        break;
                    case 'I':
                        PutValues("Mechanical Properties", rest, 0, new[] { "n12(Parallel)", "n23(Normal)" }, 6);
                        break;
                    case 'J':
                        PutValues("Curing Kinetic", rest, 0, new[] { "m", "n", "a1", "a2", "E1", "E2" }, 2);
                        // Count 9 adds three values after the six kinetic ones: rest's seventh
                        // goes to Heat of Reaction, and its eighth and ninth go to B1 and B2, each
                        // block from offset 1 under its own heading.
                        if (count == 9)
                        {
                            PutValues("Heat of Reaction", rest, 6, new[] { "Heat of Reaction" }, 1);
                            PutValues("Induction Time Constants", rest, 7, new[] { "B1", "B2" }, 1);
                        }
                        break;
                    case 'K':
                        PutValues("No-Flow Temperature", rest, 0, new[] { "No-Flow Temperature" }, 1);
                        break;
                    case 'L':
                        PutValues("Melt Flow Rate Index", rest, 0, new[] { "MFR" }, 1);
                        break;
                    case 'M':
                        // Any count other than 1 or 6 puts value i on row i + 1, column 1, without
                        // the marker check. The first value of each block of 17 (i = 0, 17, 34,
                        // ...) is passed through MainForm.ConvertSaveStr first.
                        if (count == 1)
                            PutValue("Fiber", "Fiber", 1, values[2]);
                        else if (count == 6)
                            PutValues("Fiber", rest, 0, new[] { "Fiber Percentage", "Aspect Ratio", "Coefficient of Thermal Expansion", "Elastic Modulus", "Poisson's Ratio", "Density" }, 4);
                        else
                            for (int i = 0; i < count; i++)
                                MainForm.GetValuePos("Detailed Fiber and Filler Properties (17*n constants)", i + 1, 1).Value2 =
                                    i % 17 == 0 ? MainForm.ConvertSaveStr(values[2 + i], false) : values[2 + i];
                        break;
                    case 'N':
                        PutValues("Maximum Shear Rate", rest, 0, new[] { "Maximum Shear Rate" }, 1);
                        break;
                    case 'O':
                        PutValues("Maximum Shear Stress", rest, 0, new[] { "Maximum Shear Stress" }, 1);
                        break;
                    case 'P':
                        PutValues("Max. Min. Mold Temp", rest, 0, new[] { "Maximum Melt temperature", "Minimum Melt temperature", "Maximum Mold temperature", "Minimum Mold temperature" }, 1);
                        break;
                    case 'Q':
                        PutValues("Stress Optical Coefficient", rest, 0, new[] { "Above Tg", "Below Tg" }, 1);
                        break;
                    case 'R':
                        PutValues("Leonov viscoelastic model data", rest, 0, new[] { "T0", "Ethda0", "Landa0", "Ethda1", "Landa1", "s" }, 1);
                        break;
                    case 'S':
                        PutValues("Leonov viscoelastic model WLF data", rest, 0, new[] { "C1", "C2", "Tref" }, 1);
                        break;
                    case 'T':
                        PutValues("Parallel Shear Modulus", rest, 0, new[] { "Parallel Shear Modulus" }, 1);
                        break;
                    case 'U':
                        PutValues("Crystallization Kinetics", rest, 0, new[] { "Tm", "X∞", "n", "delta-Hc", "Kg", "1/t-half", "C1", "C2" }, 1);
                        break;
                    // lines[line - 1] is this record's own line, because line was advanced above;
                    // splitting into at most three pieces keeps the spacing that rest would have
                    // collapsed.
                    case 'V':
                        // The Data Source is one text: all of the line after the count, as it stands.
                        PutValue("General Description", "Data Source", 4, lines[line - 1].Split(new[] { ' ' }, 3, StringSplitOptions.RemoveEmptyEntries)[2]);
                        break;
                    case 'W':
                        PutValues("Juncture Loss Coefficients", rest, 0, new[] { "C1", "C2" }, 1);
                        break;
                    case 'X':
                        PutValues("Solid Density", rest, 0, new[] { "Solid Density" }, 1);
                        // A second value becomes the Melt Density.
                        if (count == 2)
                            PutValues("Solid Density", rest, 1, new[] { "Melt Density" }, 1);
                        break;
                    case 'Y':
                        if (count == 1)
                            PutValue("Cured pvT", "p", 2, values[2]);
                        else
                            PutValues("Cured pvT", rest, 0, new[] { "B1m, [m3/kg]", "B2m, [m3/kg.K]", "B3m, [Pa]", "B4m, [1/K]", "B1s, [m3/kg]", "B2s, [m3/kg.K]",
                                "B3s, [Pa]", "B4s, [1/K]", "B5, [K]", "B6, [K/Pa]" }, 5);
                        break;
                }
            }

            // Close(true, xlspath, null) saves the workbook under xlspath as it closes it; Excel
            // is quit only after that.
            MainForm.excelWorkbook.Close(true, xlspath, null);
            MainForm.QuitExcelApp();
        }

        /// <summary>
        /// Writes the values of text, from its first'th on, into the labels that stand at offset,
        /// offset + 1, ... below heading; the -9.999999e+99 marker leaves a cell empty.
        /// </summary>
        private static void PutValues(string heading, string text, int first, string[] labels, int offset)
        {
            // With empty entries removed, any run of spaces counts as one separator.
            string[] values = text.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            // The loop stops when either the labels or the values run out. PutValues(h, "1 2 3",
            // 1, {a, b}, 5) writes "2" at offset 5 and "3" at 6, and a short value list leaves
            // later cells untouched.
            for (int i = 0; i < labels.Length && first + i < values.Length; i++)
                PutValue(heading, labels[i], offset + i, values[first + i]);
        }

        private static void PutValue(string heading, string label, int offset, string value)
        {
            // The marker is matched as this exact text, so another spelling of the same number is
            // written as is; values go to Value2 as strings.
            if (value != "-9.999999e+99")
                MainForm.GetValuePos(heading, label, offset).Value2 = value;
        }
    }
}
