/*
 * Covers the DBS jobs: finding near-duplicate product names and the word-matching scores behind
 * that, importing T files and M folders into DBS records, and replacing records from a chosen
 * file. Most tests write input under Dir, run a form handler and read back what it writes. Several
 * tests run a handler twice to show that the output does not change.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Helper;
using NUnit.Framework;
using WordsMatching;

namespace DBConverter.Tests
{
    [TestFixture]
    public class DbsJobTests : JobTest
    {
        [Test]
        public void FindSimilarProductListsNearDuplicatesOnly()
        {
            // The first two names differ in one character (O against 0), the third differs by a
            // whole word and the fourth shares nothing. Only the first pair should pass the
            // threshold.
            File.WriteAllText(Dir + "PolymerDBSpath.txt", DbsText("ULTRAMID A3WG1O NATURAL", "ULTRAMID A3WG10 NATURAL", "ULTRAMID A3WG10 BLACK", "LEXAN 141R"));
            string working = Environment.CurrentDirectory;
            // The output name D:\Similar Product.txt holds no separator this platform knows, so
            // the file lands in the working directory. Dir is therefore made current for the run
            // and restored afterwards.
            Environment.CurrentDirectory = Dir;
            Click(new MainForm(), "FindSimilarProduct_Click");
            Environment.CurrentDirectory = working;

            string[] lines = File.ReadAllText(Dir + @"D:\Similar Product.txt").Split(new[] { '\n' }, StringSplitOptions.RemoveEmptyEntries);
            Assert.AreEqual(1, lines.Length);
            StringAssert.StartsWith("PA6", lines[0]);
            StringAssert.Contains("ULTRAMID A3WG1O NATURAL", lines[0]);
            StringAssert.Contains("ULTRAMID A3WG10 NATURAL", lines[0]);
        }

        /// <summary>
        /// Leven gives 1 − distance / longer length: kitten and sitting are 3 edits apart over 7
        /// characters, so 4/7. For A3WG1O against A3WG10, one edit in 6 characters gives 5/6.
        /// Matching both ways gives (8 + 5 + 7) × 2 / 42 ≈ 0.952. With BLACK against NATURAL, those
        /// two words fall under one half and count 0, leaving 28 / 40 = 0.7. For the unrelated pair
        /// every word falls under one half, so the score is 0.
        /// </summary>
        [Test]
        public void ScoresRankOneCharacterAboveOneWordAboveUnrelated()
        {
            Assert.AreEqual(1.0f - 3.0f / 7.0f, new Leven().GetSimilarity("kitten", "sitting"), 1E-6);
            Assert.AreEqual(1.0f, new MatchsMaker("PA6 GF30", "PA6 GF30").Score, 1E-6);
            Assert.Greater(new MatchsMaker("ULTRAMID A3WG1O NATURAL", "ULTRAMID A3WG10 NATURAL").Score, 0.93f);
            Assert.Less(new MatchsMaker("ULTRAMID A3WG10 BLACK", "ULTRAMID A3WG10 NATURAL").Score, 0.8f);
            Assert.Less(new MatchsMaker("ULTRAMID A3WG10", "LEXAN 141R").Score, 0.2f);
        }

        /// <summary>
        /// The value 50 lies past the bar's old maximum of 10, which a ToolStripProgressBar
        /// refuses, so the check passes only if the maximum is 100 when the value is set.
        /// LastGetToken counts tab-separated tokens from the end, so 2 picks yyy.
        /// </summary>
        [Test]
        public void ProgressBarTakesAValueOfItsNewRangeAndTokensEndAtTabsFromTheEnd()
        {
            ToolStripProgressBar bar = new ToolStripProgressBar { Maximum = 10 };
            ProgressbarHelper.SetValue(ref bar, 50, 100);
            Assert.AreEqual(new[] { 50, 100 }, new[] { bar.Value, bar.Maximum });
            Assert.AreEqual("yyy", StringHelper.LastGetToken("xxx\tyyy\tzzz", 2));
        }

        /// <summary>
        /// Each T file keeps one field per line: the name, maker and material first, a few numbers
        /// at fixed indexes, and the rest empty. Other Z9 matches no DBS record, so it must not be
        /// listed.
        /// </summary>
        [Test]
        public void ThomasDataOverwriteTheMatchedDbsRecord()
        {
            File.WriteAllText(Dir + "PolymerDBSpath.txt", DbsText("Prod X1", "Prod X2"));
            Directory.CreateDirectory(Dir + "ThomasdataDir/T");
            foreach (string product in new[] { "Prod X1", "Other Z9" })
            {
                string[] lines = new string[135];
                for (int i = 0; i < lines.Length; i++) lines[i] = "";
                lines[0] = product; lines[1] = "Maker"; lines[2] = "PA6";
                lines[17] = "260"; lines[30] = "0.2"; lines[31] = "0.002"; lines[26] = "15"; lines[109] = "5E-05";
                File.WriteAllText(Dir + "ThomasdataDir/T/" + product + ".txt", string.Join("\n", lines));
            }
            MainForm form = new MainForm();
            Click(form, "ThomasToThomasHasDBS_Click");
            string once = File.ReadAllText(Dir + "PolymerDBSpath.txt.Thomas.DBS");
            Click(form, "ThomasToThomasHasDBS_Click");
            Assert.AreEqual(once, File.ReadAllText(Dir + "PolymerDBSpath.txt.Thomas.DBS"));

            string listing = File.ReadAllText(Dir + "ThomasHasDBSpath.txt");
            StringAssert.Contains("(B1)  2000", listing);
            StringAssert.DoesNotContain("Other Z9", listing);
            string dbs = File.ReadAllText(Dir + "PolymerDBSpath.txt.Thomas.DBS");
            // Prod X1's header takes the 260 written at index 17, while Prod X2 keeps the 250 that
            // DbsText gave it. The record is matched with its newlines, so the line order and
            // spacing are fixed.
            StringAssert.Contains("Prod X1       | 260    80    100\n     A    1   98\n     B    1   2000\n     C    1   200\n", dbs);
            StringAssert.Contains("     G    2   5E-05   5E-05\n", dbs);
            StringAssert.Contains("Prod X2       | 250    80    100\n     A    1   98\n     B    1   20000\n", dbs);
        }

        /// <summary>
        /// A folder of M data files, line k of each holding base + k, with their specific-heat and
        /// conductivity companions: two of PP and one of PA6.
        /// </summary>
        string WriteMoldflowFolder(string name, bool thermoset)
        {
            string folder = Dir + name;
            Directory.CreateDirectory(folder);
            string[][] files = { new[] { "PP Alpha", "Alpha 100", "MakerA", "PP" }, new[] { "PP Beta", "Beta 200", "MakerB", "PP" }, new[] { "PA Gamma", "Gamma 300", "MakerC", "PA6" } };
            for (int f = 0; f < files.Length; f++)
            {
                // Line k of file f holds f × 1000 + k, so a value read from a fixed line can be
                // traced back to its index. Indexes 1 to 3 are then overwritten with the grade,
                // maker and material.
                string[] lines = Enumerable.Range(f * 1000, 70).Select(k => k.ToString()).ToArray();
                lines[0] = "Header";
                Array.Copy(files[f], 1, lines, 1, 3);
                // Only the thermoplastic files get a glass-fibre grade line at index 12; in the
                // thermoset folder that line keeps its number.
                if (!thermoset) lines[12] = "Grade 20.00% Glass Fiber Filled";
                string path = Path.Combine(folder, files[f][0]);
                File.WriteAllText(path + ".txt", string.Join("\r\n", lines));
                // Each data file has two companions, named after it with a suffix, each holding a
                // header and two points. The two specific-heat values, 0.18 and 0.22, average 0.2.
                File.WriteAllText(path + "_比熱.txt", "T Cp\r\n1 200 0.18\r\n2 250 0.22\r\n");
                File.WriteAllText(path + "_導性.txt", "T K\r\n1 200 0.0020\r\n2 250 0.0024\r\n");
            }
            return folder;
        }

        /// <summary>Runs an M job on a folder and reads its DBS back, checking the two group headers.</summary>
        string[] RunMoldflowJob(string handler, bool thermoset)
        {
            string folder = WriteMoldflowFolder(thermoset ? "set" : "plastic", thermoset);
            // The folder dialog is answered with the built folder, and the job writes its DBS
            // beside it as the folder name plus .DBS.
            ClickThroughDialogs(new MainForm(), handler, "folderBrowserDialog1", folder);

            string[] lines = File.ReadAllLines(folder + ".DBS");
            // Group headers are the only lines that begin with a digit. PA6 is group 1 and PP is
            // group 2 even though the PP files are written first.
            string[] headers = lines.Where(line => char.IsDigit(line[0])).ToArray();
            Assert.AreEqual(2, headers.Length);
            StringAssert.StartsWith("1     1      PA6           | ", headers[0]);
            StringAssert.StartsWith("2     2      PP           | ", headers[1]);
            // Loading the written DBS back shows that it parses. The two PP products sit at
            // indexes 1 and 2, numbered from 1 within their group, with names turned into grade /
            // maker.
            Set("PolymerDBSpath", folder + ".DBS");
            new MainForm().LoadSimpoeList();
            Assert.AreEqual(3, MainForm.SimpoeList.Count);
            StringAssert.StartsWith("   1     Alpha 100 / MakerA       | ", MainForm.SimpoeList[1].Productname);
            StringAssert.StartsWith("   2     Beta 200 / MakerB       | ", MainForm.SimpoeList[2].Productname);
            // The specific heat averages 0.2, scaled by 1E+4, with a factor of 0.95 to 1.04.
            Assert.That(double.Parse(StringHelper.GetToken(MainForm.SimpoeList[1].B, 3)), Is.InRange(1900, 2080));
            return lines;
        }

        [Test]
        public void ThermalPlasticFolderBecomesGroupedDbs()
        {
            RunMoldflowJob("MoldFlowDataToSimpoeData_Click", false);
            SimpoeStruct alpha = MainForm.SimpoeList[1];
            Assert.AreEqual("250", StringHelper.GetToken(alpha.D, 8));
            Assert.AreEqual("13", StringHelper.GetToken(alpha.E, 2));
            // 20 is the glass-fibre share taken from the grade line "20.00% Glass Fiber Filled".
            Assert.AreEqual("     M    1   20", alpha.M);
        }

        [Test]
        public void ThermalSetFolderBecomesGroupedDbs()
        {
            RunMoldflowJob("MoldFlowThermalSetDataToSimpoeData_Click", true);
            SimpoeStruct alpha = MainForm.SimpoeList[1];
            // With no grade line, the thermoset record gives 0 for the ejection temperature and
            // the A value, unlike the thermoplastic run.
            Assert.AreEqual("0", alpha.Ejecttemp);
            Assert.AreEqual("     A    1   0", alpha.A);
            Assert.AreEqual("0.17", StringHelper.GetToken(alpha.D, 7));
            Assert.AreEqual("21", StringHelper.GetToken(alpha.D, 8));
            Assert.AreEqual("10", StringHelper.GetToken(alpha.E, 2));
            Assert.AreEqual("6", StringHelper.GetToken(alpha.J, 2));
        }

        /// <summary>
        /// The DBS names are maker / grade, while the chosen file's names are grade / maker. Alpha
        /// 100 matches two records and Beta 200 none, so only Gamma 300 is written out, and it
        /// carries the M line from the chosen file.
        /// </summary>
        [Test]
        public void ReplaceKeepsOnlyProductsWithOneMatch()
        {
            File.WriteAllText(Dir + "PolymerDBSpath.txt", DbsText("MakerC / Gamma 300", "MakerA / Alpha 100 natural", "MakerA / Alpha 100 black", "MakerZ / Delta 400"));
            string chosen = Dir + "chosen.DBS";
            File.WriteAllText(chosen, DbsText("Gamma 300 / MakerC", "Alpha 100 / MakerA", "Beta 200 / MakerB").Replace("M   -1", "M    1   30"));
            ClickThroughDialogs(new MainForm(), "ReplaceSimpoeData_Click", "openFileDialog1", chosen);

            string output = File.ReadAllText(chosen + ".Simpoe.DBS");
            Assert.AreEqual(1, output.Split('\n').Count(line => line.Contains(" / ")));
            StringAssert.Contains("   1     Gamma 300 / MakerC       | 250    80    100\n", output);
            StringAssert.Contains("     M    1   30", output);
        }
    }
}
