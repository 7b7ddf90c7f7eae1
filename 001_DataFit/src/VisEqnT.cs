namespace DataFit {

	using System;

	/// <summary>
	/// Fits the 5-constant Cross-Arrhenius viscosity model to data:
	/// eta = eta0 / (1 + (eta0 * shear rate / tau*)^(1 - n)), eta0 = B * exp(Tb / T), T in K.
	/// After Run, vZH1 holds B, TB1 Tb, SS1 tau* and nR1 = 1 / (1 - n).
	/// </summary>
	public class VisEqnT {

		public int nData;

		/// <summary>
		/// Rows of temperature (degC), shear rate (1/s) and viscosity (Pa.s).
		/// </summary>
		public double[,] Data;

		public double vZH1;

		public double TB1;

		public double SS1;

		public double nR1;

		public double RmsDev;

		public int MaxIter;

		public double toler;

		public VisEqnT() {
			this.MaxIter = 500;
			this.toler = 1E-12;
		}

		public void ReadFromArary(int count, double[,] data) {
			this.nData = count;
			this.Data = new double[count, 3];
			for (int i = 0; i < count; i++) {
				for (int j = 0; j < 3; j++) {
					this.Data[i, j] = data[i, j];
				}
			}
		}

		/// <summary>
		/// Levenberg-Marquardt on the logarithm of viscosity, over p = {ln B, Tb, ln tau*, n}, from
		/// start values taken from the data themselves.
		/// </summary>
		public unsafe void Run() {
			double[] p = this.StartValues();
			double lambda = 1E-3;
			double cost = this.Cost(p);
			LinearEquations eq = new LinearEquations();
			eq.n = 4;
			for (int iter = 0; iter < this.MaxIter; iter++) {
				double[,] jtj = new double[4, 4];
				double[] jtr = new double[4];
				double[] grad = new double[4];
				for (int i = 0; i < this.nData; i++) {
					double r = this.Residual(p, i, grad);
					for (int a = 0; a < 4; a++) {
						jtr[a] += grad[a] * r;
						for (int b = 0; b < 4; b++) {
							jtj[a, b] += grad[a] * grad[b];
						}
					}
				}
				bool improved = false;
				while (!improved && lambda < 1E+12) {
					Module1.Clear(&eq);
					for (int a = 0; a < 4; a++) {
						for (int b = 0; b < 4; b++) {
							eq.A[a * LinearEquations.MaxSize + b] = jtj[a, b] * (a == b ? 1 + lambda : 1);
						}
						eq.B[a] = -jtr[a];
					}
					if (!eq.Solve()) {
						lambda *= 10;
						continue;
					}
					double[] trial = new double[4];
					for (int a = 0; a < 4; a++) {
						trial[a] = p[a] + eq.X[a];
					}
					trial[3] = Math.Min(Math.Max(trial[3], 0), 0.99);
					double trialCost = this.Cost(trial);
					if (trialCost <= cost) {
						double change = 0;
						for (int a = 0; a < 4; a++) {
							change = Math.Max(change, Math.Abs(trial[a] - p[a]) / Math.Max(Math.Abs(p[a]), 1E-3));
						}
						p = trial;
						cost = trialCost;
						lambda = Math.Max(lambda / 10, 1E-15);
						improved = true;
						if (change < this.toler) {
							iter = this.MaxIter;
						}
					} else {
						lambda *= 10;
					}
				}
				if (!improved) {
					break;
				}
			}
			this.vZH1 = Math.Exp(p[0]);
			this.TB1 = p[1];
			this.SS1 = Math.Exp(p[2]);
			this.nR1 = 1 / (1 - p[3]);
			this.RmsDev = Math.Sqrt(cost / Math.Max(this.nData, 1));
		}

		/// <summary>
		/// eta0 of each temperature from its lowest-shear point gives ln B and Tb by a straight
		/// line in 1/T; n from the slope at the highest shear rates; tau* from the mean stress.
		/// </summary>
		private double[] StartValues() {
			double sx = 0, sy = 0, sxx = 0, sxy = 0, sStress = 0;
			int nT = 0;
			double slopeN = 0;
			int nSlope = 0;
			for (int i = 0; i < this.nData; i++) {
				bool lowest = true, highest = true;
				int next = -1;
				for (int j = 0; j < this.nData; j++) {
					if (this.Data[j, 0] != this.Data[i, 0] || j == i) {
						continue;
					}
					if (this.Data[j, 1] < this.Data[i, 1]) {
						lowest = false;
					}
					if (this.Data[j, 1] > this.Data[i, 1]) {
						highest = false;
					} else if (next < 0 || this.Data[j, 1] > this.Data[next, 1]) {
						next = j;
					}
				}
				sStress += Math.Log(this.Data[i, 1] * this.Data[i, 2]);
				if (lowest) {
					double x = 1 / (this.Data[i, 0] + 273.15);
					double y = Math.Log(this.Data[i, 2]);
					sx += x;
					sy += y;
					sxx += x * x;
					sxy += x * y;
					nT++;
				}
				if (highest && next >= 0) {
					slopeN += Math.Log(this.Data[i, 2] / this.Data[next, 2]) / Math.Log(this.Data[i, 1] / this.Data[next, 1]);
					nSlope++;
				}
			}
			double tb = nT > 1 && nT * sxx - sx * sx != 0 ? (nT * sxy - sx * sy) / (nT * sxx - sx * sx) : 5000;
			double lnB = (sy - tb * sx) / Math.Max(nT, 1);
			double n = nSlope > 0 ? 1 + slopeN / nSlope : 0.5;
			return new double[] { lnB, tb, sStress / Math.Max(this.nData, 1), Math.Min(Math.Max(n, 0.05), 0.95) };
		}

		/// <summary>
		/// The residual ln(model) - ln(data) of row i; grad receives its derivatives.
		/// </summary>
		private double Residual(double[] p, int i, double[] grad) {
			double invT = 1 / (this.Data[i, 0] + 273.15);
			double lnEta0 = p[0] + p[1] * invT;
			double lnRatio = lnEta0 + Math.Log(this.Data[i, 1]) - p[2];
			double u = (1 - p[3]) * lnRatio;
			double share = u > 0 ? 1 / (1 + Math.Exp(-u)) : Math.Exp(u) / (1 + Math.Exp(u));
			double log1pw = u > 0 ? u + Math.Log(1 + Math.Exp(-u)) : Math.Log(1 + Math.Exp(u));
			if (grad != null) {
				grad[0] = 1 - share * (1 - p[3]);
				grad[1] = grad[0] * invT;
				grad[2] = share * (1 - p[3]);
				grad[3] = share * lnRatio;
			}
			return lnEta0 - log1pw - Math.Log(this.Data[i, 2]);
		}

		private double Cost(double[] p) {
			double sum = 0;
			for (int i = 0; i < this.nData; i++) {
				double r = this.Residual(p, i, null);
				sum += r * r;
			}
			return sum;
		}
	}
}
