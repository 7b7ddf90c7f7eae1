/*
 * Gives each NUnit test a fresh temporary folder, points the application settings' folder and file
 * paths into it, resets MainForm's static state, and supplies helpers that run form handlers by
 * reflection, read cells back and write the text input files. MakeFolder runs before each test and
 * RemoveFolder after it, so everything a test builds under Dir is removed when the test ends.
 * ClickThroughDialogs presets a dialog, then lets a timer press OK or Open while the handler runs.
 * Value shares MainForm's static Excel application and workbook fields, so it starts and quits
 * Excel around its own read.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using NUnit.Framework;

namespace DBConverter.Tests
{
    /// <summary>
    /// Test helpers: a fresh folder per test, the settings pointed into it, MainForm's shared
    /// state cleared, and the input files the jobs read.
    /// </summary>
    public abstract class JobTest
    {
        /// <summary>
        /// Dir ends with a directory separator, so names are appended by plain concatenation.
        /// </summary>
        protected string Dir;
        /// <summary>
        /// Resolved against the test output folder, so the template must be deployed under template
        /// there.
        /// </summary>
        protected static readonly string Template = Path.Combine(TestContext.CurrentContext.TestDirectory, "template", "Default.xls");

        [SetUp]
        public void MakeFolder()
        {
            // The "N" format gives 32 hex digits without dashes; a new GUID keeps repeated runs
            // from sharing a folder.
            Dir = Path.Combine(Path.GetTempPath(), "dbc-" + Guid.NewGuid().ToString("N")) + Path.DirectorySeparatorChar;
            Directory.CreateDirectory(Dir);
            // These four settings are folders, each created and stored with a trailing separator.
            foreach (string name in new[] { "ExcelfileDir", "CampusdataDir", "ThomasdataDir", "CampusVisdataDir" })
            {
                Directory.CreateDirectory(Dir + name);
                Set(name, Dir + name + Path.DirectorySeparatorChar);
            }
            // These settings are only file paths; the files themselves are not created here.
            foreach (string name in new[] { "CampusHasDBSpath", "CampusHasVispath", "PolymerDBSpath", "ThomasHasDBSpath", "CampusVisResultpath" })
                Set(name, Dir + name + ".txt");
            Set("Defexcelfilepath", Template);
            // Clears every static field of MainForm, public or not: strings become empty and any
            // non-null IList is emptied, so one test's results cannot reach the next; fields of
            // other types keep their values.
            foreach (FieldInfo f in typeof(MainForm).GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
            {
                if (f.FieldType == typeof(string)) f.SetValue(null, "");
                else if (f.GetValue(null) is IList list) list.Clear();
            }
            // Created outside Dir, so teardown does not remove it.
            Directory.CreateDirectory("/usr/share/Simpoe");
        }

        [TearDown]
        public void RemoveFolder()
        {
            // The recursive delete removes everything the test wrote under Dir.
            Directory.Delete(Dir, true);
        }

        protected static void Set(string name, string value)
        {
            // No Save call follows, so the value lives only in the running settings object.
            DBConverter.Properties.Settings.Default[name] = value;
        }

        protected static void Click(MainForm form, string handler)
        {
            // Handlers are private instance methods taking (sender, EventArgs); sender is passed
            // as null.
            typeof(MainForm).GetMethod(handler, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(form, new object[] { null, EventArgs.Empty });
        }

        /// <summary>
        /// Runs a handler with a dialog of the form preset, pressing OK or Open on every dialog
        /// that opens meanwhile (the folder or file dialog, then any message box).
        /// </summary>
        protected static void ClickThroughDialogs(MainForm form, string handler, string dialog, string path)
        {
            // dialog names a private instance field; anything that is not a FolderBrowserDialog is
            // cast to OpenFileDialog.
            object chosen = typeof(MainForm).GetField(dialog, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(form);
            if (chosen is FolderBrowserDialog folder) folder.SelectedPath = path;
            else ((OpenFileDialog)chosen).FileName = path;
            // A Windows Forms timer ticks on the UI thread, so it still fires while a modal dialog
            // opened by the handler runs its own message loop.
            Timer timer = new Timer { Interval = 300 };
            timer.Tick += (sender, e) =>
            {
                // ToArray takes a snapshot because pressing OK closes forms and changes
                // Application.OpenForms; the form under test is skipped.
                foreach (Form open in Application.OpenForms.Cast<Form>().Where(open => open != form).ToArray())
                {
                    // The match is on exact button text; a form without such a button is left
                    // open.
                    Button ok = Buttons(open).FirstOrDefault(button => button.Text == "OK" || button.Text == "Open");
                    if (ok != null) ok.PerformClick();
                }
            };
            timer.Start();
            Click(form, handler);
            // Stopping after the handler returns keeps later dialogs in the test from being
            // pressed.
            timer.Stop();
        }

        static IEnumerable<Button> Buttons(Control parent)
        {
            foreach (Control child in parent.Controls)
            {
                if (child is Button button) yield return button;
                // Depth-first, so buttons inside panels and other containers are found too.
                foreach (Button inner in Buttons(child)) yield return inner;
            }
        }

        protected static string Cell(string workbook, int row, int col)
        {
            // Reads the saved workbook as tab-separated text with 1-based row and column; a column
            // past the end gives "", e.g. "a\tb" at column 3.
            string[] cells = File.ReadAllLines(workbook)[row - 1].Split('\t');
            return col <= cells.Length ? cells[col - 1] : "";
        }

        /// <summary>The value cell of a label, as GetValuePos finds it in a saved workbook.</summary>
        protected static string Value(string workbook, string heading, string label, int offset)
        {
            MainForm.StartExcelApp(false);
            // Workbooks.Add opens a new workbook based on the file, so the saved file is not
            // changed.
            MainForm.excelWorkbook = MainForm.excelApp.Workbooks.Add(workbook);
            string text = MainForm.GetValuePos(heading, label, offset).Text;
            MainForm.QuitExcelApp();
            return text;
        }

        /// <summary>
        /// A C export file: header, product text, single-point data where every line holds its
        /// value at every column (value of index k is first + k), an optional Film or TPE block,
        /// the closing lines and the disclaimer.
        /// </summary>
        protected static void WriteCampusFile(string path, string product, string company, int first, string block = null, string tail = "Other data")
        {
            StringBuilder sb = new StringBuilder();
            sb.Append(product + " PA6 " + company + " / 2020-01-01\nProduct text\nA polyamide.\nSingle-point data\nProperty Value Unit\n");
            int index = 0;
            // index runs across all groups, so with first = 10 the lines are 10 through 14, then
            // 15 after the next group's heading, each repeated eight times.
            Action<int> values = n => { for (int i = 0; i < n; i++, index++) sb.Append(string.Join(" ", Enumerable.Repeat((first + index).ToString(), 8)) + "\n"); };
            // counts and titled are parallel: group g is preceded by a "Section" line when
            // titled[g] is set; the groups hold 69 values, so any block starts at first + 69.
            int[] counts = { 5, 3, 8, 7, 9, 9, 8, 3, 3, 5, 9 };
            bool[] titled = { false, true, false, false, true, false, true, true, true, true, true };
            for (int g = 0; g < counts.Length; g++)
            {
                if (titled[g]) sb.Append("Section\n");
                values(counts[g]);
            }
            // Film adds 27 values in three runs; TPE adds 12; any other block value adds none.
            if (block == "Film")
            {
                sb.Append("Mechanical properties (Film) dry cond.\n");
                values(15); sb.Append("Section\n"); values(9); sb.Append("Section\n"); values(3);
            }
            else if (block == "TPE")
            {
                sb.Append("Mechanical properties (TPE)\n");
                values(12);
            }
            sb.Append(tail + "\nAll data is subject to the producer's disclaimer.\nEnd\n");
            File.WriteAllText(path, sb.ToString());
        }

        /// <summary>A DBS file with Windows line ends: comment, one group of the given products.</summary>
        protected static string DbsText(params string[] products)
        {
            // The group line carries the product count, followed by a numbered line and the same
            // fixed records for each product.
            StringBuilder sb = new StringBuilder(" * polymer data base\r\n1     " + products.Length + "      PA6           | 250    80    100\r\n");
            for (int i = 0; i < products.Length; i++)
            {
                sb.Append("   " + (i + 1) + "     " + products[i] + "       | 250    80    100\r\n");
                foreach (string line in new[] { "A    1   98", "B    1   20000", "C    1   20", "D    1   300", "E    1   1.1", "F   -1", "    -1",
                    "G    2   8E-05  8E-05", "H    1   3000000000", "I    2   0.4  0.4", "J   -1", "K   -1", "L    1   12", "M   -1", "N   -1", "O   -1", "P   -1" })
                    sb.Append("     " + line + "\r\n");
            }
            return sb.Append("#EOF\r\n").ToString();
        }
    }
}
