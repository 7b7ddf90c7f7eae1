using System;
using System.IO;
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
            File.WriteAllText(Dir + "PolymerDBSpath.txt", DbsText("ULTRAMID A3WG1O NATURAL", "ULTRAMID A3WG10 NATURAL", "ULTRAMID A3WG10 BLACK", "LEXAN 141R"));
            string working = Environment.CurrentDirectory;
            Environment.CurrentDirectory = Dir;
            Click(new MainForm(), "FindSimilarProduct_Click");
            Environment.CurrentDirectory = working;

            string[] lines = File.ReadAllText(Dir + @"D:\Similar Product.txt").Split(new[] { '\n' }, StringSplitOptions.RemoveEmptyEntries);
            Assert.AreEqual(1, lines.Length);
            StringAssert.StartsWith("PA6", lines[0]);
            StringAssert.Contains("ULTRAMID A3WG1O NATURAL", lines[0]);
            StringAssert.Contains("ULTRAMID A3WG10 NATURAL", lines[0]);
        }

        [Test]
        public void ScoresRankOneCharacterAboveOneWordAboveUnrelated()
        {
            Assert.AreEqual(1.0f - 3.0f / 7.0f, new Leven().GetSimilarity("kitten", "sitting"), 1E-6);
            Assert.AreEqual(1.0f, new MatchsMaker("PA6 GF30", "PA6 GF30").Score, 1E-6);
            Assert.Greater(new MatchsMaker("ULTRAMID A3WG1O NATURAL", "ULTRAMID A3WG10 NATURAL").Score, 0.93f);
            Assert.Less(new MatchsMaker("ULTRAMID A3WG10 BLACK", "ULTRAMID A3WG10 NATURAL").Score, 0.8f);
            Assert.Less(new MatchsMaker("ULTRAMID A3WG10", "LEXAN 141R").Score, 0.2f);
        }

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
            Click(new MainForm(), "ThomasToThomasHasDBS_Click");

            string listing = File.ReadAllText(Dir + "ThomasHasDBSpath.txt");
            StringAssert.Contains("(B1)  2000", listing);
            StringAssert.DoesNotContain("Other Z9", listing);
            string dbs = File.ReadAllText(Dir + "PolymerDBSpath.txt.Thomas.DBS");
            StringAssert.Contains("Prod X1       | 260    80    100\n     A    1   98\n     B    1   2000\n     C    1   200\n", dbs);
            StringAssert.Contains("     G    2   5E-05   5E-05\n", dbs);
            StringAssert.Contains("Prod X2       | 250    80    100\n     A    1   98\n     B    1   20000\n", dbs);
        }
    }
}
