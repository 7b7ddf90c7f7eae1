namespace DataFit {

	using System;
	using System.Runtime.InteropServices;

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
			Module1.bhx((void*)this.Volum);
			Module1.bhx((void*)this.Tempr);
		}
		
		public unsafe void ReadFromArary(int nGroup, double[,] data1, double[,] data2) {
			throw new NotImplementedException();
		}

		public unsafe void Run() {
			throw new NotImplementedException();
		}

		public unsafe void Solver_b6(LinearEquations* eq) {
			Module1.bae(eq);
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
			Module1.bae(eq);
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
			double result = (sumB5 - sumFirst - 0) / sumPresr;
			this.b9 = result;
		}

		protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing) {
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
