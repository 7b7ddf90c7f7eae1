/*
 * Drives the campus jobs end to end, through form handlers and through MainForm's static calls,
 * then reads back the workbooks and text files they write. Input files go under the fixture's Dir.
 * CampusToExcel writes one workbook per product, and Book gives its path. The listing jobs read
 * the DBS file PolymerDBSpath.txt and write a merged copy beside it. The two listing tests run the
 * same pair of handlers in opposite orders, so each also checks that the other job's output does
 * not disturb its own.
 */
using System.IO;
using System.Reflection;
using NUnit.Framework;

namespace DBConverter.Tests
{
    [TestFixture]
    public class CampusJobTests : JobTest
    {
        /// <summary>
        /// The .xls extension is only a name: the Excel layer here keeps each workbook as UTF-8
        /// text with tabs between cells.
        /// </summary>
        private string Book(string product)
        {
            return Dir + "ExcelfileDir/Maker/" + product + ".xls";
        }

        /// <summary>
        /// Both files come from one maker folder, so these checks show that one run gives each
        /// product its own workbook, filled with that file's values rather than with those of the
        /// last file read.
        /// </summary>
        [Test]
        public void CampusToExcelWritesEachProductsValuesAtTheirLabels()
        {
            Directory.CreateDirectory(Dir + "CampusdataDir/Maker");
            WriteCampusFile(Dir + "CampusdataDir/Maker/a.txt", "Prod X1", "Maker", 100);
            WriteCampusFile(Dir + "CampusdataDir/Maker/b.txt", "Prod X2", "Maker", 200);
            Click(new MainForm(), "CampusToExcel_Click");

            Assert.AreEqual("Maker", Value(Book("Prod X1"), "General Description", "Manufacturer", 3));
            Assert.AreEqual("PA6", Value(Book("Prod X1"), "General Description", "Material", 1));
            Assert.AreEqual("100", Value(Book("Prod X1"), "Viscosity", "Melt volume-flow rate", 64));
            Assert.AreEqual("168", Value(Book("Prod X1"), "Processing and Design data", "Ejection temp", 3));
            Assert.AreEqual("224", Value(Book("Prod X2"), "Glass Transition Temp", "Transition temp", 1));
        }

        /// <summary>
        /// Offsets 2, 14 and 28 sample the start, middle and end of the film block, so a block that
        /// is only partly written fails at least one of them.
        /// </summary>
        [Test]
        public void FilmBlockFillsItsLastFifteenCellsFromItsOwnValues()
        {
            Directory.CreateDirectory(Dir + "CampusdataDir/Maker");
            WriteCampusFile(Dir + "CampusdataDir/Maker/f.txt", "Film F1", "Maker", 300, "Film");
            Click(new MainForm(), "CampusToExcel_Click");

            Assert.AreEqual("369", Value(Book("Film F1"), "Specific Properties", "Stress at yield(parallel)", 2));
            Assert.AreEqual("381", Value(Book("Film F1"), "Specific Properties", "Dart drop A", 14));
            Assert.AreEqual("395", Value(Book("Film F1"), "Specific Properties", "Thickness of specimen", 28));
        }

        /// <summary>
        /// Runs the steps of CampusToExcel one at a time, so that two files of different kinds
        /// share one Excel session. The block written for the TPE file must not carry over into the
        /// plain product's workbook.
        /// </summary>
        [Test]
        public void BlockOfOneFileDoesNotReachTheNextWorkbook()
        {
            // companyname is a private static field, so it is set by reflection to Maker, the
            // folder that Book reads from.
            typeof(MainForm).GetField("companyname", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, "Maker");
            Directory.CreateDirectory(Dir + "ExcelfileDir/Maker");
            // The order matters: start the session, then read and write each file in turn, and
            // quit last.
            MainForm.StartExcelApp(false);
            WriteCampusFile(Dir + "t.txt", "Tpe T1", "Maker", 100, "TPE");
            MainForm.ReadCampusFile(Dir + "t.txt");
            MainForm.WriteToExcels();
            WriteCampusFile(Dir + "p.txt", "Plain P1", "Maker", 400);
            MainForm.ReadCampusFile(Dir + "p.txt");
            MainForm.WriteToExcels();
            MainForm.QuitExcelApp();

            Assert.AreEqual("169", Value(Book("Tpe T1"), "Specific Properties", "Stress at 10% elongation", 31));
            // An empty result means the cell was never written, because Range.Text gives "" for
            // any cell past the stored rows or columns.
            Assert.AreEqual("", Value(Book("Plain P1"), "Specific Properties", "Stress at 10% elongation", 31));
        }

