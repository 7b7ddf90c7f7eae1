/*
 * Calls MainApp.Main with command-line flags and checks the marker files it leaves in a fixed
 * folder outside Dir, so those files persist between tests. It also checks that a fresh copy of
 * the template passes the pre-check.
 */
using System.IO;
using NUnit.Framework;

namespace DBConverter.Tests
{
    [TestFixture]
    public class CommandLineTests : JobTest
    {
        private const string Flag = "/usr/share/Simpoe/FAILED_EXCEPTION_TYPE_INITIALIZER";

        /// <summary>
        /// The failed run must create the flag before the run without arguments can be seen
        /// clearing it.
        /// </summary>
        [Test]
        public void FailedConversionLeavesTheFailureFlagAndAStartWithoutArgumentsClearsIt()
        {
            MainApp.Main(new[] { "-totxt", Dir + "missing.xls" });
            Assert.IsTrue(File.Exists(Flag));
            MainApp.Main(new string[0]);
            Assert.IsFalse(File.Exists(Flag));
        }

        [Test]
        public void CheckVersionMarksTheNewExcelVersion()
        {
            // The file is deleted first, so the assertion cannot pass on a file left by an earlier
            // run.
            File.Delete("/usr/share/Simpoe/USE_NEW_EXCEL_VERSION");
            MainApp.Main(new[] { "-tocheckversion" });
            Assert.IsTrue(File.Exists("/usr/share/Simpoe/USE_NEW_EXCEL_VERSION"));
        }

        [Test]
        public void TemplateCopyPassesThePreCheck()
        {
            MainForm.StartExcelApp(false);
            // The pre-check takes no arguments, so the workbook is first put in MainForm's static
            // field. Workbooks.Add also makes it the active sheet that excelApp.Cells reads.
            MainForm.excelWorkbook = MainForm.excelApp.Workbooks.Add(Template);
            bool passed = MainApp.ConvertExcelToTxt_PreCheckItem();
            MainForm.QuitExcelApp();
            Assert.IsTrue(passed);
        }
    }
}
