/*
 * Builds workbooks from the shared template through MainForm's Excel helpers, runs MainApp.Main
 * with "-totxt" or "-toxls", and checks the record text written beside the input as book + ".~tmp"
 * and a FamilyName file. Workbook fills label cells and input-data tables, then saves the copy as
 * book.xls in the per-test folder. Assertions read output lines by index, so each one also pins a
 * record's position. One test converts text back to a workbook and again to text, expecting
 * identical lines; two others call ReadInputData and SelectTypeForm directly.
 */
using System;
using System.Collections.Generic;
using System.IO;
using NUnit.Framework;

namespace DBConverter.Tests
{
    [TestFixture]
    public class WorkbookJobTests : JobTest
    {
        /// <summary>A workbook copied from the template with the given cells and table rows filled.</summary>
        private string Workbook(string[][] cells, string table = null, double[][] rows = null)
        {
            MainForm.StartExcelApp(false);
            // Adding from the template creates an unsaved copy, so the template file is never
            // written.
            MainForm.excelWorkbook = MainForm.excelApp.Workbooks.Add(Template);
            // Each entry is {heading, label, offset, value}, with the offset parsed as an int.
            foreach (string[] c in cells)
                MainForm.GetValuePos(c[0], c[1], int.Parse(c[2])).Value2 = c[3];
            // Table rows start at sheet row 2 and column index 0; "R" formatting keeps each double
            // exact as text. A null rows array fills no table.
            for (int i = 0; rows != null && i < rows.Length; i++)
                for (int x = 0; x < rows[i].Length; x++)
                    MainForm.GetValuePos(table, i + 2, x).Value2 = rows[i][x].ToString("R");
            string path = Dir + "book.xls";
            // Saving always uses the name book.xls, so each test builds one such workbook.
            MainForm.excelWorkbook.Close(true, path, null);
            MainForm.QuitExcelApp();
            return path;
        }

        /// <summary>
        /// Cells every test needs; they feed header lines such as "Maker / Grade 1  | 250  80
        /// 100".
        /// </summary>
        private static readonly string[][] General = {
            new[] { "General Description", "Material", "1", "PA6" },
            new[] { "General Description", "Tradename", "2", "Grade 1" },
            new[] { "General Description", "Manufacturer", "3", "Maker" },
            new[] { "Processing and Design data", "Melt temperature", "1", "250" },
            new[] { "Processing and Design data", "Mold wall temperature", "2", "80" },
            new[] { "Processing and Design data", "Ejection temp", "3", "100" } };

        private static string[][] With(params string[][] more)
        {
            // A new list is built, so General itself is never changed.
            List<string[]> all = new List<string[]>(General);
            all.AddRange(more);
            return all.ToArray();
        }

        [Test]
        public void WorkbookToTextWritesTheRecordsOfTheFilledModels()
        {
            string book = Workbook(With(new[] { "Viscosity", "eta", "2", "300" }, new[] { "pvT", "p", "2", "1100" }));
            MainApp.Main(new[] { "-totxt", book });

            // Expected: header at 0, D from eta at 4, E from pvT p at 5, unfilled F as "-1", Y at
            // 26 and #EOF at 27, so 28 lines.
            string[] lines = File.ReadAllLines(book + ".~tmp");
            // Unfilled header values are written as -9.999999e+99.
            Assert.AreEqual("Maker / Grade 1  | 250  80  100  -9.999999e+99  -9.999999e+99   | Type:0", lines[0]);
            Assert.AreEqual("     D   1   300", lines[4]);
            Assert.AreEqual("     E   1   1100", lines[5]);
            Assert.AreEqual("     F   -1", lines[6]);
            Assert.AreEqual("     Y   -1", lines[26]);
            Assert.AreEqual("#EOF", lines[27]);
            Assert.AreEqual("PA6", File.ReadAllText(book + "FamilyName.~tmp").Trim());
        }

