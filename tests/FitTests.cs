/*
 * Checks the viscosity fit against data made from known constants. CrossArrhenius gives viscosity
 * from temperature and shear rate, and a fit of 21 points (three temperatures by seven rates) must
 * recover its four constants within set tolerances. The same data, written as viscosity files,
 * also go through the form handler that fits each product and writes its constants.
 * DataFitOwnFixture adds a fixture that lives in the DataFit assembly to this run.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using NUnit.Framework;

namespace DBConverter.Tests
{
    [TestFixture]
    public class FitTests : JobTest
    {
        private static readonly double[] Temperatures = { 200, 230, 260 };
        private static readonly double[] ShearRates = { 10, 30, 100, 300, 1000, 3000, 10000 };

        /// <summary>
        /// This is a Cross model whose zero-shear viscosity follows exp(7000 / T in kelvin), with n
        /// = 0.3 setting the shear-thinning slope. At 200 °C, 7000 / 473.15 ≈ 14.79, so eta0 ≈ 5E-4
        /// × 2.66E6 ≈ 1330 Pa.s.
        /// </summary>
        public static double CrossArrhenius(double t, double rate)
        {
            double eta0 = 5E-4 * Math.Exp(7000 / (t + 273.15));
            return eta0 / (1 + Math.Pow(eta0 * rate / 3E+4, 1 - 0.3));
        }

        private static void AssertConstants(double b, double tb, double tau, double n)
        {
            Assert.AreEqual(5E-4, b, 5E-6);
            Assert.AreEqual(7000, tb, 70);
            Assert.AreEqual(3E+4, tau, 300);
            Assert.AreEqual(0.3, n, 0.005);
        }

        [Test]
        public void ViscosityFitRecoversTheConstants()
        {
            double[,] data = new double[21, 3];
            int row = 0;
            foreach (double t in Temperatures)
                foreach (double rate in ShearRates)
                {
                    data[row, 0] = t; data[row, 1] = rate; data[row, 2] = CrossArrhenius(t, rate);
                    row++;
                }
            DataFit.VisEqnT fit = new DataFit.VisEqnT();
            fit.ReadFromArary(21, data);
            fit.Run();
            // The fit holds the exponent as nR1, so it is compared here as n = 1 − 1/nR1.
            AssertConstants(fit.vZH1, fit.TB1, fit.SS1, 1 - 1 / fit.nR1);
        }

        [Test]
        public void CampusViscosityDataGiveEachProductsFittedConstants()
        {
            Directory.CreateDirectory(Dir + "CampusVisdataDir/Maker");
            foreach (string product in new[] { "Vis A", "Vis B" })
            {
                // Each file holds a title line and a line with class, material, maker and product.
                // Then each temperature gets two header lines and seven rate/viscosity rows. "R"
                // formatting keeps the doubles exact when they are parsed back.
                StringBuilder sb = new StringBuilder("Viscosity-shear rate\nC PA6 Maker " + product + "\n");
                foreach (double t in Temperatures)
                {
                    sb.Append(t + " degC\nShear rate Viscosity\n1/s Pa.s\n");
                    foreach (double rate in ShearRates)
                        sb.Append(rate.ToString("R") + " " + CrossArrhenius(t, rate).ToString("R") + "\n");
                }
                File.WriteAllText(Dir + "CampusVisdataDir/Maker/" + product + ".txt", sb + "All data is subject to the producer's disclaimer.\n");
            }
            Click(new MainForm(), "CampusVisToCampusVisFitted_Click");

            string[] lines = File.ReadAllLines(Dir + "CampusVisResultpath.txt");
            Assert.AreEqual(new[] { "Vis A", "Vis B" }, new[] { lines[0], lines[3] }.OrderBy());
            string[] constants = lines[1].Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            AssertConstants(double.Parse(constants[0]), double.Parse(constants[1]), double.Parse(constants[2]), double.Parse(constants[3]));
            Assert.AreEqual("0", constants[4]);
        }
    }

    /// <summary>Runs the fixture that DataFit carries in its own assembly.</summary>
    [TestFixture]
    public class DataFitOwnFixture : DataFit.CChecksumTester
    {
    }

    static class Order
    {
        public static string[] OrderBy(this string[] items)
        {
            List<string> list = new List<string>(items);
            // Ordinal comparison keeps the expected order the same in every culture.
            list.Sort(StringComparer.Ordinal);
            return list.ToArray();
        }
    }
}
