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
            MainForm.excelWorkbook = MainForm.excelApp.Workbooks.Add(Template);
            foreach (string[] c in cells)
                MainForm.GetValuePos(c[0], c[1], int.Parse(c[2])).Value2 = c[3];
            for (int i = 0; rows != null && i < rows.Length; i++)
                for (int x = 0; x < rows[i].Length; x++)
                    MainForm.GetValuePos(table, i + 2, x).Value2 = rows[i][x].ToString("R");
            string path = Dir + "book.xls";
            MainForm.excelWorkbook.Close(true, path, null);
            MainForm.QuitExcelApp();
            return path;
        }

        private static readonly string[][] General = {
            new[] { "General Description", "Material", "1", "PA6" },
            new[] { "General Description", "Tradename", "2", "Grade 1" },
            new[] { "General Description", "Manufacturer", "3", "Maker" },
            new[] { "Processing and Design data", "Melt temperature", "1", "250" },
            new[] { "Processing and Design data", "Mold wall temperature", "2", "80" },
            new[] { "Processing and Design data", "Ejection temp", "3", "100" } };

        private static string[][] With(params string[][] more)
        {
            List<string[]> all = new List<string[]>(General);
            all.AddRange(more);
            return all.ToArray();
        }

        [Test]
        public void WorkbookToTextWritesTheRecordsOfTheFilledModels()
        {
            string book = Workbook(With(new[] { "Viscosity", "eta", "2", "300" }, new[] { "pvT", "p", "2", "1100" }));
            MainApp.Main(new[] { "-totxt", book });

            string[] lines = File.ReadAllLines(book + ".~tmp");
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
            foreach (double t in new double[] { 200, 230, 260 })
                foreach (double rate in new double[] { 10, 30, 100, 300, 1000, 3000, 10000 })
                    rows.Add(new[] { t, rate, FitTests.CrossArrhenius(t, rate) });
            string book = Workbook(General, "Viscosity input data", rows.ToArray());
            MainApp.Main(new[] { "-totxt", book });

            string[] d = File.ReadAllLines(book + ".~tmp")[4].Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            Assert.AreEqual(new[] { "D", "5" }, new[] { d[0], d[1] });
            Assert.AreEqual(5E-4, double.Parse(d[2]), 5E-6);
            Assert.AreEqual(0.3, double.Parse(d[5]), 0.005);
            Assert.AreEqual("0", d[6]);
        }

        [Test]
        public void ModelChoiceTakesTheFirstFilledModelOfEachFamily()
        {
            SelectTypeForm form = new SelectTypeForm();
            form.m_bVis[3] = form.m_bVis[9] = true;
            form.SelectTypeForm_Load(null, null);
            Assert.AreEqual("Cross-Arrhenius (6 constants)", form.m_sVistext);
            Assert.AreEqual("", form.m_sPvttext);
        }
    }
}
