/*
 * Checks the pvT fit on volumes made by a two-branch Tait equation with known constants: one set
 * with a transition term and one without. The data go in as two tables, with one row per isotherm
 * (group, temperature, point count) and one row per point (group, pressure, volume). The fitted
 * volumes must match within 0.5 % RMS and 3 % at worst. The fit must also place the transition
 * temperature within 5 degrees and report the same RMS deviation as the one computed here.
 */
using System;
using System.Collections.Generic;
using NUnit.Framework;

namespace DBConverter.Tests
{
    [TestFixture]
    public class PvtFitTests
    {
        public static readonly double[] SemiCrystalline = { 1.25e-3, 9.0e-7, 1.0e8, 4.5e-3, 1.15e-3, 4.0e-7, 2.0e8, 3.0e-3, 160, 2.5e-7, 1.0e-4, 0.1, 2.5e-8 };
        public static readonly double[] Amorphous = { 9.7e-4, 5.7e-7, 1.8e8, 4.0e-3, 9.7e-4, 2.4e-7, 2.6e8, 3.0e-3, 100, 3.0e-7, 0, 0, 0 };

        public static double Tait(double[] b, double t, double p)
        {
            double dt = t - b[8];
            // Above the transition b[8] + b[9]·p, the melt branch uses b[0] to b[3]. Below it, the
            // solid branch uses b[4] to b[7] plus b[10]·exp(b[11]·dt − b[12]·p), which the
            // amorphous set zeroes. For the semi-crystalline set at 200 MPa, the transition moves
            // to 160 + 2.5e-7 × 2e8 = 210.
            if (t > b[8] + b[9] * p)
                return (b[0] + b[1] * dt) * (1 - 0.0894 * Math.Log(1 + p / (b[2] * Math.Exp(-b[3] * dt))));
            return (b[4] + b[5] * dt) * (1 - 0.0894 * Math.Log(1 + p / (b[6] * Math.Exp(-b[7] * dt)))) + b[10] * Math.Exp(b[11] * dt - b[12] * p);
        }

        /// <summary>Rows {T, P, V} by isotherm, as the "pvT input data" table holds them.</summary>
        public static List<double[]> Rows(double[] b)
        {
            List<double[]> rows = new List<double[]>();
            // Isotherms from 40 to 300 in steps of 10 (27 of them) times pressures from 0 to 200
            // MPa in steps of 50 MPa (5 of them) give 135 rows, ordered by temperature.
            for (double t = 40; t <= 300; t += 10)
                for (double p = 0; p <= 200E6; p += 50E6)
                    rows.Add(new[] { t, p, Tait(b, t, p) });
            return rows;
        }

        [TestCase(0)]
        [TestCase(1)]
        public void FittedConstantsReproduceEveryPoint(int set)
        {
            double[] b = set == 0 ? SemiCrystalline : Amorphous;
            List<double[]> rows = Rows(b);
            double[,] data1 = new double[rows.Count, 3], data2 = new double[rows.Count, 3];
            int group = 0;
            for (int i = 0; i < rows.Count; i++)
            {
                // A new group starts whenever the temperature changes, so data1 holds one row per
                // isotherm and counts its points. Each data2 row points back to its isotherm by
                // group number.
                if (i == 0 || rows[i][0] != rows[i - 1][0])
                {
                    group++;
                    data1[group - 1, 0] = group;
                    data1[group - 1, 1] = rows[i][0];
                }
                data1[group - 1, 2]++;
                data2[i, 0] = group; data2[i, 1] = rows[i][1]; data2[i, 2] = rows[i][2];
            }
            DataFit.PVTEqn fit = new DataFit.PVTEqn();
            // group now equals the number of isotherms, 27, and is passed as data1's row count.
            fit.ReadFromArary(group, data1, data2);
            fit.Run();

            double sum = 0, worst = 0;
            foreach (double[] r in rows)
            {
                // The deviation is relative to the generated volume, so a limit of 0.005 means 0.5
                // %.
                double dev = Math.Abs(fit.Volume(r[0], r[1]) / r[2] - 1);
                sum += dev * dev;
                worst = Math.Max(worst, dev);
            }
            Assert.LessOrEqual(Math.Sqrt(sum / rows.Count), 0.005);
            Assert.LessOrEqual(worst, 0.03);
            // b5 is compared with the transition temperature b[8], within 5 degrees.
            Assert.AreEqual(b[8], fit.b5, 5);
            Assert.AreEqual(Math.Sqrt(sum / rows.Count), fit.RmsDev, 1E-9);
        }
    }
}
