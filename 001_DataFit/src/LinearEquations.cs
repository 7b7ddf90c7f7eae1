namespace DataFit {

	using System;

	/// <summary>
	/// A small dense linear system A x = B of at most MaxSize unknowns, kept unmanaged so that the
	/// solvers can take it by pointer. Solve leaves the solution in X.
	/// </summary>
	public unsafe struct LinearEquations {

		public const int MaxSize = 8;

		public int n;

		public fixed double A[MaxSize * MaxSize];

		public fixed double B[MaxSize];

		public fixed double X[MaxSize];

		/// <summary>
		/// Gaussian elimination with partial pivoting on a copy of the system. Returns false when
		/// the system is singular.
		/// </summary>
		public bool Solve() {
			int size = this.n;
			double* a = stackalloc double[MaxSize * MaxSize];
			double* b = stackalloc double[MaxSize];
			fixed (double* sa = this.A, sb = this.B, x = this.X) {
				for (int i = 0; i < size * MaxSize; i++) {
					a[i] = sa[i];
				}
				for (int i = 0; i < size; i++) {
					b[i] = sb[i];
				}
				for (int col = 0; col < size; col++) {
					int pivot = col;
					for (int row = col + 1; row < size; row++) {
						if (Math.Abs(a[row * MaxSize + col]) > Math.Abs(a[pivot * MaxSize + col])) {
							pivot = row;
						}
					}
					if (a[pivot * MaxSize + col] == 0) {
						return false;
					}
					for (int k = 0; k < size; k++) {
						double swap = a[col * MaxSize + k];
						a[col * MaxSize + k] = a[pivot * MaxSize + k];
						a[pivot * MaxSize + k] = swap;
					}
					double swapB = b[col];
					b[col] = b[pivot];
					b[pivot] = swapB;
					for (int row = col + 1; row < size; row++) {
						double factor = a[row * MaxSize + col] / a[col * MaxSize + col];
						for (int k = col; k < size; k++) {
							a[row * MaxSize + k] -= factor * a[col * MaxSize + k];
						}
						b[row] -= factor * b[col];
					}
				}
				for (int row = size - 1; row >= 0; row--) {
					double sum = b[row];
					for (int k = row + 1; k < size; k++) {
						sum -= a[row * MaxSize + k] * x[k];
					}
					x[row] = sum / a[row * MaxSize + row];
				}
			}
			return true;
		}
	}
}
