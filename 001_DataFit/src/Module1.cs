namespace DataFit {

	using System;
	using System.Runtime.InteropServices;

	/// <summary>
	/// Helpers of the fits: clearing a linear system and the unmanaged memory of PVTEqn's pointer
	/// fields.
	/// </summary>
	public static class Module1 {

		/// <summary>
		/// Sets every coefficient, right-hand side and solution of the system to 0. Its size stays.
		/// </summary>
		public static unsafe void Clear(LinearEquations* eq) {
			for (int i = 0; i < LinearEquations.MaxSize * LinearEquations.MaxSize; i++) {
				eq->A[i] = 0;
			}
			for (int i = 0; i < LinearEquations.MaxSize; i++) {
				eq->B[i] = 0;
				eq->X[i] = 0;
			}
		}

		/// <summary>
		/// Allocates unmanaged memory of the given size in bytes, released by Free.
		/// </summary>
		public static unsafe void* Allocate(int bytes) {
			return (void*)Marshal.AllocHGlobal(bytes);
		}

		/// <summary>
		/// Frees memory that Allocate gave; null is passed over.
		/// </summary>
		public static unsafe void Free(void* memory) {
			if (memory != null) {
				Marshal.FreeHGlobal((IntPtr)memory);
			}
		}
	}
}