        [Test]
        public void ViscosityInputDataAreFittedIntoTheFiveConstantRecord()
        {
            List<double[]> rows = new List<double[]>();
            // 3 temperatures by 7 shear rates give 21 rows of (T, rate, viscosity), with viscosity
            // from FitTests.CrossArrhenius, so the fit has exact model data to recover.
            foreach (double t in new double[] { 200, 230, 260 })
                foreach (double rate in new double[] { 10, 30, 100, 300, 1000, 3000, 10000 })
                    rows.Add(new[] { t, rate, FitTests.CrossArrhenius(t, rate) });
            string book = Workbook(General, "Viscosity input data", rows.ToArray());
            MainApp.Main(new[] { "-totxt", book });

            // Split dropping empty entries: d[0] is the letter, d[1] the count, d[2] onward the
            // constants.
            string[] d = File.ReadAllLines(book + ".~tmp")[4].Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            Assert.AreEqual(new[] { "D", "5" }, new[] { d[0], d[1] });
            // The first constant must be within 5E-6 of 5E-4, the fourth within 0.005 of 0.3, and
            // the fifth written exactly as "0".
            Assert.AreEqual(5E-4, double.Parse(d[2]), 5E-6);
            Assert.AreEqual(0.3, double.Parse(d[5]), 0.005);
            Assert.AreEqual("0", d[6]);
        }

        [Test]
        public void WorkbookWithoutFiberSectionAndWithoutD3OffersNoCrossWlfModel()
        {
            string book = Workbook(With(new[] { "Viscosity", "n", "25", "0.25" }, new[] { "Viscosity", "t*", "26", "2E+05" }, new[] { "Viscosity", "A1", "27", "29" },
                new[] { "Viscosity", "A2", "28", "51.6" }, new[] { "Viscosity", "D1", "29", "4E+12" }, new[] { "Viscosity", "D2", "30", "263" }));
            List<string> rows = new List<string>(File.ReadAllLines(book));
            // The saved workbook is read as text lines here; the line "Fiber" and the nine lines
            // after it are removed.
            rows.RemoveRange(rows.FindIndex(row => row == "Fiber"), 10);
            File.WriteAllLines(book, rows);
            MainApp.Main(new[] { "-totxt", book });

            string[] lines = File.ReadAllLines(book + ".~tmp");
            // Without D3 and the fiber section, record D at index 4 is an empty line while M at
            // index 14 stays "-1".
            Assert.AreEqual("", lines[4]);
            Assert.AreEqual("     M   -1", lines[14]);
        }

        [Test]
        public void InputDataAreReadFromTheGivenRow()
        {
            // The three rows land in sheet rows 2 to 4; reading from row 3 with 2 columns is
            // expected to skip the first row.
            string book = Workbook(General, "Variable Specific Heat", new[] { new double[] { 50, 1800 }, new double[] { 250, 2600 }, new double[] { 300, 2700 } });
            MainForm.StartExcelApp(false);
            MainForm.excelWorkbook = MainForm.excelApp.Workbooks.Add(book);
            double[,] data = MainForm.ReadInputData("Variable Specific Heat", 3, 2);
            MainForm.QuitExcelApp();
            Assert.AreEqual(new double[,] { { 250, 2600 }, { 300, 2700 } }, data);
        }

        [Test]
        public void ModelChoiceTakesTheFirstFilledModelOfEachFamily()
        {
            SelectTypeForm form = new SelectTypeForm();
            // Only flags 3 and 9 are set; after the load handler the viscosity text names the
            // 6-constant Cross-Arrhenius model and the pvT text stays empty.
            form.m_bVis[3] = form.m_bVis[9] = true;
            form.SelectTypeForm_Load(null, null);
            Assert.AreEqual("Cross-Arrhenius (6 constants)", form.m_sVistext);
            Assert.AreEqual("", form.m_sPvttext);
        }
    
