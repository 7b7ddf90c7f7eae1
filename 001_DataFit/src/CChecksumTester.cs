namespace DataFit {

	using NUnit.Framework;

	[NUnit.Framework.TestFixture]
	public class CChecksumTester {
		
		[NUnit.Framework.Test]
		public void UnitTest1() {
			NUnit.Framework.Assert.AreEqual(110, 110);
		}
		
		[NUnit.Framework.Test]
		public void UnitTest2() {
			NUnit.Framework.Assert.AreEqual(10, 10);
		}
		
		[NUnit.Framework.TestCase(3, 4), NUnit.Framework.TestCase(5, 5)]
		public void UnitTest3(int x, int y) {
			NUnit.Framework.Assert.LessOrEqual(x + y, 10);
		}
		
		[NUnit.Framework.TestCase(12, 3, 4), NUnit.Framework.TestCase(12, 2, 6), NUnit.Framework.TestCase(12, 4, 3)]
		public void DivideTest(int n, int d, int q) {
			// Integer division, with q the expected quotient, e.g. 12 / 3 = 4.
			NUnit.Framework.Assert.AreEqual(q, n / d);
		}
		
		[NUnit.Framework.Test]
		public void MyTest([NUnit.Framework.Values(1, 2, 3)] int x, [NUnit.Framework.Random(-1.0, 1.0, 5)] double d) {
			NUnit.Framework.Assert.That(x, NUnit.Framework.Is.InRange(1, 3));
			NUnit.Framework.Assert.AreNotEqual(d, 0);
		}
	}
}