        /// <summary>
        /// Only Prod X1 and Prod V2 are listed in the DBS file, and only Prod V2 carries a
        /// viscosity-shear rate section. Prod N3 belongs in neither listing.
        /// </summary>
        private void WriteListingInput()
        {
            Directory.CreateDirectory(Dir + "CampusdataDir/Maker");
            WriteCampusFile(Dir + "CampusdataDir/Maker/a.txt", "Prod X1", "Maker", 100);
            WriteCampusFile(Dir + "CampusdataDir/Maker/b.txt", "Prod V2", "Maker", 200, null, "Viscosity-shear rate");
            WriteCampusFile(Dir + "CampusdataDir/Maker/c.txt", "Prod N3", "Maker", 300);
            File.WriteAllText(Dir + "PolymerDBSpath.txt", DbsText("Prod X1", "Prod V2"));
        }

        /// <summary>
        /// The second run must give exactly the same listing and merged file as the first, so
        /// nothing the first run writes may change the second.
        /// </summary>
        [Test]
        public void CampusHasDbsListsProductsOfTheDbsFileAndMergesThem()
        {
            WriteListingInput();
            MainForm form = new MainForm();
            Click(form, "CampusToCampusHasVis_Click");
            Click(form, "CampusToCampusHasDBS_Click");
            string first = File.ReadAllText(Dir + "CampusHasDBSpath.txt") + File.ReadAllText(Dir + "PolymerDBSpath.txt.Campus.DBS");
            Click(form, "CampusToCampusHasDBS_Click");
            Assert.AreEqual(first, File.ReadAllText(Dir + "CampusHasDBSpath.txt") + File.ReadAllText(Dir + "PolymerDBSpath.txt.Campus.DBS"));

            string listing = File.ReadAllText(Dir + "CampusHasDBSpath.txt");
            StringAssert.Contains("Prod X1", listing);
            StringAssert.Contains("Prod V2", listing);
            StringAssert.DoesNotContain("Prod N3", listing);
            string merged = File.ReadAllText(Dir + "PolymerDBSpath.txt.Campus.DBS");
            // These strings fix the column widths and the bare \n line ends of the merged records,
            // so a change of padding or a switch to \r\n breaks them.
            StringAssert.Contains("Prod X1       |  161    162    168", merged);
            StringAssert.Contains("     A    1   124\n", merged);
            StringAssert.Contains("     E    1   0.155\n", merged);
            StringAssert.Contains("     L    1   100\n", merged);
        }

        /// <summary>
        /// This uses the same input as the DBS test with the handlers in the other order. Only the
        /// product with viscosity data is listed here.
        /// </summary>
        [Test]
        public void CampusHasVisListsProductsWithViscosityDataAndWritesTheirFlowIndex()
        {
            WriteListingInput();
            MainForm form = new MainForm();
            Click(form, "CampusToCampusHasDBS_Click");
            Click(form, "CampusToCampusHasVis_Click");

            string listing = File.ReadAllText(Dir + "CampusHasVispath.txt");
            StringAssert.Contains("Prod V2", listing);
            StringAssert.DoesNotContain("Prod X1", listing);
            string merged = File.ReadAllText(Dir + "PolymerDBSpath.txt.Campus.DBS");
            StringAssert.Contains("     L    1   200\n", merged);
            StringAssert.Contains("     B    1   2570000\n", merged);
        }
    }
}