        [Test]
        public void TextToWorkbookAndBackGivesTheSameRecords()
        {
            string book = Workbook(With(new[] { "Viscosity", "D1", "29", "4E+12" }, new[] { "Viscosity", "D2", "30", "263" }, new[] { "Viscosity", "D3", "31", "0" },
                new[] { "Viscosity", "A1", "27", "29" }, new[] { "Viscosity", "A2", "28", "51.6" }, new[] { "Viscosity", "t*", "26", "2E+05" }, new[] { "Viscosity", "n", "25", "0.25" },
                new[] { "pvT", "p'", "5", "2E+08" }, new[] { "pvT", "v'", "6", "8E-04" }, new[] { "pvT", "R'", "7", "290" },
                new[] { "Mechanical Properties", "N(N=1~10)", "10", "3" }, new[] { "Mechanical Properties", "Ge", "11", "1" }, new[] { "Mechanical Properties", "G1", "12", "2" },
                new[] { "Mechanical Properties", "G2", "13", "3" }, new[] { "Mechanical Properties", "G3", "14", "4" }, new[] { "Mechanical Properties", "L1", "24", "5" },
                new[] { "Mechanical Properties", "L2", "25", "6" }, new[] { "Mechanical Properties", "L3", "26", "7" }, new[] { "Curing Kinetic", "m", "2", "1" }, new[] { "Curing Kinetic", "n", "3", "2" }, new[] { "Curing Kinetic", "a1", "4", "3" },
                new[] { "Curing Kinetic", "a2", "5", "4" }, new[] { "Curing Kinetic", "E1", "6", "5" }, new[] { "Curing Kinetic", "E2", "7", "6" },
                new[] { "Heat of Reaction", "Heat of Reaction", "1", "3E+05" }, new[] { "Melt Flow Rate Index", "MFR", "1", "12" }, new[] { "Solid Density", "Melt Density", "1", "990" },
                new[] { "Stress Optical Coefficient", "Above Tg", "1", "1E-09" }, new[] { "Stress Optical Coefficient", "Below Tg", "2", "2E-09" },
                new[] { "General Description", "Data Source", "4", "Lab 2021 sheet" }),
                "Variable Specific Heat", new[] { new double[] { 50, 1800 }, new double[] { 250, 2600 } });
            MainApp.Main(new[] { "-totxt", book });
            string[] records = File.ReadAllLines(book + ".~tmp");
            // Arguments are the record text, the target workbook and the family name "PA6".
            MainApp.Main(new[] { "-toxls", book + ".~tmp", Dir + "back.xls", "PA6" });
            MainApp.Main(new[] { "-totxt", Dir + "back.xls" });

            // Every line must survive the round trip; the prefix checks pin the record counts B 4,
            // F 4, J 9 and X 2, and V must keep the data source text as written.
            Assert.AreEqual(records, File.ReadAllLines(Dir + "back.xls.~tmp"));
            StringAssert.StartsWith("     B   4", records[2]);
            StringAssert.StartsWith("     F   4", records[6]);
            StringAssert.StartsWith("     J   9", records[11]);
            StringAssert.StartsWith("     X   2", records[25]);
            Assert.AreEqual("     V   1   Lab 2021 sheet", records[23]);
        }

        [Test]
        public void RecordCountAndTypeChooseTheModelCells()
        {
            string[] lines = new string[28];
            for (int i = 0; i < 26; i++) lines[i + 1] = "     " + "ABCDEFFGHIJKLMNOPQRSTUVWXY"[i] + "   -1";
            lines[0] = "Grade 1  | 250  80  100  0.9  0.1   | Type:1";
            // A 5-value D record and a 13-value E record under a Type:1 header replace the "-1"
            // lines at 4 and 5.
            lines[4] = "     D   5   1E-3  9000  1.5  10  20";
            lines[5] = "     E   13   1  2  3  4  5  6  7  8  433.15  10  11  12  13";
            lines[27] = "#EOF";
            File.WriteAllLines(Dir + "records.~tmp", lines);
            MainApp.ConvertTxtToExcel(Dir + "records.~tmp", Dir + "back.xls", "EP");

            // The D values are expected from offset 48 (1E-3) to 52 (20) while offset 10 stays
            // empty; E's ninth value 433.15 lands under "B5, [K]" at 30, and the header's 0.1
            // under Initial conversion.
            Assert.AreEqual("1E-3", Value(Dir + "back.xls", "Viscosity", "B", 48));
            Assert.AreEqual("20", Value(Dir + "back.xls", "Viscosity", "c2", 52));
            Assert.AreEqual("", Value(Dir + "back.xls", "Viscosity", "B", 10));
            Assert.AreEqual("433.15", Value(Dir + "back.xls", "pvT", "B5, [K]", 30));
            Assert.AreEqual("0.1", Value(Dir + "back.xls", "Processing and Design data", "Initial conversion", 5));
        }
    }
}
