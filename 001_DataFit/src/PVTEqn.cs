namespace DataFit {

	using System;
	using System.Collections.Generic;

	/// <summary>
	/// Holds raw pointer arrays and fit coefficients. The solvers read B5, B8 and Presr through
	/// pointers with no bounds checks.
	/// </summary>
	public class PVTEqn : IDisposable {
		
		public unsafe int* nT;

		public unsafe double* Presr1;

		/// <summary>
		/// Solver_b6 and Solver_b9 read indices 0 to nP-1 here and in B5, so both must hold at
		/// least nP entries.
		/// </summary>
		public unsafe double* Presr;

		public unsafe double* B5;

		public unsafe double* B7;

		public unsafe double* B8;

		public unsafe double* B1l;

		public unsafe double* B1s;

		public unsafe double* B2l;

		public unsafe double* B2s;

		public unsafe double** Volum;

		public unsafe double** Tempr;

		public int iP;

		public int nP;

		public int Nstep;

		public double ftmp1;

		public double ftmp2;

		public double b1l;

		public double b1s;

		public double b2l;

		public double b2s;

		public double b3l;

		public double b3s;

		public double b4l;

		public double b4s;

		public double b5;

		public double b6;

		public double b7;

		public double b8;

		public double b9;

		public double b1l_;

		public double b1s_;

		public double b2l_;

		public double b2s_;

		public double b3l_;

		public double b3s_;

		public double b4l_;

		public double b4s_;

		public double b5_;

		public double b6_;

		public double b7_;

		public double b8_;

		public double b9_;

		public double b1l0;

		public double b1s0;

		public double b2l0;

		public double b2s0;

		public double b3l0;

		public double b3s0;

		public double b4l0;

		public double b4s0;

		public double b50;

		public double b60;

		public double b70;

		public double b80;

		public double b90;

		public double errC;

		public double errD;

		public double BT;

		public double Vt;

		public double V0;

		public double Vc;

		public double Tavg;

		public double Pavg;

		public double Vavg;

		public double TT;

		public double PP;

		public double CC;

		public double Tbar;

		public double Tt;

		public double errb1;

		public double errb2;

		public double errb1l;

		public double errb2l;

		public double errb3l;

		public double errb4l;

		public double Tg;

		public double DT;

		public double Tmax;

		public double Tmin;

		public double Pmax;

		public double Pmin;

		public double errV;

		public double RelaxV;

		public double errMin;

		public double RmsDev;

		public double toler;

		public PVTEqn() {
			this.toler = 1E-08;
		}

		/// <summary>
		/// Only Volum and Tempr are passed on. The other pointer fields are not released here.
		/// </summary>
		private unsafe void ReleaseArrays() {
			Module1.Free(this.Volum);
			Module1.Free(this.Tempr);
		}
		
		/// <summary>
		/// Turns the isotherm groups of data1/data2 into isobars: Presr holds the nP pressures in
		/// rising order, nT[iP] the points of each, Tempr[iP] and Volum[iP] their temperatures
		/// (rising) and volumes.
		/// </summary>
		public unsafe void ReadFromArary(int nGroup, double[,] data1, double[,] data2) {
			SortedDictionary<double, SortedDictionary<double, double>> isobars =
				new SortedDictionary<double, SortedDictionary<double, double>>();
			int row = 0;
			for (int g = 0; g < nGroup; g++) {
				for (int k = 0; k < (int)data1[g, 2]; k++, row++) {
					if (!isobars.ContainsKey(data2[row, 1])) {
						isobars[data2[row, 1]] = new SortedDictionary<double, double>();
					}
					isobars[data2[row, 1]][data1[g, 1]] = data2[row, 2];
				}
			}
			this.nP = isobars.Count;
			this.Presr = (double*)Module1.Allocate(this.nP * sizeof(double));
			this.B5 = (double*)Module1.Allocate(this.nP * sizeof(double));
			this.B8 = (double*)Module1.Allocate(this.nP * sizeof(double));
			this.nT = (int*)Module1.Allocate(this.nP * sizeof(int));
			// Each of Volum and Tempr is one block: nP row pointers followed by the rows, so that
			// ReleaseArrays frees it whole.
			this.Volum = (double**)Module1.Allocate(this.nP * sizeof(double*) + row * sizeof(double));
			this.Tempr = (double**)Module1.Allocate(this.nP * sizeof(double*) + row * sizeof(double));
			double* volumes = (double*)(this.Volum + this.nP);
			double* temperatures = (double*)(this.Tempr + this.nP);
			this.iP = 0;
			foreach (KeyValuePair<double, SortedDictionary<double, double>> isobar in isobars) {
				this.Presr[this.iP] = isobar.Key;
				this.nT[this.iP] = isobar.Value.Count;
				this.Volum[this.iP] = volumes;
				this.Tempr[this.iP] = temperatures;
				foreach (KeyValuePair<double, double> point in isobar.Value) {
					*temperatures++ = point.Key;
					*volumes++ = point.Value;
				}
				this.iP = this.iP + 1;
			}
		}

		/// <summary>
		/// Fits the 13-constant two-domain Tait equation: the transition of each isobar into B5,
		/// b5 from the lowest isobar, b6 and b9 from their solvers, the melt and solid constants by
		/// least squares. RmsDev is the root-mean-square relative deviation of the fitted volumes.
		/// </summary>
		public unsafe void Run() {
			LinearEquations eq = new LinearEquations();
			double[] lo = new double[this.nP];
			double[] hi = new double[this.nP];
			this.b5 = this.FindTransitions(lo, hi);
			// b6 is taken inside the transition intervals of every isobar, from the b5 nearest
			// the lowest isobar's estimate that leaves room for it.
			double best = double.MaxValue;
			double b6Low = 0, b6High = 0;
			for (int step = 0; step <= 200; step++) {
				double tryB5 = lo[0] + (hi[0] - lo[0]) * step / 200.0;
				double low = -1E+20, high = 1E+20;
				for (int i = 1; i < this.nP; i++) {
					double dp = this.Presr[i] - this.Presr[0];
					low = Math.Max(low, (lo[i] - tryB5) / dp);
					high = Math.Min(high, (hi[i] - tryB5) / dp);
				}
				double distance = Math.Abs(tryB5 - this.b5) - (high > low ? 1E+10 : 0);
				if (distance < best && step > 0 && step < 200) {
					best = distance;
					this.b5_ = tryB5;
					b6Low = low;
					b6High = high;
				}
			}
			// Without such room the midpoints of the intervals stay in B5.
			if (best < 0) {
				this.b6_ = this.nP > 1 ? (b6Low + b6High) / 2 : 0;
				for (this.iP = 0; this.iP < this.nP; this.iP++) {
					this.B5[this.iP] = this.b5_ + this.b6_ * (this.Presr[this.iP] - this.Presr[0]);
				}
			}
			this.Solver_b6(&eq);
			if (this.nP < 2 || double.IsNaN(this.b6)) {
				this.b6 = 0;
			}
			this.b5 = this.B5[0];
			double[] melt = this.FitDomain(true, &eq);
			double[] solid = this.FitDomain(false, &eq);
			this.b1l = melt[0]; this.b2l = melt[1]; this.b3l = Math.Exp(melt[2]); this.b4l = melt[3];
			this.b1s = solid[0]; this.b2s = solid[1]; this.b3s = Math.Exp(solid[2]); this.b4s = solid[3];
			this.b7 = solid[4]; this.b8 = solid[5];
			this.B8[0] = this.b8;
			this.Solver_b9(&eq);
			if (this.nP < 2 || double.IsNaN(this.b9)) {
				this.b9 = 0;
			}
			double sum = 0;
			int count = 0;
			for (int i = 0; i < this.nP; i++) {
				for (int k = 0; k < this.nT[i]; k++, count++) {
					double dev = this.Volume(this.Tempr[i][k], this.Presr[i]) / this.Volum[i][k] - 1;
					sum += dev * dev;
				}
			}
			this.RmsDev = Math.Sqrt(sum / Math.Max(count, 1));
		}

		/// <summary>
		/// The fitted volume at T (degC) and P (Pa).
		/// </summary>
		public double Volume(double t, double p) {
			double dt = t - this.b5;
			if (t > this.b5 + this.b6 * p) {
				return (this.b1l + this.b2l * dt) * (1 - 0.0894 * Math.Log(1 + p / (this.b3l * Math.Exp(-this.b4l * dt))));
			}
			return (this.b1s + this.b2s * dt) * (1 - 0.0894 * Math.Log(1 + p / (this.b3s * Math.Exp(-this.b4s * dt))))
				+ this.b7 * Math.Exp(this.b8 * dt - this.b9 * p);
		}

		/// <summary>
		/// Splits each isobar below the melt: from the three hottest points down, each next point
		/// is taken into the melt while the quadratic in T through the melt so far foretells it
		/// within 0.1 %. lo and hi are the last solid and first melt temperatures. Returns the
		/// lowest isobar's transition, where the quadratics of its two sides cross between them.
		/// </summary>
		private unsafe double FindTransitions(double[] lo, double[] hi) {
			double estimate = 0;
			for (int i = 0; i < this.nP; i++) {
				double* t = this.Tempr[i];
				double* v = this.Volum[i];
				int n = this.nT[i];
				int split = n - 3;
				double[] c = new double[3];
				while (split > 2) {
					Quadratic(t, v, split, n, c);
					double x = t[split - 1];
					if (Math.Abs((c[0] + c[1] * x + c[2] * x * x) / v[split - 1] - 1) > 1E-3) {
						break;
					}
					split--;
				}
				lo[i] = t[split - 1];
				hi[i] = t[split];
				this.B5[i] = (lo[i] + hi[i]) / 2;
				if (i == 0) {
					double[] s = new double[3], m = new double[3];
					Quadratic(t, v, 0, split, s);
					Quadratic(t, v, split, n, m);
					estimate = this.B5[0];
					for (int step = 0; step <= 100; step++) {
						double x = lo[0] + (hi[0] - lo[0]) * step / 100.0;
						double y = lo[0] + (hi[0] - lo[0]) * (step + 1) / 100.0;
						double gx = s[0] - m[0] + (s[1] - m[1]) * x + (s[2] - m[2]) * x * x;
						double gy = s[0] - m[0] + (s[1] - m[1]) * y + (s[2] - m[2]) * y * y;
						if (step < 100 && gx * gy <= 0) {
							estimate = x;
							break;
						}
					}
				}
			}
			return estimate;
		}

		/// <summary>
		/// Least-squares quadratic in T through points from..to-1; returns its squared error and
		/// leaves the coefficients in c when given.
		/// </summary>
		private static unsafe double Quadratic(double* t, double* v, int from, int to, double[] c) {
			LinearEquations eq = new LinearEquations();
			eq.n = 3;
			double t0 = t[from];
			for (int k = from; k < to; k++) {
				double x = t[k] - t0;
				double[] f = { 1, x, x * x };
				for (int a = 0; a < 3; a++) {
					for (int b = 0; b < 3; b++) {
						eq.A[a * LinearEquations.MaxSize + b] += f[a] * f[b];
					}
					eq.B[a] += f[a] * v[k];
				}
			}
			eq.Solve();
			double error = 0;
			for (int k = from; k < to; k++) {
				double x = t[k] - t0;
				double r = eq.X[0] + eq.X[1] * x + eq.X[2] * x * x - v[k];
				error += r * r;
			}
			if (c != null) {
				c[0] = eq.X[0] - eq.X[1] * t0 + eq.X[2] * t0 * t0;
				c[1] = eq.X[1] - 2 * eq.X[2] * t0;
				c[2] = eq.X[2];
			}
			return error;
		}

		/// <summary>
		/// Levenberg-Marquardt on the relative volume error of one domain. Melt: {b1l, b2l, ln b3l,
		/// b4l}; solid: {b1s, b2s, ln b3s, b4s, b7, b8}, with Vt = b7 exp(b8 (T - Tt)) since b9 is
		/// b8 b6.
		/// </summary>
		private unsafe double[] FitDomain(bool isMelt, LinearEquations* eq) {
			int size = isMelt ? 4 : 6;
			List<double[]> points = new List<double[]>();
			for (int i = 0; i < this.nP; i++) {
				for (int k = 0; k < this.nT[i]; k++) {
					double tt = this.b5 + this.b6 * this.Presr[i];
					if ((this.Tempr[i][k] > tt) == isMelt) {
						points.Add(new double[] { this.Tempr[i][k] - this.b5, this.Presr[i], this.Volum[i][k], this.Tempr[i][k] - tt });
					}
				}
			}
			double[] p = new double[size];
			// Start: V0 from the lowest pressure, B from the volume drop of the others.
			double sx = 0, sy = 0, sxx = 0, sxy = 0, pLow = this.Presr[0];
			int n0 = 0;
			foreach (double[] q in points) {
				if (q[1] == pLow && (isMelt || q[3] < -30)) {
					sx += q[0]; sy += q[2]; sxx += q[0] * q[0]; sxy += q[0] * q[2]; n0++;
				}
			}
			p[1] = n0 > 1 ? (n0 * sxy - sx * sy) / (n0 * sxx - sx * sx) : 0;
			p[0] = n0 > 0 ? (sy - p[1] * sx) / n0 : 1E-3;
			sx = sy = sxx = sxy = 0;
			n0 = 0;
			foreach (double[] q in points) {
				double drop = 1 - q[2] / (p[0] + p[1] * q[0]);
				if (q[1] > pLow && drop > 0 && (isMelt || q[3] < -30)) {
					double lnB = Math.Log(q[1] / (Math.Exp(drop / 0.0894) - 1));
					sx += q[0]; sy += lnB; sxx += q[0] * q[0]; sxy += q[0] * lnB; n0++;
				}
			}
			double slope = n0 > 1 ? (n0 * sxy - sx * sy) / (n0 * sxx - sx * sx) : 0;
			p[2] = n0 > 0 ? (sy - slope * sx) / n0 : Math.Log(2E+8);
			p[3] = -slope;
			if (!isMelt) {
				p[4] = 1E-5;
				p[5] = 0.05;
			}
			if (points.Count == 0) {
				return p;
			}
			double lambda = 1E-3;
			double cost = DomainCost(points, p, null, null);
			eq->n = size;
			for (int iter = 0; iter < 2000 && lambda < 1E+15; iter++) {
				double[,] jtj = new double[size, size];
				double[] jtr = new double[size];
				DomainCost(points, p, jtj, jtr);
				double maxDiag = 0;
				for (int a = 0; a < size; a++) {
					maxDiag = Math.Max(maxDiag, jtj[a, a]);
				}
				Module1.Clear(eq);
				for (int a = 0; a < size; a++) {
					for (int b = 0; b < size; b++) {
						eq->A[a * LinearEquations.MaxSize + b] = jtj[a, b];
					}
					eq->A[a * LinearEquations.MaxSize + a] = jtj[a, a] * (1 + lambda) + lambda * 1E-12 * maxDiag;
					eq->B[a] = -jtr[a];
				}
				double[] trial = (double[])p.Clone();
				if (eq->Solve()) {
					for (int a = 0; a < size; a++) {
						trial[a] += eq->X[a];
					}
				}
				double trialCost = DomainCost(points, trial, null, null);
				if (trialCost < cost) {
					bool small = cost - trialCost < 1E-14 * cost;
					p = trial;
					cost = trialCost;
					lambda = Math.Max(lambda / 10, 1E-12);
					if (small) {
						break;
					}
				} else {
					lambda *= 10;
				}
			}
			return p;
		}

		/// <summary>
		/// Sum of squared relative errors of a domain's points; with jtj and jtr given it also adds
		/// up the normal equations from numerical derivatives.
		/// </summary>
		private static double DomainCost(List<double[]> points, double[] p, double[,] jtj, double[] jtr) {
			int size = p.Length;
			double sum = 0;
			double[] grad = new double[size];
			foreach (double[] q in points) {
				double r = DomainVolume(q, p) / q[2] - 1;
				sum += r * r;
				if (jtj == null) {
					continue;
				}
				for (int a = 0; a < size; a++) {
					double h = Math.Max(Math.Abs(p[a]) * 1E-7, 1E-14);
					double[] shifted = (double[])p.Clone();
					shifted[a] += h;
					grad[a] = (DomainVolume(q, shifted) / q[2] - 1 - r) / h;
				}
				for (int a = 0; a < size; a++) {
					jtr[a] += grad[a] * r;
					for (int b = 0; b < size; b++) {
						jtj[a, b] += grad[a] * grad[b];
					}
				}
			}
			return sum;
		}

		/// <summary>
		/// Volume of point q = {T - b5, P, V, T - Tt} for domain constants p.
		/// </summary>
		private static double DomainVolume(double[] q, double[] p) {
			double v = (p[0] + p[1] * q[0]) * (1 - 0.0894 * Math.Log(1 + q[1] / Math.Exp(p[2] - p[3] * q[0])));
			return p.Length > 4 ? v + p[4] * Math.Exp(p[5] * q[3]) : v;
		}

		public unsafe void Solver_b6(LinearEquations* eq) {
			Module1.Clear(eq);
			double sumFirst = 0;
			double sumB5 = 0;
			double sumPresr = 0;
			// iP is a shared field, so each solver leaves it overwritten after it returns.
			this.iP = 0;
			while (this.iP < this.nP) {
				// B5[0] is added on every pass, so sumFirst ends as nP times B5[0].
				sumFirst = this.B5[0] + sumFirst;
				sumB5 = this.B5[this.iP] + sumB5;
				sumPresr = this.Presr[this.iP] + sumPresr;
				this.iP = this.iP + 1;
			}
			// b6 is the sum of B5[i] - B5[0] divided by the sum of pressures. For example, B5
			// {1,3,5} and Presr {1,2,3} give (9-3)/6 = 1. When nP is 0 this is 0/0, which gives
			// NaN.
			this.b6 = (sumB5 - sumFirst) / sumPresr;
			double minSlope = 1E+20;
			this.iP = 1;
			while (this.iP < this.nP) {
				double slope = (this.B5[this.iP] - this.B5[this.iP - 1]) / (this.Presr[this.iP] - this.Presr[this.iP - 1]);
				if (slope > 0 && slope < minSlope) {
					minSlope = slope;
				}
				this.iP = this.iP + 1;
			}
		}
		
		public unsafe void Solver_b9(LinearEquations* eq) {
			Module1.Clear(eq);
			double sumFirst = 0;
			double sumB5 = 0;
			double sumPresr = 0;
			this.iP = 0;
			while (this.iP < this.nP) {
				// Only B8[0] is used as the weight, so b9 is B8[0] times the b6 formula. With the
				// data above and B8[0] = 2, b9 is 2.
				double factor = this.B8[0];
				sumFirst = this.B5[0] * factor + sumFirst;
				sumB5 = this.B5[this.iP] * factor + sumB5;
				sumPresr = this.Presr[this.iP] + sumPresr;
				this.iP = this.iP + 1;
			}
			this.b9 = (sumB5 - sumFirst) / sumPresr;
		}

		protected virtual void Dispose(bool disposing) {
			// Native arrays are freed only on the explicit path. A call with false releases
			// nothing.
			if (disposing) {
				this.ReleaseArrays();
			}
		}

		public void Dispose() {
			this.Dispose(true);
			GC.SuppressFinalize(this);
		}
	}
}
