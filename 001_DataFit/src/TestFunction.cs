/*
 * Declares an empty class with no tests and a constructor that does nothing.
 */
namespace DataFit {

	using NUnit.Framework;

	public class TestFunction {
		
		public TestFunction() {
		}
	}
}
