/*
 * NUnit fixture whose tests check constant equalities, small sums against 10, exact integer
 * divisions of 12, and generated values against a range.
 */
namespace DataFit {

	using NUnit.Framework;

	[TestFixture]
	public class CChecksumTester {
		
		[Test]
		public void UnitTest1() {
			Assert.AreEqual(110, 110);
		}
		
		[Test]
		public void UnitTest2() {
			Assert.AreEqual(10, 10);
		}
		
		[TestCase(3, 4), TestCase(5, 5)]
		public void UnitTest3(int x, int y) {
			Assert.LessOrEqual(x + y, 10);
		}
		
		[TestCase(12, 3, 4), TestCase(12, 2, 6), TestCase(12, 4, 3)]
		public void DivideTest(int n, int d, int q) {
			Assert.AreEqual(q, n / d);
		}
		
		[Test]
		public void MyTest([Values(1, 2, 3)] int x, [Random(-1.0, 1.0, 5)] double d) {
			Assert.That(x, Is.InRange(1, 3));
			Assert.AreNotEqual(d, 0);
		}
	}
}
