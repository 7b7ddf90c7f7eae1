/*
 * Converts material-property text files between several layouts from one WinForms form, where each
 * button runs its own pipeline over shared static state. ReadCampusFile parses C files into fixed
 * paraArray slots. Those values then either go into per-product Excel workbooks through one COM
 * Excel instance, with GetValuePos locating labeled cells, or are listed beside matching records
 * of the DBS text, which is then patched into a ".Campus.DBS" copy. Other handlers read M exports
 * or Thomas files into SimpoeList and write DBS files with WriteSimpoeListToFile; others fit
 * viscosity curves, list similar product names or take records from a second DBS file. Because
 * paraArray, companyname, DBSstring and the lists are static, ReadCampusFile must run before the
 * call that consumes its fields, and pipelines clear or reload the lists they fill before filling
 * them.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;
using System.IO;
using System.Runtime.InteropServices;
using Microsoft.Office.Interop.Excel;
using Helper;
using Scanning;
using WordsMatching;
using System.Collections.Generic;
using DataFit;

namespace DBConverter
{
    /// <summary>
    /// The form hosts every conversion. Its handlers and the static helpers share the static fields
    /// below, so a handler sees whatever an earlier click left in any field it does not reset
    /// itself.
    /// </summary>
    public class MainForm : System.Windows.Forms.Form
    {
        #region properties
        /// <summary>
        /// The one COM Excel instance used by every Excel helper. StartExcelApp creates it only
        /// while it is null, and QuitExcelApp releases it and sets it back to null, so GetValuePos
        /// returns null outside that window.
        /// </summary>
        public static ApplicationClass excelApp = null;
        /// <summary>
        /// The workbook currently open in WriteToExcels. It is closed, released and reset to null
        /// after each C file, so only one workbook is open at a time.
        /// </summary>
        public static Workbook excelWorkbook = null;
        
        //CampusData
        private static string companyname;
        /// <summary>
        /// Together with companyname, these hold the header parts of the C file most recently read
        /// by ReadCampusFile. The click handlers set companyname from the folder name before
        /// reading the files in it, because ReadCampusFile uses that name to split the header line.
        /// </summary>
        private static string productname;
        private static string materialname;
        private static string date;
        private static string producttext;
        /// <summary>
        /// Holds "", "Film" or "TPE". ReadCampusFileToArray sets it to decide how many trailing
        /// slots it reads, and WriteParameterArrayToExcel uses it to pick which block of cells it
        /// fills.
        /// </summary>
        private static string specialPropName = "";
        /// <summary>
        /// Full text of the last C file, with carriage returns and disclaimer blocks removed.
        /// AddToList_CampusHasVis searches it for the viscosity section marker.
        /// </summary>
        private static string filestrings;
        /// <summary>
        /// Extracted values in fixed slot order, up to slot 95. The array is never cleared between
        /// files, so any slot a file does not reach keeps the value from an earlier file.
        /// </summary>
        private static string[] paraArray = new string[1000];

        /// <summary>
        /// Text of the DBS file at PolymerDBSpath, emptied by each C-to-DBS click and loaded by
        /// its first AddToList_* call. OverwritePolymerDBS_Campus edits it in place.
        /// </summary>
        private static string DBSstring = "";
        /// <summary>
        /// Leading comment lines of the DBS file, each ending in "\n". WriteSimpoeListToFile writes
        /// them before the first record.
        /// </summary>
        private static string PolymerDBSComment = "";

        /// <summary>
        /// One CampusStruct per selected C file, built by the AddToList_* methods and sorted by
        /// CampusStructComparer before printing.
        /// </summary>
        private static ArrayList Campuslist = new ArrayList();
        /// <summary>
        /// Records in the DBS layout, one entry per product. ReadSimpoeFile,
        /// TransferCampusToSimpoelist or the M readers fill it, and WriteSimpoeListToFile writes it
        /// back out in list order.
        /// </summary>
        public static List<SimpoeStruct> SimpoeList = new List<SimpoeStruct>();
        /// <summary>
        /// Records read by ReadTempSimpoeFile from the second DBS file chosen in
        /// ReplaceSimpoeData_Click.
        /// </summary>
        public static List<SimpoeStruct> TempSimpoeList = new List<SimpoeStruct>(); //for replace data
        /// <summary>
        /// One VisStruct per viscosity file. LoadCampusVisList fills it and VisDataFitting reads
        /// it.
        /// </summary>
        public static List<VisStruct> CampusVisList = new List<VisStruct>();

        /// <summary>
        /// Start index in SimpoeList of each material group. The M and similar-product handlers
        /// append a final entry equal to the list count, and FoundGroup depends on that closing
        /// entry.
        /// </summary>
        public static List<int> GroupIndexList = new List<int>();
        /// <summary>
        /// Group start indexes of TempSimpoeList. ReadTempSimpoeFile appends to it and never clears
        /// it.
        /// </summary>
        public static List<int> TempGroupIndexList = new List<int>();

        /// <summary>
        /// The CampusStruct records as they were printed. When a DBS record matched, each line
        /// holds the C text padded to 65 characters followed by the DBS text, and
        /// TransferCampusToSimpoelist cuts at character 65 to get the DBS part back.
        /// </summary>
        private static ArrayList OutputList = new ArrayList();
        /// <summary>
        /// One ThomasStruct per Thomas file, rebuilt by LoadThomasList and then rescaled in place
        /// by CorrectThomasListUNIT.
        /// </summary>
        private static List<ThomasStruct> ThomasList = new List<ThomasStruct>();

        private static List<string[]> CampusVisResult =  new List<string[]>();
        private System.Windows.Forms.Button button1;
        private System.Windows.Forms.Button button2;
        private System.Windows.Forms.Button button3;
        private TransparentLabel Transparentlabel1;
        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip1;
        private System.Windows.Forms.ToolStripMenuItem popupMenu1ToolStripMenuItem;
        private System.Windows.Forms.ToolStrip toolStrip1;
        private System.Windows.Forms.ToolStripLabel toolStripLabel1;
        private System.Windows.Forms.ToolStripButton toolStripButton1;
        private System.Windows.Forms.ToolStripSplitButton toolStripSplitButton1;
        private System.Windows.Forms.ToolStripDropDownButton toolStripDropDownButton1;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripComboBox toolStripComboBox1;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripTextBox toolStripTextBox1;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
        private System.Windows.Forms.ToolStripProgressBar toolStripProgressBar1;
        private System.Windows.Forms.StatusStrip statusStrip1;
        private System.Windows.Forms.ToolStripStatusLabel doingLabel;
        private System.Windows.Forms.ToolStripProgressBar doingProgressBar;
        private System.Windows.Forms.ImageList imageList1;
        private System.Windows.Forms.MenuStrip menuStrip1;
        private System.Windows.Forms.ToolStripMenuItem fileToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem nothingToolStripMenuItem;
        private System.Windows.Forms.ToolTip toolTip1;
        private System.Windows.Forms.ToolStripStatusLabel toolStripStatusLabel2;
        private System.Windows.Forms.ToolStripMenuItem helpToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem aboutToolStripMenuItem;
        private System.Windows.Forms.ToolStripStatusLabel percentLabel;
        private System.Windows.Forms.ToolStripStatusLabel toolStripStatusLabel1;
        private System.Windows.Forms.Button button4;
        private System.Windows.Forms.Button button5;
        private System.Windows.Forms.Button button8;
        private FolderBrowserDialog folderBrowserDialog1;
        private System.Windows.Forms.Button button6;
        private ToolStripStatusLabel informationlabel;
        private System.Windows.Forms.Button button7;
        private OpenFileDialog openFileDialog1;
        private System.Windows.Forms.Button button9;
        #endregion

        #region constructor
		private System.ComponentModel.IContainer components;

        public MainForm()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
            // Transparentlabel1 overlaps pictureBox1: the label spans x 666..763 and y 141..165,
            // and the picture spans x 656..753 and y 64..163. Raising the label keeps it drawn
            // above the picture.
            this.Transparentlabel1.BringToFront();
		}

        #endregion

        /// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
            this.button1 = new System.Windows.Forms.Button();
            this.button2 = new System.Windows.Forms.Button();
            this.button3 = new System.Windows.Forms.Button();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.popupMenu1ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.toolStripLabel1 = new System.Windows.Forms.ToolStripLabel();
            this.toolStripButton1 = new System.Windows.Forms.ToolStripButton();
            this.toolStripSplitButton1 = new System.Windows.Forms.ToolStripSplitButton();
            this.toolStripDropDownButton1 = new System.Windows.Forms.ToolStripDropDownButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripComboBox1 = new System.Windows.Forms.ToolStripComboBox();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripTextBox1 = new System.Windows.Forms.ToolStripTextBox();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripProgressBar1 = new System.Windows.Forms.ToolStripProgressBar();
            this.statusStrip1 = new System.Windows.Forms.StatusStrip();
            this.toolStripStatusLabel2 = new System.Windows.Forms.ToolStripStatusLabel();
            this.doingLabel = new System.Windows.Forms.ToolStripStatusLabel();
            this.percentLabel = new System.Windows.Forms.ToolStripStatusLabel();
            this.toolStripStatusLabel1 = new System.Windows.Forms.ToolStripStatusLabel();
            this.doingProgressBar = new System.Windows.Forms.ToolStripProgressBar();
            this.informationlabel = new System.Windows.Forms.ToolStripStatusLabel();
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            this.menuStrip1 = new System.Windows.Forms.MenuStrip();
            this.fileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.nothingToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.helpToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.aboutToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.button4 = new System.Windows.Forms.Button();
            this.button5 = new System.Windows.Forms.Button();
            this.button8 = new System.Windows.Forms.Button();
            this.folderBrowserDialog1 = new System.Windows.Forms.FolderBrowserDialog();
            this.button6 = new System.Windows.Forms.Button();
            this.button7 = new System.Windows.Forms.Button();
            this.openFileDialog1 = new System.Windows.Forms.OpenFileDialog();
            this.Transparentlabel1 = new DBConverter.TransparentLabel();
            this.button9 = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.contextMenuStrip1.SuspendLayout();
            this.toolStrip1.SuspendLayout();
            this.statusStrip1.SuspendLayout();
            this.menuStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // button1
            // 
            this.button1.Location = new System.Drawing.Point(12, 93);
            this.button1.Name = "button1";
            this.button1.Size = new System.Drawing.Size(282, 40);
            this.button1.TabIndex = 0;
            this.button1.Text = "C database -> excel files";
            this.button1.Click += new System.EventHandler(this.CampusToExcel_Click);
            // 
            // button2
            // 
            this.button2.Location = new System.Drawing.Point(12, 147);
            this.button2.Name = "button2";
            this.button2.Size = new System.Drawing.Size(282, 40);
            this.button2.TabIndex = 1;
            this.button2.Text = "C database->CHasDBS.txt(write simpoe)";
            this.button2.Click += new System.EventHandler(this.CampusToCampusHasDBS_Click);
            // 
            // button3
            // 
            this.button3.Location = new System.Drawing.Point(12, 202);
            this.button3.Name = "button3";
            this.button3.Size = new System.Drawing.Size(282, 40);
            this.button3.TabIndex = 2;
            this.button3.Text = "C databse>CHasVis.txt(write simpoe)";
            this.button3.Click += new System.EventHandler(this.CampusToCampusHasVis_Click);
            // 
            // pictureBox1
            // 
            this.pictureBox1.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox1.Image")));
            this.pictureBox1.Location = new System.Drawing.Point(656, 64);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(97, 99);
            this.pictureBox1.TabIndex = 0;
            this.pictureBox1.TabStop = false;
            // 
            // contextMenuStrip1
            // 
            this.contextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.popupMenu1ToolStripMenuItem});
            this.contextMenuStrip1.Name = "contextMenuStrip1";
            this.contextMenuStrip1.Size = new System.Drawing.Size(139, 26);
            // 
            // popupMenu1ToolStripMenuItem
            // 
            this.popupMenu1ToolStripMenuItem.Name = "popupMenu1ToolStripMenuItem";
            this.popupMenu1ToolStripMenuItem.Size = new System.Drawing.Size(138, 22);
            this.popupMenu1ToolStripMenuItem.Text = "Popup menu 1";
            // 
            // toolStrip1
            // 
            this.toolStrip1.ImageScalingSize = new System.Drawing.Size(32, 32);
            this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripLabel1,
            this.toolStripButton1,
            this.toolStripSplitButton1,
            this.toolStripDropDownButton1,
            this.toolStripSeparator1,
            this.toolStripComboBox1,
            this.toolStripSeparator2,
            this.toolStripTextBox1,
            this.toolStripSeparator3,
            this.toolStripProgressBar1});
            this.toolStrip1.Location = new System.Drawing.Point(0, 24);
            this.toolStrip1.Name = "toolStrip1";
            this.toolStrip1.Size = new System.Drawing.Size(787, 39);
            this.toolStrip1.TabIndex = 9;
            this.toolStrip1.Text = "toolStrip1";
            // 
            // toolStripLabel1
            // 
            this.toolStripLabel1.Name = "toolStripLabel1";
            this.toolStripLabel1.Size = new System.Drawing.Size(45, 36);
            this.toolStripLabel1.Text = "Tool bar";
            // 
            // toolStripButton1
            // 
            this.toolStripButton1.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButton1.Image = ((System.Drawing.Image)(resources.GetObject("toolStripButton1.Image")));
            this.toolStripButton1.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButton1.Name = "toolStripButton1";
            this.toolStripButton1.Size = new System.Drawing.Size(36, 36);
            this.toolStripButton1.Text = "toolStripButton1";
            this.toolStripButton1.Click += new System.EventHandler(this.toolStripButton1_Click);
            // 
            // toolStripSplitButton1
            // 
            this.toolStripSplitButton1.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripSplitButton1.Image = ((System.Drawing.Image)(resources.GetObject("toolStripSplitButton1.Image")));
            this.toolStripSplitButton1.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripSplitButton1.Name = "toolStripSplitButton1";
            this.toolStripSplitButton1.Size = new System.Drawing.Size(48, 36);
            this.toolStripSplitButton1.Text = "toolStripSplitButton1";
            // 
            // toolStripDropDownButton1
            // 
            this.toolStripDropDownButton1.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
            this.toolStripDropDownButton1.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripDropDownButton1.Image = ((System.Drawing.Image)(resources.GetObject("toolStripDropDownButton1.Image")));
            this.toolStripDropDownButton1.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripDropDownButton1.Name = "toolStripDropDownButton1";
            this.toolStripDropDownButton1.Size = new System.Drawing.Size(45, 36);
            this.toolStripDropDownButton1.Text = "toolStripDropDownButton1";
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(6, 39);
            // 
            // toolStripComboBox1
            // 
            this.toolStripComboBox1.Name = "toolStripComboBox1";
            this.toolStripComboBox1.Size = new System.Drawing.Size(121, 39);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(6, 39);
            // 
            // toolStripTextBox1
            // 
            this.toolStripTextBox1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.toolStripTextBox1.Name = "toolStripTextBox1";
            this.toolStripTextBox1.Size = new System.Drawing.Size(100, 39);
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            this.toolStripSeparator3.Size = new System.Drawing.Size(6, 39);
            // 
            // toolStripProgressBar1
            // 
            this.toolStripProgressBar1.Name = "toolStripProgressBar1";
            this.toolStripProgressBar1.Size = new System.Drawing.Size(100, 36);
            // 
            // statusStrip1
            // 
            this.statusStrip1.AutoSize = false;
            this.statusStrip1.Dock = System.Windows.Forms.DockStyle.None;
            this.statusStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripStatusLabel2,
            this.doingLabel,
            this.percentLabel,
            this.toolStripStatusLabel1,
            this.doingProgressBar,
            this.informationlabel});
            this.statusStrip1.Location = new System.Drawing.Point(3, 451);
            this.statusStrip1.Name = "statusStrip1";
            this.statusStrip1.Size = new System.Drawing.Size(784, 30);
            this.statusStrip1.TabIndex = 10;
            this.statusStrip1.Text = "statusStrip1";
            // 
            // toolStripStatusLabel2
            // 
            this.toolStripStatusLabel2.Name = "toolStripStatusLabel2";
            this.toolStripStatusLabel2.Size = new System.Drawing.Size(0, 25);
            // 
            // doingLabel
            // 
            this.doingLabel.AutoSize = false;
            this.doingLabel.Name = "doingLabel";
            this.doingLabel.Size = new System.Drawing.Size(256, 25);
            this.doingLabel.Spring = true;
            this.doingLabel.Text = "Status bar";
            this.doingLabel.Click += new System.EventHandler(this.doingLabel_Click);
            // 
            // percentLabel
            // 
            this.percentLabel.Name = "percentLabel";
            this.percentLabel.Size = new System.Drawing.Size(11, 25);
            this.percentLabel.Text = "0";
            // 
            // toolStripStatusLabel1
            // 
            this.toolStripStatusLabel1.Name = "toolStripStatusLabel1";
            this.toolStripStatusLabel1.Size = new System.Drawing.Size(14, 25);
            this.toolStripStatusLabel1.Text = "%";
            // 
            // doingProgressBar
            // 
            this.doingProgressBar.Name = "doingProgressBar";
            this.doingProgressBar.Size = new System.Drawing.Size(230, 24);
            this.doingProgressBar.Step = 1;
            // 
            // informationlabel
            // 
            this.informationlabel.Font = new System.Drawing.Font("新細明體", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(136)));
            this.informationlabel.Name = "informationlabel";
            this.informationlabel.Size = new System.Drawing.Size(256, 25);
            this.informationlabel.Spring = true;
            this.informationlabel.Text = "infomation";
            // 
            // imageList1
            // 
            this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
            this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList1.Images.SetKeyName(0, "Skype Extreme.png");
            this.imageList1.Images.SetKeyName(1, "Skype-ahoy.png");
            this.imageList1.Images.SetKeyName(2, "Beach Skype.png");
            this.imageList1.Images.SetKeyName(3, "Christmas Skype.png");
            this.imageList1.Images.SetKeyName(4, "Hula Skype.png");
            this.imageList1.Images.SetKeyName(5, "Rice Skype.png");
            this.imageList1.Images.SetKeyName(6, "Skype Beauty.png");
            // 
            // menuStrip1
            // 
            this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.fileToolStripMenuItem,
            this.helpToolStripMenuItem});
            this.menuStrip1.Location = new System.Drawing.Point(0, 0);
            this.menuStrip1.Name = "menuStrip1";
            this.menuStrip1.Size = new System.Drawing.Size(787, 24);
            this.menuStrip1.TabIndex = 11;
            this.menuStrip1.Text = "menuStrip1";
            // 
            // fileToolStripMenuItem
            // 
            this.fileToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.nothingToolStripMenuItem});
            this.fileToolStripMenuItem.Name = "fileToolStripMenuItem";
            this.fileToolStripMenuItem.Size = new System.Drawing.Size(48, 20);
            this.fileToolStripMenuItem.Text = "File(&F)";
            // 
            // nothingToolStripMenuItem
            // 
            this.nothingToolStripMenuItem.Name = "nothingToolStripMenuItem";
            this.nothingToolStripMenuItem.Size = new System.Drawing.Size(108, 22);
            this.nothingToolStripMenuItem.Text = "Nothing";
            // 
            // helpToolStripMenuItem
            // 
            this.helpToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.aboutToolStripMenuItem});
            this.helpToolStripMenuItem.Name = "helpToolStripMenuItem";
            this.helpToolStripMenuItem.Size = new System.Drawing.Size(39, 20);
            this.helpToolStripMenuItem.Text = "Help";
            // 
            // aboutToolStripMenuItem
            // 
            this.aboutToolStripMenuItem.Name = "aboutToolStripMenuItem";
            this.aboutToolStripMenuItem.Size = new System.Drawing.Size(99, 22);
            this.aboutToolStripMenuItem.Text = "About";
            // 
            // toolTip1
            // 
            this.toolTip1.ShowAlways = true;
            // 
            // button4
            // 
            this.button4.Location = new System.Drawing.Point(12, 257);
            this.button4.Name = "button4";
            this.button4.Size = new System.Drawing.Size(282, 40);
            this.button4.TabIndex = 3;
            this.button4.Text = "&Thomas database -> ThomasHasDBS.txt";
            this.button4.UseVisualStyleBackColor = false;
            this.button4.Click += new System.EventHandler(this.ThomasToThomasHasDBS_Click);
            // 
            // button5
            // 
            this.button5.Location = new System.Drawing.Point(12, 315);
            this.button5.Name = "button5";
            this.button5.Size = new System.Drawing.Size(282, 38);
            this.button5.TabIndex = 12;
            this.button5.Text = "C Viscosity data->CVisFitted.txt";
            this.button5.UseVisualStyleBackColor = false;
            this.button5.Click += new System.EventHandler(this.CampusVisToCampusVisFitted_Click);
            // 
            // button8
            // 
            this.button8.Location = new System.Drawing.Point(321, 94);
            this.button8.Name = "button8";
            this.button8.Size = new System.Drawing.Size(276, 40);
            this.button8.TabIndex = 13;
            this.button8.Text = "M ThermalPlastic -> Simpoe format data";
            this.button8.UseVisualStyleBackColor = true;
            this.button8.Click += new System.EventHandler(this.MoldFlowDataToSimpoeData_Click);
            // 
            // button6
            // 
            this.button6.Location = new System.Drawing.Point(319, 258);
            this.button6.Name = "button6";
            this.button6.Size = new System.Drawing.Size(277, 39);
            this.button6.TabIndex = 14;
            this.button6.Text = "Find Similar Product";
            this.button6.UseVisualStyleBackColor = true;
            this.button6.Click += new System.EventHandler(this.FindSimilarProduct_Click);
            // 
            // button7
            // 
            this.button7.Location = new System.Drawing.Point(321, 202);
            this.button7.Name = "button7";
            this.button7.Size = new System.Drawing.Size(275, 39);
            this.button7.TabIndex = 15;
            this.button7.Text = "M.DBS replace Simpoe.DBS";
            this.button7.UseVisualStyleBackColor = true;
            this.button7.Click += new System.EventHandler(this.ReplaceSimpoeData_Click);
            // 
            // openFileDialog1
            // 
            this.openFileDialog1.FileName = "openFileDialog1";
            // 
            // Transparentlabel1
            // 
            this.Transparentlabel1.Anchor = System.Windows.Forms.AnchorStyles.Top;
            this.Transparentlabel1.Font = new System.Drawing.Font("新細明體", 12F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(136)));
            this.Transparentlabel1.ForeColor = System.Drawing.SystemColors.ControlText;
            this.Transparentlabel1.Location = new System.Drawing.Point(666, 141);
            this.Transparentlabel1.Name = "Transparentlabel1";
            this.Transparentlabel1.Size = new System.Drawing.Size(97, 24);
            this.Transparentlabel1.TabIndex = 7;
            this.Transparentlabel1.Text = "Transparent";
            // 
            // button9
            // 
            this.button9.Location = new System.Drawing.Point(321, 147);
            this.button9.Name = "button9";
            this.button9.Size = new System.Drawing.Size(276, 40);
            this.button9.TabIndex = 16;
            this.button9.Text = "M ThermalSet -> Simpoe format data";
            this.button9.UseVisualStyleBackColor = true;
            this.button9.Click += new System.EventHandler(this.MoldFlowThermalSetDataToSimpoeData_Click);
            // 
            // MainForm
            // 
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 15);
            this.AutoValidate = System.Windows.Forms.AutoValidate.EnableAllowFocusChange;
            this.BackColor = System.Drawing.SystemColors.GradientInactiveCaption;
            this.ClientSize = new System.Drawing.Size(787, 481);
            this.Controls.Add(this.button7);
            this.Controls.Add(this.button6);
            this.Controls.Add(this.button8);
            this.Controls.Add(this.Transparentlabel1);
            this.Controls.Add(this.button9);
            this.Controls.Add(this.button5);
            this.Controls.Add(this.pictureBox1);
            this.Controls.Add(this.button4);
            this.Controls.Add(this.toolStrip1);
            this.Controls.Add(this.menuStrip1);
            this.Controls.Add(this.button1);
            this.Controls.Add(this.statusStrip1);
            this.Controls.Add(this.button3);
            this.Controls.Add(this.button2);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MainMenuStrip = this.menuStrip1;
            this.Name = "MainForm";
            this.Opacity = 0.9;
            this.Text = "DBConverter";
            this.Load += new System.EventHandler(this.MainForm_Load);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.MainForm_FormClosed);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.contextMenuStrip1.ResumeLayout(false);
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            this.statusStrip1.ResumeLayout(false);
            this.statusStrip1.PerformLayout();
            this.menuStrip1.ResumeLayout(false);
            this.menuStrip1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

		}

		#endregion

        /// <summary>
        /// Scans the group starts for the first one greater than iInList and returns the group
        /// before it. With GroupIndexList [0, 3, 7, 10], index 5 fails the test 5 &lt; 3 and passes
        /// 5 &lt; 7, giving group 1. An index at or past the last entry returns -1, so the list
        /// must end with the total count for the last group to be found.
        /// </summary>
        public static int FoundGroup(int iInList)
        {
            for (int iCor = 0; iCor < GroupIndexList.Count - 1; iCor++)
            {
                if (iInList < GroupIndexList[iCor + 1]) return iCor;
            }
            return -1;
        }

        #region read campus file

        /// <summary>
        /// Parses one C file into the static fields. It cuts the disclaimer blocks, finds the
        /// "Product text" and "Single-point data" title lines, and splits the line before the
        /// product text into product name, material name and date around companyname. It then
        /// passes the lines after the single-point title to ReadCampusFileToArray. companyname must
        /// be set before the call, and a header line that does not contain it makes the Substring
        /// calls below throw.
        /// </summary>
        public static void ReadCampusFile(string filepath)
        {
            int iSeek, iSeek2;
            int len;
            int iProductText = -1;
            int iSinglePointTitle = -1;
            int lineCount = -1;
            int paraCount = 0;

            // Blocks that start with this line are cut out so the fixed line sequence that
            // ReadCampusFileToArray walks is not broken by repeated page headers.
            string DispTitle = "All data is subject to the producer's disclaimer.";//The "Specifications" between SinglePoint und MtX

            // A missing file only shows a message and returns. The static fields then still hold
            // the previous file's values.
            if (!File.Exists(filepath))
            {
                MessageBox.Show(string.Format("{0} not found", filepath));
                return;
            }
            
            StreamReader sm = new StreamReader(filepath);
            filestrings = sm.ReadToEnd();
            sm.Close();

            //Delete repeat line but no delete the last of file
            filestrings = filestrings.Replace("\r", "");
            // The first disclaimer is removed together with the one line after it: iSeek2 moves to
            // the newline ending the disclaimer line, then to the newline ending the next line,
            // and Remove deletes up to and including that newline.
            iSeek = filestrings.IndexOf(DispTitle, 0);
            iSeek2 = filestrings.IndexOf("\n", iSeek);
            iSeek2 = filestrings.IndexOf("\n", iSeek2 + 1);
            filestrings = filestrings.Remove(iSeek, iSeek2 - iSeek + 1);
            // Later disclaimers also take the line before them. The removal starts at the newline
            // that opens that earlier line and stops just before the newline ending the line after
            // the disclaimer, so exactly one newline remains between the surviving neighbours.
            // Each pass searches again from the start because the string has changed.
            iSeek = filestrings.IndexOf(DispTitle, 0);
            while (iSeek != -1)
            {
                iSeek2 = filestrings.IndexOf("\n", iSeek);
                iSeek2 = filestrings.IndexOf("\n", iSeek2 + 1);
                if (iSeek2 == -1)
                {
                    // With no newline left, the end is clamped to the last character, and Remove
                    // leaves that final character in place.
                    iSeek2 = filestrings.Length - 1;
                }

                len = filestrings.LastIndexOf("\n", iSeek - 2);
                filestrings = filestrings.Remove(len, iSeek2 - len);
                iSeek = filestrings.IndexOf(DispTitle, 0);
            }

            //seek "Product text" and split the data
            string ss;
            // The file is now handled as lines. The two title searches need exact whole-line
            // matches, so a title line with trailing spaces is not recognised.
            string[] nn = filestrings.Split('\n');
            for (int iIndex = 0; iIndex < nn.Length; iIndex++)
            {
                if (nn[iIndex] == "Product text")
                {
                    iProductText = iIndex;
                    break; //found Product text
                }
            }
            for (int iIndex = 0; iIndex < nn.Length; iIndex++)
            {
                if (nn[iIndex] == "Single-point data")
                {
                    iSinglePointTitle = iIndex;
                    break; //found single point data's title
                }
            }
            // A file without a "Product text" title uses the single-point title as its anchor. The
            // header is then the line before that title, and producttext stays empty because the
            // loop below runs from the anchor plus one up to the anchor itself.
            if (iProductText == -1) iProductText = iSinglePointTitle;

            //deal first line
            ss = nn[iProductText - 1];

            // The header line is "<product> <material> <company>" with an optional date part. For
            // "ABC PA6 / GF30 MAKER" with company "MAKER" at 15, the code finds " / " at 7 and the
            // space before it at 3, so len is 4, the material is "PA6 / GF30" and the product is
            // "ABC".
            iSeek = ss.IndexOf(companyname, 0);
            if (iSeek == -1)
            {
                MessageBox.Show(string.Format("read {0} error", filepath));
            }
            // The search starts two characters before the company name to skip the single space
            // that separates them. With no " / " present, len becomes the start of the word just
            // before the company, so the material is that single word.
            len = ss.LastIndexOf(" / ", iSeek - 2);
            if (len == -1)
            {
                len = ss.LastIndexOf(" ", iSeek - 2) + 1;
            }
            else
            {
                len = ss.LastIndexOf(" ", len - 1) + 1;
            }
            // The length excludes the space before the company name. The product name is
            // everything before the space that precedes the material.
            materialname = ss.Substring(len, iSeek - len - 1);

            productname = ss.Substring(0, len - 1);

            //producttext
            producttext = "";
            // Every "\n" appended here is removed by the Replace on the following line, so the
            // product-text lines end up joined with no separator between them.
            if (iProductText != -1)
            {
                for (int iIndex = iProductText + 1; iIndex < iSinglePointTitle; iIndex++)
                {
                    producttext = producttext.Insert(producttext.Length, nn[iIndex]);
                    producttext += "\n";
                    producttext = producttext.Replace("\n", "");
                }
            }

            // When text follows the company name, the date is taken from three characters after
            // the name (the " / " separator) to the end of the line. When the company name ends
            // the line, date keeps the value from an earlier file.
            if (iSeek + companyname.Length != ss.Length)
            {
                date = ss.Substring(iSeek + companyname.Length + 3, ss.Length - iSeek - companyname.Length - 3);
            }

            //other line
            if (iSinglePointTitle == -1)
            {
                MessageBox.Show("no single point title?");
            }
            else
            {
                // Extraction starts two lines below the title. extractCampusdata skips blank lines
                // anyway, so any blank lines at this point are passed over.
                lineCount = iSinglePointTitle + 2; //single point data's last line is empty
            }

            // All extraction state is passed by reference, so lineCount and paraCount come back
            // advanced past everything read.
            ReadCampusFileToArray(ref nn, 3, ref lineCount, ref paraCount);

        }
        #endregion

        #region write to files
        /// <summary>
        /// Writes the last-read C file into its own workbook at
        /// ExcelfileDir/&lt;company&gt;/&lt;product&gt;.xls. Both names are escaped with
        /// Transfername, so "/", "|" and quotes become two-character markers and "?" becomes a
        /// space. The template is copied only when that file does not exist yet, so later runs fill
        /// the existing workbook again. StartExcelApp must have run first, because every cell
        /// lookup goes through excelApp.
        /// </summary>
        public static void WriteToExcels()
        {
            string sFilename = Transfername(productname);
            string sCompanyname = Transfername(companyname);       
            string savepath;

            // The company folder was created by the click handler from the raw folder name.
            // Escaping the corrected companyname again here leads back to that same folder.
            savepath = DBConverter.Properties.Settings.Default.ExcelfileDir + sCompanyname + Path.DirectorySeparatorChar + sFilename + ".xls";
            if (!File.Exists(savepath))
            {
                File.Copy(DBConverter.Properties.Settings.Default.Defexcelfilepath, savepath, true);
            }
            if (excelApp != null)
            {
                // Workbooks.Add opens a new workbook based on the file at savepath. The Close call
                // below saves it back under the same name.
                excelWorkbook = excelApp.Workbooks.Add(savepath);
            }
            else
            {
                MessageBox.Show("excel not run!");
            }

            // Each lookup finds the "General Description" heading and checks that the cell the
            // given number of rows below carries the label. The value goes one column to the right
            // of that label.
            GetValuePos("General Description", "Material", 1).Value2 = materialname;
            GetValuePos("General Description", "Tradename", 2).Value2 = productname;
            GetValuePos("General Description", "Manufacturer", 3).Value2 = companyname;
            GetValuePos("General Description", "Data Source", 4).Value2 = "Campus";
            GetValuePos("General Description", "Date", 5).Value2 = date;
            GetValuePos("General Description", "Product text", 6).Value2 = producttext;
            // The static companyname is passed on so that the slot-60 branch matches the one
            // ReadCampusFileToArray took for this file.
            WriteParameterArrayToExcel(ref paraArray, companyname);
            excelWorkbook.Close(true, savepath, null);
            // The workbook reference is released and collected right away so Excel does not keep
            // one open workbook per converted file.
            if (Marshal.IsComObject(excelWorkbook)) Marshal.ReleaseComObject(excelWorkbook);
            excelWorkbook = null;
            GC.Collect();

        }

        #endregion

        #region extract campus data
        /// <summary>
        /// extract campus database paramater and save to paraArray
        /// </summary>
        /// <param name="filestringarray">string array that save campus database file</param>
        /// <param name="pos">the position that data in the file's line</param>
        /// <param name="paraArray">string type array that save campus database data</param>
        /// <param name="linecount">the line of filestringarray that read till now</param>
        /// <param name="paracount">the count of paraArray that data saved till now</param>
        public static void extractCampusdata(ref string[] filestringarray, int pos, ref string[] paraArray, ref int linecount, ref int paracount)
        {
            // Takes token pos of the next non-blank line, stores it at paraArray[paracount] and
            // moves both counters forward by one. Blank lines are skipped by recursing with
            // linecount plus one. The split is on single spaces, so runs of spaces produce empty
            // tokens that count toward pos: "Density  1050 kg/m3" splits into "Density", "",
            // "1050", "kg/m3", so pos 2 gives "1050".
            if (filestringarray[linecount] != "")
            {
                string[] s = filestringarray[linecount].Split(' ');
                paraArray[paracount] = s[pos];
                paracount++;
                linecount++;
                return;
            }
            // Running past the last line, or reaching a line with fewer than pos+1 tokens, throws
            // IndexOutOfRangeException instead of storing a value.
            linecount++;
            extractCampusdata(ref filestringarray, pos, ref paraArray, ref linecount, ref paracount);
        }

        #endregion

        #region other functions
        /// <summary>
        /// Turns the file-system markers back into the characters Transfername replaced, for
        /// example "A@#B" into "A/B". The "?" that Transfername turns into a space is not restored.
        /// </summary>
        public static void Correctname(ref string name)
        {
            name = name.Replace("@#", "/");
            name = name.Replace("@$", "|");
            name = name.Replace("@%", "\"");
        }

        //transform material name to save file
        public static string Transfername(string name)
        {
            // Replaces the characters that Windows file names cannot hold with two-character
            // markers that Correctname can turn back. "?" becomes a plain space and cannot be
            // recovered.
            name = name.Replace("/", "@#");
            name = name.Replace("|", "@$");
            name = name.Replace("\"", "@%");
            name = name.Replace("?", " ");
            return name;
        }

        /// <summary>
        /// if string save to file, replace " " to "%20" and "%" to "%25";
        /// if string read and loaded, replace "%25" to "%" and "%20" to " "; 
        /// </summary>
        /// <param name="str">source string</param>
        /// <param name="bSaveFile">save or read</param>
        /// <returns></returns>
        public static string ConvertSaveStr(string str, bool bSaveFile)
        {
            // The escape order matters. On save, "%" is escaped before spaces so the "%20" created
            // from a space is not escaped again; on load, "%20" is decoded before "%25". For
            // example, "50% a" saves as "50%25%20a" and loads back as "50% a".
            string dStr = str;
            if (bSaveFile)
            {
                dStr = dStr.Replace("%", "%25");
                dStr = dStr.Replace(" ", "%20");
            }
            else
            {
                dStr = dStr.Replace("%20", " ");
                dStr = dStr.Replace("%25", "%");
            }
            return dStr;
        }

        /// <summary>
        /// Finds the first cell on the active sheet whose formula text contains sParentname (a
        /// partial match, searched by columns, starting after A1 so A1 comes last). If the cell
        /// dataoffset rows below shows exactly sDataname, it returns the cell to the right of that
        /// label. Otherwise it moves to the next match until the search wraps back to the first
        /// address, then returns null. Callers assign .Value2 straight onto the result, so every
        /// label they ask for must exist in the template.
        /// </summary>
        public static Range GetValuePos(string sParentname,string sDataname,int dataoffset)
        {
            if(excelApp == null)
            {
                MessageBox.Show("Excel not run!");
                return null;
            }
            Range sParent = excelApp.Cells.Find(sParentname, excelApp.Cells[1, 1],
                    XlFindLookIn.xlFormulas, XlLookAt.xlPart, XlSearchOrder.xlByColumns,
                    XlSearchDirection.xlNext,false, false, false); 
            if (sParent == null) return null;
            // The address of the first match is what stops the FindNext loop, because FindNext
            // wraps around instead of returning null.
            string first = sParent.get_Address(true, true, 
                        XlReferenceStyle.xlA1, false, false);
            do
            {
                Range sData = sParent.get_Offset(dataoffset,0);
                // The comparison is exact, so labels such as "  Temperature" must keep their
                // leading spaces. A heading that appears several times, such as "Thickness tested"
                // under one section, is told apart only by its row offset.
                if ((string)sData.Cells.Text == sDataname) return sData.get_Offset(0,1);
                sParent = excelApp.Cells.FindNext(sParent);
            } while(sParent.get_Address(true, true, 
                                        XlReferenceStyle.xlA1, false, false) != first);
            return null;
        }
       
        /// <summary>
        /// Returns the cell height rows below and x_offset columns right of the first match,
        /// without checking any label. GetInputDataCount and ReadInputData use it to walk a table
        /// that sits under a title cell.
        /// </summary>
        public static Range GetValuePos(string sParentname, int height, int x_offset)
        {
            if (excelApp == null)
            {
                MessageBox.Show("Excel not run!");
                return null;
            }
            Range sParent = excelApp.Cells.Find(sParentname, excelApp.Cells[1, 1],
                    XlFindLookIn.xlFormulas, XlLookAt.xlPart, XlSearchOrder.xlByColumns,
                    XlSearchDirection.xlNext, false, false, false);
            if (sParent != null)
            {
                return sParent.get_Offset(height, 0).get_Offset(0, x_offset);
            }
            return null;
        }

        /// <summary>
        /// 抓出在材料性質字串中"Method:"後面的數字
        /// </summary>
        /// <param name="sMaterialProp"></param>
        public static int GetMaterialMethod(string sMaterialProp)
        {
            // Returns the integer that follows "Method:", cut at a later "|" when there is one, or
            // 0 when the marker is missing or the text does not parse. Int32.TryParse with its
            // default style accepts leading and trailing spaces, so " 3 " gives 3.
            if (sMaterialProp.IndexOf("Method:") < 0)
                return 0;
            sMaterialProp = StringHelper.Rightof(sMaterialProp, "Method:");
            if (sMaterialProp.IndexOf("|") >= 0)
                sMaterialProp = StringHelper.Leftof(sMaterialProp, "|");
            sMaterialProp.Trim();
            int iResult = 0;
            if (Int32.TryParse(sMaterialProp, out iResult))
                return iResult;
            return 0;
        }

        /// <summary>
        /// 穿入Excel中輸入數據的欄位，讀取完整數據之後，紀錄起來
        /// </summary>
        /// <param name="sInputDataTitle"></param>
        /// <param name="dOffset_Y"></param>
        /// <returns></returns>
        public static int GetInputDataCount(string sInputDataTitle, int dOffset_Y, int aryWidth)
        {
            // Counts consecutive rows, starting dOffset_Y rows below the title, in which all
            // aryWidth columns show non-empty text, and stops at the first row with a missing or
            // empty cell. With width 3, if rows 0 to 4 are full and row 5 lacks its third value,
            // the result is 5. Each cell lookup runs a full Find from the top of the sheet, and
            // with no Excel instance the count is 0.
            int iResult = 0;
            int iY = dOffset_Y;
            while (true)
            {
                bool bBreak = false;
                for (int x = 0; x < aryWidth; x++)
                {
                    if (GetValuePos(sInputDataTitle, iY, x) == null)
                    {
                        bBreak = true;
                        break;
                    }
                    string sTmp = GetValuePos(sInputDataTitle, iY, x).Text as string;
                    if (sTmp == null || sTmp == "")
                    {
                        bBreak = true;
                        break;
                    }
                }
                if (bBreak)
                    break;

                iResult++;
                iY++;
            }
            return iResult;

        }

        /// <summary>
        /// 讀取完整數據之後，紀錄起來
        /// </summary>
        /// <param name="sInputDataTitle"></param>
        /// <param name="dOffset_Y"></param>
        /// <returns></returns>
        public static double[,] ReadInputData(string sInputDataTitle, int dOffset_Y, int aryWidth)
        {
            // Builds an iDataCount by aryWidth matrix from the same rows GetInputDataCount
            // counted. Each cell's text goes through MainApp.RemoveNonNumberChar and is then
            // parsed as a float in the current culture. It returns null when there are no complete
            // rows, and Double.Parse throws on any cell that is still not a number after cleaning.
            int iDataCount = GetInputDataCount(sInputDataTitle, dOffset_Y, aryWidth);
            if (iDataCount <= 0)
                return null;

            double[,] sTmpResult = new double[iDataCount, aryWidth];
            int iY = dOffset_Y;
            for (int iIndex = 0; iIndex < iDataCount; iIndex++)
            {
                for (int x = 0; x < aryWidth; x++)
                {
                    sTmpResult[iIndex, x] = Double.Parse(MainApp.RemoveNonNumberChar(GetValuePos(sInputDataTitle, iY, x).Text as string),
                        System.Globalization.NumberStyles.Float);
                }
                iY++;
            }
            return sTmpResult;
        }

        /// <summary>
        /// 開啟Excel程序,供程式使用
        /// </summary>
        public static bool StartExcelApp(bool bShow)
        {
            // Creates Excel only once, and later calls return true without doing anything. If
            // Excel cannot be created, a message is shown and the process exits.
            if (excelApp == null)
            {
                try
                {
                    excelApp = new Microsoft.Office.Interop.Excel.ApplicationClass();
                }
                catch(System.Exception)
                {
                    System.Windows.Forms.MessageBox.Show("Can't find Microsoft Excel.");
                    System.Environment.Exit(System.Environment.ExitCode);
                }

                if (bShow)
                    excelApp.Visible = true;

                #region 設定EXCEL程式行為
                try
                {
                    // Turning off alerts and overwrite warnings lets Close(true, path) save over
                    // existing workbooks without a dialog stopping the batch.
                    excelApp.DisplayAlerts = false;//關閉excel訊息 
                    excelApp.AlertBeforeOverwriting = false;//取消警告
                }
                catch (System.Exception)
                {
                    MessageBox.Show("Not supported Excel version.", "error");
                    return false;
                }
                #endregion
            }
            return true;
        }

        /// <summary>
        /// 結束掉Excel程序,釋放佔用資源
        /// </summary>
        public static void QuitExcelApp()
        {

            // excelApp must be non-null here. The COM reference is released and collected so the
            // Excel process can end.
            excelApp.Quit();
            if (Marshal.IsComObject(excelApp)) Marshal.ReleaseComObject(excelApp);
            excelApp = null;
            GC.Collect();
        }

        #endregion

        #region Campus read (inner static functions)

        /// <summary>
        /// Fills paraArray slots in a fixed order by walking the lines after the single-point
        /// title. Each extractCampusdata call takes one token from the next non-blank line, and
        /// each bare linecount++ steps over exactly one line between groups. The numbered comments
        /// give the slot each call fills. WriteParameterArrayToExcel and the AddToList_* methods
        /// read those slots by number, so adding a call, dropping a skip or moving a token position
        /// shifts every later slot.
        /// </summary>
        public static void ReadCampusFileToArray(ref string[] filestringarray, int pos, ref int linecount, ref int paracount)
        {
            // This first call always takes token 3, whatever pos the caller passed.
            extractCampusdata(ref filestringarray, 3, ref paraArray, ref linecount, ref paracount);
            //0
            extractCampusdata(ref filestringarray, 1, ref paraArray, ref linecount, ref paracount);
            //1
            extractCampusdata(ref filestringarray, 1, ref paraArray, ref linecount, ref paracount);
            //2
            extractCampusdata(ref filestringarray, 3, ref paraArray, ref linecount, ref paracount);
            //3
            extractCampusdata(ref filestringarray, 3, ref paraArray, ref linecount, ref paracount);
            //4
            linecount++;
            // The linecount++ just above steps over one line before this group, whatever that line
            // contains.
            extractCampusdata(ref filestringarray, 2, ref paraArray, ref linecount, ref paracount);
            //5
            extractCampusdata(ref filestringarray, 2, ref paraArray, ref linecount, ref paracount);
            //6
            extractCampusdata(ref filestringarray, 2, ref paraArray, ref linecount, ref paracount);
            //7

            extractCampusdata(ref filestringarray, 4, ref paraArray, ref linecount, ref paracount);
            //8
            extractCampusdata(ref filestringarray, 4, ref paraArray, ref linecount, ref paracount);
            //9
            extractCampusdata(ref filestringarray, 3, ref paraArray, ref linecount, ref paracount);
            //10
            extractCampusdata(ref filestringarray, 3, ref paraArray, ref linecount, ref paracount);
            //11
            extractCampusdata(ref filestringarray, 4, ref paraArray, ref linecount, ref paracount);
            //12
            extractCampusdata(ref filestringarray, 4, ref paraArray, ref linecount, ref paracount);
            //13
            extractCampusdata(ref filestringarray, 4, ref paraArray, ref linecount, ref paracount);
            //14
            extractCampusdata(ref filestringarray, 4, ref paraArray, ref linecount, ref paracount);
            //15

            extractCampusdata(ref filestringarray, 5, ref paraArray, ref linecount, ref paracount);
            //16
            extractCampusdata(ref filestringarray, 5, ref paraArray, ref linecount, ref paracount);
            //17
            extractCampusdata(ref filestringarray, 5, ref paraArray, ref linecount, ref paracount);
            //18
            extractCampusdata(ref filestringarray, 5, ref paraArray, ref linecount, ref paracount);
            //19
            extractCampusdata(ref filestringarray, 5, ref paraArray, ref linecount, ref paracount);
            //20
            extractCampusdata(ref filestringarray, 3, ref paraArray, ref linecount, ref paracount);
            //21
            extractCampusdata(ref filestringarray, 3, ref paraArray, ref linecount, ref paracount);
            //22

            linecount++;
            extractCampusdata(ref filestringarray, 3, ref paraArray, ref linecount, ref paracount);
            //23
            extractCampusdata(ref filestringarray, 4, ref paraArray, ref linecount, ref paracount);
            //24
            extractCampusdata(ref filestringarray, 7, ref paraArray, ref linecount, ref paracount);
            //25
            extractCampusdata(ref filestringarray, 7, ref paraArray, ref linecount, ref paracount);
            //26
            extractCampusdata(ref filestringarray, 7, ref paraArray, ref linecount, ref paracount);
            //27
            extractCampusdata(ref filestringarray, 5, ref paraArray, ref linecount, ref paracount);
            //28
            extractCampusdata(ref filestringarray, 5, ref paraArray, ref linecount, ref paracount);
            //29
            extractCampusdata(ref filestringarray, 5, ref paraArray, ref linecount, ref paracount);
            //30
            extractCampusdata(ref filestringarray, 6, ref paraArray, ref linecount, ref paracount);
            //31

            extractCampusdata(ref filestringarray, 2, ref paraArray, ref linecount, ref paracount);
            //32
            extractCampusdata(ref filestringarray, 2, ref paraArray, ref linecount, ref paracount);
            //33
            extractCampusdata(ref filestringarray, 5, ref paraArray, ref linecount, ref paracount);
            //34
            extractCampusdata(ref filestringarray, 2, ref paraArray, ref linecount, ref paracount);
            //35
            extractCampusdata(ref filestringarray, 2, ref paraArray, ref linecount, ref paracount);
            //36
            extractCampusdata(ref filestringarray, 6, ref paraArray, ref linecount, ref paracount);
            //37
            extractCampusdata(ref filestringarray, 2, ref paraArray, ref linecount, ref paracount);
            //38
            extractCampusdata(ref filestringarray, 2, ref paraArray, ref linecount, ref paracount);
            //39
            extractCampusdata(ref filestringarray, 2, ref paraArray, ref linecount, ref paracount);
            //40

            linecount++;
            extractCampusdata(ref filestringarray, 4, ref paraArray, ref linecount, ref paracount);
            //41
            extractCampusdata(ref filestringarray, 4, ref paraArray, ref linecount, ref paracount);
            //42
            extractCampusdata(ref filestringarray, 4, ref paraArray, ref linecount, ref paracount);
            //43
            extractCampusdata(ref filestringarray, 4, ref paraArray, ref linecount, ref paracount);
            //44
            extractCampusdata(ref filestringarray, 2, ref paraArray, ref linecount, ref paracount);
            //45
            extractCampusdata(ref filestringarray, 2, ref paraArray, ref linecount, ref paracount);
            //46
            extractCampusdata(ref filestringarray, 2, ref paraArray, ref linecount, ref paracount);
            //47
            extractCampusdata(ref filestringarray, 3, ref paraArray, ref linecount, ref paracount);
            //48

            linecount++;
            extractCampusdata(ref filestringarray, 2, ref paraArray, ref linecount, ref paracount);
            //49
            extractCampusdata(ref filestringarray, 2, ref paraArray, ref linecount, ref paracount);
            //50
            extractCampusdata(ref filestringarray, 1, ref paraArray, ref linecount, ref paracount);
            //51
            linecount++;
            extractCampusdata(ref filestringarray, 2, ref paraArray, ref linecount, ref paracount);
            //52
            extractCampusdata(ref filestringarray, 4, ref paraArray, ref linecount, ref paracount);
            //53
            extractCampusdata(ref filestringarray, 2, ref paraArray, ref linecount, ref paracount);
            //54

            linecount++;

            extractCampusdata(ref filestringarray, 3, ref paraArray, ref linecount, ref paracount);
            //55
            extractCampusdata(ref filestringarray, 4, ref paraArray, ref linecount, ref paracount);
            //56
            extractCampusdata(ref filestringarray, 5, ref paraArray, ref linecount, ref paracount);
            //57
            extractCampusdata(ref filestringarray, 3, ref paraArray, ref linecount, ref paracount);
            //58
            extractCampusdata(ref filestringarray, 2, ref paraArray, ref linecount, ref paracount);
            //59

            linecount++;
            //Campus3.0 hexion data structure different, temp avoid read Xylok Campus database
            if (companyname != "Hexion Specialty Chemicals")
            {
                // For companies other than one fixed company name, this section has nine lines and
                // fills slots 60 to 68.
                extractCampusdata(ref filestringarray, 4, ref paraArray, ref linecount, ref paracount);
                //60
                extractCampusdata(ref filestringarray, 4, ref paraArray, ref linecount, ref paracount);
                //61
                extractCampusdata(ref filestringarray, 4, ref paraArray, ref linecount, ref paracount);
                //62
                extractCampusdata(ref filestringarray, 2, ref paraArray, ref linecount, ref paracount);
                //63
                extractCampusdata(ref filestringarray, 3, ref paraArray, ref linecount, ref paracount);
                //64
                extractCampusdata(ref filestringarray, 4, ref paraArray, ref linecount, ref paracount);
                //65
                extractCampusdata(ref filestringarray, 2, ref paraArray, ref linecount, ref paracount);
                //66
                extractCampusdata(ref filestringarray, 2, ref paraArray, ref linecount, ref paracount);
                //67
                extractCampusdata(ref filestringarray, 2, ref paraArray, ref linecount, ref paracount);
                //68
            }
            else
            {
                // For that one company, the section has eight lines with different token
                // positions. Slots 60 to 67 are filled and slot 68 keeps an earlier value, which
                // is why the AddToList_* methods print "-" in its place for that company.
                extractCampusdata(ref filestringarray, 4, ref paraArray, ref linecount, ref paracount);
                //60
                extractCampusdata(ref filestringarray, 4, ref paraArray, ref linecount, ref paracount);
                //61
                extractCampusdata(ref filestringarray, 2, ref paraArray, ref linecount, ref paracount);
                //62
                extractCampusdata(ref filestringarray, 2, ref paraArray, ref linecount, ref paracount);
                //63
                extractCampusdata(ref filestringarray, 2, ref paraArray, ref linecount, ref paracount);
                //64
                extractCampusdata(ref filestringarray, 2, ref paraArray, ref linecount, ref paracount);
                //65
                extractCampusdata(ref filestringarray, 4, ref paraArray, ref linecount, ref paracount);
                //66
                extractCampusdata(ref filestringarray, 2, ref paraArray, ref linecount, ref paracount);
                //67
            }

            //specific properties 1
            specialPropName = "";
            // z finds the next non-blank line without moving linecount, so it can decide which
            // optional section follows. At least one non-blank line must remain, or the index
            // below runs past the array.
            int z = linecount;
            for (; z < filestringarray.Length; z++)
            {
                if (filestringarray[z] != "")
                {
                    break;
                }
            }

            // A film section adds 27 slots, 69 to 95, with one skipped line at its start and one
            // before each of its two later groups.
            if (filestringarray[z] == "Mechanical properties (Film) dry cond.")
            {
                specialPropName = "Film";
                // This skip is expected to land on the title line found at z. If blank lines come
                // before the title, the extractor reads from the title line instead.
                linecount++;
                extractCampusdata(ref filestringarray, 4, ref paraArray, ref linecount, ref paracount);
                //69
                extractCampusdata(ref filestringarray, 4, ref paraArray, ref linecount, ref paracount);
                //70
                extractCampusdata(ref filestringarray, 4, ref paraArray, ref linecount, ref paracount);
                //71
                extractCampusdata(ref filestringarray, 4, ref paraArray, ref linecount, ref paracount);
                //72
                extractCampusdata(ref filestringarray, 3, ref paraArray, ref linecount, ref paracount);
                //73
                extractCampusdata(ref filestringarray, 3, ref paraArray, ref linecount, ref paracount);
                //74
                extractCampusdata(ref filestringarray, 3, ref paraArray, ref linecount, ref paracount);
                //75
                extractCampusdata(ref filestringarray, 3, ref paraArray, ref linecount, ref paracount);
                //76
                extractCampusdata(ref filestringarray, 4, ref paraArray, ref linecount, ref paracount);
                //77
                extractCampusdata(ref filestringarray, 4, ref paraArray, ref linecount, ref paracount);
                //78
                extractCampusdata(ref filestringarray, 4, ref paraArray, ref linecount, ref paracount);
                //79
                extractCampusdata(ref filestringarray, 4, ref paraArray, ref linecount, ref paracount);
                //80
                extractCampusdata(ref filestringarray, 3, ref paraArray, ref linecount, ref paracount);
                //81
                extractCampusdata(ref filestringarray, 3, ref paraArray, ref linecount, ref paracount);
                //82
                extractCampusdata(ref filestringarray, 4, ref paraArray, ref linecount, ref paracount);
                //83

                linecount++;
                extractCampusdata(ref filestringarray, 2, ref paraArray, ref linecount, ref paracount);
                //84
                extractCampusdata(ref filestringarray, 2, ref paraArray, ref linecount, ref paracount);
                //85
                extractCampusdata(ref filestringarray, 2, ref paraArray, ref linecount, ref paracount);
                //86
                extractCampusdata(ref filestringarray, 1, ref paraArray, ref linecount, ref paracount);
                //87
                extractCampusdata(ref filestringarray, 3, ref paraArray, ref linecount, ref paracount);
                //88
                extractCampusdata(ref filestringarray, 5, ref paraArray, ref linecount, ref paracount);
                //89
                extractCampusdata(ref filestringarray, 5, ref paraArray, ref linecount, ref paracount);
                //90
                extractCampusdata(ref filestringarray, 6, ref paraArray, ref linecount, ref paracount);
                //91
                extractCampusdata(ref filestringarray, 6, ref paraArray, ref linecount, ref paracount);
                //92

                linecount++;
                extractCampusdata(ref filestringarray, 3, ref paraArray, ref linecount, ref paracount);
                //93
                extractCampusdata(ref filestringarray, 3, ref paraArray, ref linecount, ref paracount);
                //94
                extractCampusdata(ref filestringarray, 3, ref paraArray, ref linecount, ref paracount);
                //95

            }
            else if (filestringarray[z] == "Mechanical properties (TPE)")
            {
                // A TPE section adds 12 slots, 69 to 80. Any other title adds nothing, and
                // specialPropName stays "".
                specialPropName = "TPE";
                linecount++;
                extractCampusdata(ref filestringarray, 4, ref paraArray, ref linecount, ref paracount);
                //69
                extractCampusdata(ref filestringarray, 4, ref paraArray, ref linecount, ref paracount);
                //70
                extractCampusdata(ref filestringarray, 4, ref paraArray, ref linecount, ref paracount);
                //71
                extractCampusdata(ref filestringarray, 3, ref paraArray, ref linecount, ref paracount);
                //72
                extractCampusdata(ref filestringarray, 3, ref paraArray, ref linecount, ref paracount);
                //73
                extractCampusdata(ref filestringarray, 7, ref paraArray, ref linecount, ref paracount);
                //74
                extractCampusdata(ref filestringarray, 7, ref paraArray, ref linecount, ref paracount);
                //75
                extractCampusdata(ref filestringarray, 7, ref paraArray, ref linecount, ref paracount);
                //76
                extractCampusdata(ref filestringarray, 2, ref paraArray, ref linecount, ref paracount);
                //77
                extractCampusdata(ref filestringarray, 2, ref paraArray, ref linecount, ref paracount);
                //78
                extractCampusdata(ref filestringarray, 4, ref paraArray, ref linecount, ref paracount);
                //79
                extractCampusdata(ref filestringarray, 4, ref paraArray, ref linecount, ref paracount);
                //80
            }


        }

        /// <summary>
        /// Copies slots into the labeled cells of the template. Each offset is the row distance
        /// below the section heading at which GetValuePos expects the exact label text. The
        /// companyname parameter hides the static field of the same name; the caller passes the
        /// same value.
        /// </summary>
        public static void WriteParameterArrayToExcel(ref string[] paraArray, string companyname)
        {
            GetValuePos("Viscosity", "Melt volume-flow rate", 64).Value2 = paraArray[0];//Melt volume-flow rate, Temperature, Load
            GetValuePos("Viscosity", "  Temperature", 65).Value2 = paraArray[1];//Melt volume-flow rate, Temperature, Load
            GetValuePos("Viscosity", "  Load", 66).Value2 = paraArray[2];//Melt volume-flow rate, Temperature, Load

            GetValuePos("Viscosity", "Molding shrinkage(parallel)", 67).Value2 = paraArray[3];
            GetValuePos("Viscosity", "Molding shrinkage(normal)", 68).Value2 = paraArray[4];

            // Slot 5 is written to both modulus cells.
            GetValuePos("Mechanical Properties", "E1,(Parallel)", 2).Value2 = paraArray[5];
            GetValuePos("Mechanical Properties", "E2,(Normal)", 3).Value2 = paraArray[5];
            GetValuePos("Mechanical Properties", "Yield stress", 16).Value2 = paraArray[6];
            GetValuePos("Mechanical Properties", "Yield strain", 17).Value2 = paraArray[7];
            GetValuePos("Mechanical Properties", "Nominal strain at break", 18).Value2 = paraArray[8];
            GetValuePos("Mechanical Properties", "Stress at 50% strain", 19).Value2 = paraArray[9];
            GetValuePos("Mechanical Properties", "Stress at break", 20).Value2 = paraArray[10];
            GetValuePos("Mechanical Properties", "Strain at break", 21).Value2 = paraArray[11];
            GetValuePos("Mechanical Properties", "Tensile creep modulus(1h)", 22).Value2 = paraArray[12];
            GetValuePos("Mechanical Properties", "Tensile creep modulus(1000h)", 23).Value2 = paraArray[13];
            GetValuePos("Mechanical Properties", "Charpy impact strength(+23oC)", 24).Value2 = paraArray[14];
            GetValuePos("Mechanical Properties", "Charpy impact strength(+30oC)", 25).Value2 = paraArray[15];
            GetValuePos("Mechanical Properties", "Charpy notched impact strength(+23oC)", 26).Value2 = paraArray[16];
            GetValuePos("Mechanical Properties", "Charpy notched impact strength(-30oC)", 27).Value2 = paraArray[17];
            GetValuePos("Mechanical Properties", "Tensile notched impact strength(+23oC)", 28).Value2 = paraArray[18];
            GetValuePos("Mechanical Properties", "Puncture-maximum force(+23oC)", 29).Value2 = paraArray[19];
            GetValuePos("Mechanical Properties", "Puncture-maximum force(-30oC)", 30).Value2 = paraArray[20];
            GetValuePos("Mechanical Properties", "Puncture energy(+23oC)", 31).Value2 = paraArray[21];
            GetValuePos("Mechanical Properties", "Puncture energy(-30oC)", 32).Value2 = paraArray[22];

            GetValuePos("Thermal Properties", "Melting temperature(10oC/min)", 4).Value2 = paraArray[23];
            // Slot 24 goes under the "Glass Transition Temp" heading rather than "Thermal
            // Properties", as a separate section of the template.
            GetValuePos("Glass Transition Temp", "Transition temp", 1).Value2 = paraArray[24];
            GetValuePos("Thermal Properties", "Temp. of deflection under load(1.80 MPa)", 5).Value2 = paraArray[25];
            GetValuePos("Thermal Properties", "Temp. of deflection under load(0.45 MPa)", 6).Value2 = paraArray[26];
            GetValuePos("Thermal Properties", "Temp. of deflection under load(8.00 MPa)", 7).Value2 = paraArray[27];
            GetValuePos("Thermal Properties", "Vicat softening temperature(50oC/h 50N)", 8).Value2 = paraArray[28];
            GetValuePos("Thermal Properties", "a1,(Parallel)", 2).Value2 = paraArray[29];
            GetValuePos("Thermal Properties", "a2,(Normal)", 3).Value2 = paraArray[30];
            GetValuePos("Thermal Properties", "Burning Behav. at 1.5mm nom. Thickn.", 9).Value2 = paraArray[31];
            GetValuePos("Thermal Properties", "  Thickness tested", 10).Value2 = paraArray[32];
            GetValuePos("Thermal Properties", "  UL recognition", 11).Value2 = paraArray[33];
            GetValuePos("Thermal Properties", "Burning Behav. At thickness h", 12).Value2 = paraArray[34];
            GetValuePos("Thermal Properties", "  Thickness tested", 13).Value2 = paraArray[35];
            GetValuePos("Thermal Properties", "  UL recognition", 14).Value2 = paraArray[36];
            GetValuePos("Thermal Properties", "Burning Behav. 5V at thickn. H", 15).Value2 = paraArray[37];
            GetValuePos("Thermal Properties", "  Thickness tested", 16).Value2 = paraArray[38];
            GetValuePos("Thermal Properties", "  UL recognition", 17).Value2 = paraArray[39];
            GetValuePos("Thermal Properties", "Oxygen index", 18).Value2 = paraArray[40];

            GetValuePos("Electrical Properties", "Relative permittivity(100Hz)", 1).Value2 = paraArray[41];
            GetValuePos("Electrical Properties", "Relative permittivity(1Hz)", 2).Value2 = paraArray[42];
            GetValuePos("Electrical Properties", "Dissipation factor(100Hz)", 3).Value2 = paraArray[43];
            GetValuePos("Electrical Properties", "Dissipation factor(1Hz)", 4).Value2 = paraArray[44];
            GetValuePos("Electrical Properties", "Volume resistivity", 5).Value2 = paraArray[45];
            GetValuePos("Electrical Properties", "Surface resistivity", 6).Value2 = paraArray[46];
            GetValuePos("Electrical Properties", "Electric strength", 7).Value2 = paraArray[47];
            GetValuePos("Electrical Properties", "Comparative tracking index", 8).Value2 = paraArray[48];

            GetValuePos("Other Properties", "Water absorption", 1).Value2 = paraArray[49];
            GetValuePos("Other Properties", "Humidity absorption", 2).Value2 = paraArray[50];
            GetValuePos("Other Properties", "Density", 3).Value2 = paraArray[51];
            GetValuePos("Other Properties", "Viscosity number", 4).Value2 = paraArray[52];
            GetValuePos("Other Properties", "Indicative density(PE only)", 5).Value2 = paraArray[53];
            GetValuePos("Other Properties", "Luminous transmittance", 6).Value2 = paraArray[54];

            GetValuePos("pvT", "p", 2).Value2 = paraArray[55];// pvT使用0.07E9
            GetValuePos("Thermal Conductivity", "k (avg)", 1).Value2 = paraArray[56];
            GetValuePos("Specific Heat", "cp (avg)", 1).Value2 = paraArray[57];//特殊应用(0.1)=cp(avg)(0.01)

            GetValuePos("Viscosity", "Eff. Thermal diffusivity", 69).Value2 = paraArray[58];
            GetValuePos("Viscosity", "Ejection temperature", 70).Value2 = paraArray[59];

            // This branch must match the one ReadCampusFileToArray took for the same company,
            // because slots 65 to 67 hold different quantities in the two layouts.
            if (companyname != "Hexion Specialty Chemicals")
            {
                GetValuePos("Test Specimen Production", "Processing conditions acc. ISO", 1).Value2 = paraArray[60];
                GetValuePos("Processing and Design data", "Melt temperature", 1).Value2 = paraArray[61];
                GetValuePos("Processing and Design data", "Mold wall temperature", 2).Value2 = paraArray[62];
                GetValuePos("Test Specimen Production", "Injection Molding,  injection velocity", 2).Value2 = paraArray[63];
                GetValuePos("Test Specimen Production", "  pressure at hold", 3).Value2 = paraArray[64];
                GetValuePos("Test Specimen Production", "Compression Molding, molding temperature", 5).Value2 = paraArray[65];
                GetValuePos("Test Specimen Production", "  cooling rate", 6).Value2 = paraArray[66];
                GetValuePos("Test Specimen Production", "  molding time", 7).Value2 = paraArray[67];
                GetValuePos("Processing and Design data", "Ejection temp", 3).Value2 = paraArray[68];
            }
            else
            {
                GetValuePos("Test Specimen Production", "Processing conditions acc. ISO", 1).Value2 = paraArray[60];
                GetValuePos("Processing and Design data", "Melt temperature", 1).Value2 = paraArray[61];
                GetValuePos("Processing and Design data", "Mold wall temperature", 2).Value2 = paraArray[62];
                GetValuePos("Test Specimen Production", "Injection Molding,  injection velocity", 2).Value2 = paraArray[63];
                GetValuePos("Test Specimen Production", "  pressure at hold", 3).Value2 = paraArray[64];
                GetValuePos("Test Specimen Production", "  cure time", 4).Value2 = paraArray[65];
                GetValuePos("Test Specimen Production", "Compression Molding, molding temperature", 5).Value2 = paraArray[66];
                GetValuePos("Test Specimen Production", "  cure time", 8).Value2 = paraArray[67];
            }

            // Slots 69 and above are written only when ReadCampusFileToArray found a special
            // section in this file. Otherwise they would hold leftovers from an earlier file.
            if (specialPropName != "")
            {
                if (specialPropName == "TPE")
                {
                    GetValuePos("Specific Properties", "Stress at 10% elongation", 31).Value2 = paraArray[69];
                    GetValuePos("Specific Properties", "Stress at 100% elongation", 32).Value2 = paraArray[70];
                    GetValuePos("Specific Properties", "Stress at 300% elongation", 33).Value2 = paraArray[71];

                    GetValuePos("Specific Properties", "Strain at break", 34).Value2 = paraArray[72];
                    GetValuePos("Specific Properties", "Stress at break", 35).Value2 = paraArray[73];

                    GetValuePos("Specific Properties", "Compression Set under constant strain at 23oC", 36).Value2 = paraArray[74];
                    GetValuePos("Specific Properties", "Compression Set under constant strain at 70oC", 37).Value2 = paraArray[75];
                    GetValuePos("Specific Properties", "Compression Set under constant strain at 100oC", 38).Value2 = paraArray[76];
                    GetValuePos("Specific Properties", "Tear strength", 39).Value2 = paraArray[77];
                    GetValuePos("Specific Properties", "Abrasion resistance", 40).Value2 = paraArray[78];
                    GetValuePos("Specific Properties", "Shore A hardness(3s)", 41).Value2 = paraArray[79];
                    GetValuePos("Specific Properties", "Shore D hardness(15s)", 42).Value2 = paraArray[80];
                }
                else if (specialPropName == "Film")
                {
                    GetValuePos("Specific Properties", "Stress at yield(parallel)", 2).Value2 = paraArray[69];
                    GetValuePos("Specific Properties", "Stress at yield(normal)", 3).Value2 = paraArray[70];
                    GetValuePos("Specific Properties", "Strain at yield(parallel)", 4).Value2 = paraArray[71];
                    GetValuePos("Specific Properties", "Strain at yield(normal)", 5).Value2 = paraArray[72];
                    GetValuePos("Specific Properties", "Maximum stress(parallel)", 6).Value2 = paraArray[73];
                    GetValuePos("Specific Properties", "Maximum stress(normal)", 7).Value2 = paraArray[74];
                    GetValuePos("Specific Properties", "Maximum strain(parallel)", 8).Value2 = paraArray[75];
                    GetValuePos("Specific Properties", "Maximum strain(normal)", 9).Value2 = paraArray[76];
                    GetValuePos("Specific Properties", "Elmendorf Tear resistance(parallel)", 10).Value2 = paraArray[77];
                    GetValuePos("Specific Properties", "Elmendorf Tear resistance(normal)", 11).Value2 = paraArray[78];
                    GetValuePos("Specific Properties", "Trouser Tear resistance(parallel)", 12).Value2 = paraArray[79];
                    GetValuePos("Specific Properties", "Trouser Tear resistance(normal)", 13).Value2 = paraArray[80];
                    GetValuePos("Specific Properties", "Dart drop A", 14).Value2 = paraArray[81];
                    GetValuePos("Specific Properties", "Dart drop B", 15).Value2 = paraArray[82];
                    GetValuePos("Specific Properties", "Dynamic coefficient of friction", 16).Value2 = paraArray[83];
                    GetValuePos("Specific Properties", "Gloss, 20°-\\*", 17).Value2 = paraArray[84];//\* is char escape
                    GetValuePos("Specific Properties", "Gloss, 45°-\\*", 18).Value2 = paraArray[85];
                    GetValuePos("Specific Properties", "Gloss, 60°-\\*", 19).Value2 = paraArray[86];
                    GetValuePos("Specific Properties", "Haze", 20).Value2 = paraArray[87];
                    GetValuePos("Specific Properties", "WVTR at 23oC/85%r.h.", 21).Value2 = paraArray[88];
                    GetValuePos("Specific Properties", "Oxygen transmission rate at 23oC/0%r.h.", 22).Value2 = paraArray[89];
                    GetValuePos("Specific Properties", "Oxygen transmission rate at 23oC/85%r.h.", 23).Value2 = paraArray[90];
                    GetValuePos("Specific Properties", "Carbon Dioxide transm. rate at 23oC/0%r.h.", 24).Value2 = paraArray[91];
                    GetValuePos("Specific Properties", "Carbon Dioxide transm. rate at 23oC/85%r.h.", 25).Value2 = paraArray[92];
                    GetValuePos("Specific Properties", "Minimum achievable thickness", 26).Value2 = paraArray[93];
                    GetValuePos("Specific Properties", "Type of extrusion", 27).Value2 = paraArray[94];
                    GetValuePos("Specific Properties", "Thickness of specimen", 28).Value2 = paraArray[95];
                }

            }
        }
        #endregion

        private void MainForm_Load(object sender, System.EventArgs e)
		{
            // The only tooltip set is on the first button, and the context menu is attached to the
            // whole form.
            toolTip1.SetToolTip(button1, "Button");
            this.ContextMenuStrip = contextMenuStrip1;
		}

        #region writefiles
        /// <summary>
        /// Converts every file in each company subfolder of CampusdataDir into a workbook. The
        /// folder name becomes companyname, an output folder with the raw folder name is created
        /// under ExcelfileDir, and each file is read and then written. The progress maximum is the
        /// total file count across all folders, counted first.
        /// </summary>
        private void CampusToExcel_Click(object sender, System.EventArgs e)
        {
            int index, index2;
            int all = 0, current = 0;
           
            // Excel is started hidden. Its return value is not checked, and a missing Excel ends
            // the process inside StartExcelApp.
            StartExcelApp(false);

            string[] directs = Directory.GetDirectories(DBConverter.Properties.Settings.Default.CampusdataDir);
            foreach (string t in directs)
            {
                all += Directory.GetFiles(t).Length;
            }
            ProgressbarHelper.SetValue(ref doingProgressBar, 0, all,ref doingLabel, "Write to Excels");

            for (index2 = 0; index2 < directs.Length; index2++)
            {
                // The folder name is the text after the last directory separator. Correctname
                // below turns its "@#", "@$" and "@%" markers back into the characters that appear
                // in the data.
                index = directs[index2].LastIndexOf(Path.DirectorySeparatorChar, directs[index2].Length - 1);
                companyname = directs[index2].Substring(index + 1, directs[index2].Length - index - 1);
                if (!Directory.Exists(DBConverter.Properties.Settings.Default.ExcelfileDir + companyname))
                {
                    Directory.CreateDirectory(DBConverter.Properties.Settings.Default.ExcelfileDir + companyname);
                }
                Correctname(ref companyname);

                foreach (string t in Directory.GetFiles(directs[index2]))
                {
                    ReadCampusFile(t);
                    WriteToExcels();
                    current++;
                    // The percentage is truncated to an integer: after 7 of 30 files, 7.0 / 30 *
                    // 100 = 23.3, shown as 23.
                    percentLabel.Text =((int)(1.0 * current / all * 100)).ToString();
                    this.Update();
                    ProgressbarHelper.PerformStepEx(ref doingProgressBar, ref percentLabel);
                }
            }
            // QuitExcelApp runs only after the last file, so an exception in any file leaves Excel
            // running.
            QuitExcelApp();
        }



        /// <summary>
        /// Lists the C products whose name occurs in the DBS text beside their DBS record and
        /// writes that listing to CampusHasDBSpath. It then turns the merged records into
        /// SimpoeList and patches a copy of the DBS file. DBSstring is reset at the start, so the
        /// first AddToList_CampusHasDBS call reloads it, and FindSimpoeData and
        /// OverwritePolymerDBS_Campus below both work on that copy.
        /// </summary>
        private void CampusToCampusHasDBS_Click(object sender, System.EventArgs e)
        {
            int index, index2;
            int all = 0, current = 0;
            string[] directs = Directory.GetDirectories(DBConverter.Properties.Settings.Default.CampusdataDir);
            foreach (string t in directs)
            {
                all += Directory.GetFiles(t).Length;
            }
            ProgressbarHelper.SetValue(ref doingProgressBar, 0, all, ref doingLabel, "Writing CHasDBS");
            // Each click starts from the DBS file and lists only the products it reads.
            Campuslist.Clear();
            OutputList.Clear();
            DBSstring = "";

            for (index2 = 0; index2 < directs.Length; index2++)
            {
                index = directs[index2].LastIndexOf(Path.DirectorySeparatorChar, directs[index2].Length - 1);
                companyname = directs[index2].Substring(index + 1, directs[index2].Length - index - 1);
                if (!Directory.Exists(DBConverter.Properties.Settings.Default.ExcelfileDir + companyname))
                {
                    Directory.CreateDirectory(DBConverter.Properties.Settings.Default.ExcelfileDir + companyname);
                }
                Correctname(ref companyname);

                foreach (string t in Directory.GetFiles(directs[index2]))
                {
                    ReadCampusFile(t);
                    AddToList_CampusHasDBS();
                    current++;
                    ProgressbarHelper.PerformStepEx(ref doingProgressBar, ref percentLabel);
                }
            }

            // Sorting happens before printing, so the output file and OutputList follow
            // CampusStructComparer order, not folder order.
            Campuslist.Sort(new CampusStructComparer());

            ProgressbarHelper.SetValue(ref doingProgressBar, 0, Campuslist.Count, ref doingLabel, "Writing CHasDBS");
            StreamWriter sw = new StreamWriter(DBConverter.Properties.Settings.Default.CampusHasDBSpath, false);
            foreach (CampusStruct t in Campuslist)
            {
                CampusStruct CS = new CampusStruct();
                // The lookup key is field 0 of the '|'-separated product line with "(R)" erased.
                // TrimStart with an empty character array trims white space, so the leading blanks
                // are dropped.
                SimpoeStruct SS = FindSimpoeData(StringHelper.GetFileldStringSlow(StringHelper.Erase(t.Productname, "(R)").TrimStart(new char[]{}) , '|', 0));
                // FindSimpoeData returns a record with a null product name when nothing matches,
                // and this test relies on that.
                if (SS.Productname != null)
                {
                    CS.Materialname = t.Materialname;
                    // Each merged line pads the C text to 65 characters and appends the DBS text:
                    // a 20-character C line gets 45 spaces before the DBS part.
                    // TransferCampusToSimpoelist cuts at character 65, which marks the boundary
                    // only while the C part is at most 65 characters long.
                    CS.Productname = String.Format("{0,-65}", t.Productname) + SS.Productname;
                    CS.A = String.Format("{0,-65}", t.A) + SS.A;
                    CS.B = String.Format("{0,-65}", t.B) + SS.B;
                    CS.C = String.Format("{0,-65}", t.C) + SS.C;
                    CS.E = String.Format("{0,-65}", t.E) + SS.E;
                    CS.G1 = String.Format("{0,-65}", t.G1) + SS.G;
                    // G2 carries no DBS part, because the DBS has a single G line and it is
                    // appended to G1.
                    CS.G2 = String.Format("{0,-65}", t.G2);
                    CS.H = String.Format("{0,-65}", t.H) + SS.H;
                    CS.L = String.Format("{0,-65}", t.L) + SS.L;
                }
                else
                {
                    // An unmatched record is kept without padding. TransferCampusToSimpoelist
                    // converts only records whose product line is longer than 65 characters.
                    CS = t;
                }
                PrintOutputToFile(ref sw, ref CS);
                OutputList.Add(CS);
                ProgressbarHelper.PerformStepEx(ref doingProgressBar, ref percentLabel);
            }
            sw.Close();

            // This order is required. SimpoeList is rebuilt from OutputList first, and
            // OverwritePolymerDBS_Campus then needs both that list and the DBSstring loaded during
            // the read loop.
            TransferCampusToSimpoelist();
            OverwritePolymerDBS_Campus();
        }

        /// <summary>
        /// Same pipeline as CampusToCampusHasDBS_Click, except files are selected by having a
        /// viscosity section rather than by appearing in the DBS text, and the listing goes to
        /// CampusHasVispath. Files without a DBS match are printed unmerged and skipped when
        /// SimpoeList is built.
        /// </summary>
        private void CampusToCampusHasVis_Click(object sender, System.EventArgs e)
        {
            int index, index2;
            int all = 0, current = 0;
            string[] directs = Directory.GetDirectories(DBConverter.Properties.Settings.Default.CampusdataDir);
            foreach (string t in directs)
            {
                all += Directory.GetFiles(t).Length;
            }
            ProgressbarHelper.SetValue(ref doingProgressBar, 0, all, ref doingLabel, "Loading C");
            // Resetting DBSstring makes the first AddToList_CampusHasVis call load the DBS text,
            // which FindSimpoeData needs below.
            Campuslist.Clear();
            OutputList.Clear();
            DBSstring = "";
            for (index2 = 0; index2 < directs.Length; index2++)
            {
                index = directs[index2].LastIndexOf(Path.DirectorySeparatorChar, directs[index2].Length - 1);
                companyname = directs[index2].Substring(index + 1, directs[index2].Length - index - 1);
                if (!Directory.Exists(DBConverter.Properties.Settings.Default.ExcelfileDir + companyname))
                {
                    Directory.CreateDirectory(DBConverter.Properties.Settings.Default.ExcelfileDir + companyname);
                }
                Correctname(ref companyname);

                foreach (string t in Directory.GetFiles(directs[index2]))
                {
                    ReadCampusFile(t);
                    AddToList_CampusHasVis();
                    current++;
                    ProgressbarHelper.PerformStepEx(ref doingProgressBar, ref percentLabel);
                }
            }

            Campuslist.Sort(new CampusStructComparer());

            ProgressbarHelper.SetValue(ref doingProgressBar, 0, Campuslist.Count, ref doingLabel, "Writing CHasVis");
            StreamWriter sw = new StreamWriter(DBConverter.Properties.Settings.Default.CampusHasVispath, false);
            foreach (CampusStruct t in Campuslist)
            {
                CampusStruct CS = new CampusStruct();
                SimpoeStruct SS = FindSimpoeData(StringHelper.GetFileldStringSlow(StringHelper.Erase(t.Productname, "(R)").TrimStart(new char[] { }), '|', 0));
                if (SS.Productname != null)
                {
                    CS.Materialname = t.Materialname;
                    CS.Productname = String.Format("{0,-65}", t.Productname) + SS.Productname;
                    CS.A = String.Format("{0,-65}", t.A) + SS.A;
                    CS.B = String.Format("{0,-65}", t.B) + SS.B;
                    CS.C = String.Format("{0,-65}", t.C) + SS.C;
                    CS.E = String.Format("{0,-65}", t.E) + SS.E;
                    CS.G1 = String.Format("{0,-65}", t.G1) + SS.G;
                    CS.G2 = String.Format("{0,-65}", t.G2);
                    CS.H = String.Format("{0,-65}", t.H) + SS.H;
                    CS.L = String.Format("{0,-65}", t.L) + SS.L;
                }
                else
                {
                    CS = t;
                }
                PrintOutputToFile(ref sw, ref CS);
                OutputList.Add(CS);
                ProgressbarHelper.PerformStepEx(ref doingProgressBar, ref percentLabel);
            }
            sw.Close();

            TransferCampusToSimpoelist();
            OverwritePolymerDBS_Campus();
        }

        /// <summary>
        /// Turns each merged OutputList record into DBS-style lines. The product line keeps the DBS
        /// name and takes the three C temperatures, falling back to the DBS temperature wherever
        /// the C value is empty. Each property line either takes the C value in a "1   value" form
        /// or keeps the DBS part found after character 65. Records that are not merged (product
        /// line of 65 characters or fewer) are left out.
        /// </summary>
        public void TransferCampusToSimpoelist() {
            string sText;
            string sMPin;
            string sMPma;
            string sMPce;
            string sVI;
            string sVI2;
            string sVI1;
            string sDuNor;
            string sDuPar;

            ProgressbarHelper.SetValue(ref doingProgressBar, 0, OutputList.Count, ref doingLabel, "Convert C to SimpoeList");
            SimpoeList.Clear();
            foreach (CampusStruct t in OutputList)
            {
                SimpoeStruct SS = new SimpoeStruct();
                //C17
                if (t.Productname.Length > 65)
                {
                    // Field 1 of the merged product line holds the C temperatures followed by the
                    // DBS name, and field 2 holds the DBS temperatures. So tokens 1 to 3 of field
                    // 1 are the C values and tokens 1 to 3 of field 2 are the DBS values.
                    SS.Productname = t.Productname.Substring(65, t.Productname.Length - 65);
                    sText = StringHelper.GetFileldStringSlow(t.Productname, '|', 1);
                    sMPin = StringHelper.GetToken(sText, 1);
                    sMPma = StringHelper.GetToken(sText, 2);
                    sMPce = StringHelper.GetToken(sText, 3);

                    sText = StringHelper.GetFileldStringSlow(t.Productname, '|', 2);
                    sVI = StringHelper.GetToken(sText, 1);
                    sVI1 = StringHelper.GetToken(sText, 2);
                    sVI2 = StringHelper.GetToken(sText, 3);

                    // For example, a C ejection value of "-" is replaced by the DBS record's third
                    // temperature.
                    if (!ValueNotEmpty(sMPin)) sMPin = sVI;
                    if (!ValueNotEmpty(sMPma)) sMPma = sVI1;
                    if (!ValueNotEmpty(sMPce)) sMPce = sVI2;

                    // The DBS part starts at character 65, so field 0 here is the DBS product name
                    // on its own. The temperatures are then appended after a '|'.
                    SS.Productname = StringHelper.GetFileldStringSlow(SS.Productname, '|', 0);
                    SS.Productname += "       | " + sMPin + "    " + sMPma + "    " + sMPce;

                    //A1~L1
                    sText = StringHelper.GetToken(t.A, 2);
                    // Token 2 is the C value after its label, and token 3 is the first token of
                    // the appended DBS part. The C value replaces the DBS line only when it is
                    // non-empty and that DBS token is "1"; {0, -4} pads the "1" so the line reads
                    // "1   value".
                    sMPce = StringHelper.GetToken(t.A, 3);
                    if (ValueNotEmpty(sText) && sMPce == "1")
                    {
                        SS.A = String.Format("{0, -4}{1}", sMPce, sText);
                    } else
                    {
                        SS.A = t.A.Substring(65, t.A.Length - 65);
                    }


                    sText = StringHelper.GetToken(t.B, 2);
                    sMPce = StringHelper.GetToken(t.B, 3);
                    if (ValueNotEmpty(sText) && sMPce == "1")
                    {
                        SS.B = String.Format("{0, -4}{1}", sMPce, sText);
                    }
                    else
                    {
                        SS.B = t.B.Substring(65, t.B.Length - 65);
                    }


                    sText = StringHelper.GetToken(t.C, 2);
                    sMPce = StringHelper.GetToken(t.C, 3);
                    if (ValueNotEmpty(sText) && sMPce == "1")
                    {
                        SS.C = String.Format("{0, -4}{1}", sMPce, sText);
                    }
                    else {
                        SS.C = t.C.Substring(65, t.C.Length - 65);
                    }

                    sText = StringHelper.GetToken(t.E, 2);
                    sMPce = StringHelper.GetToken(t.E, 3);
                    if (ValueNotEmpty(sText) && sMPce == "1")
                    {
                        SS.E = String.Format("{0, -4}{1}", sMPce, sText);
                    }
                    else
                    {
                        SS.E = t.E.Substring(65, t.E.Length - 65);
                    }

                    sDuPar = StringHelper.GetToken(t.G1, 2);
                    sDuNor = StringHelper.GetToken(t.G2, 2);
                    sMPce = StringHelper.GetToken(t.G1, 3);
                    // If either C expansion value is present, the missing one copies the other.
                    // For example, normal "-" and parallel "8E-05" give "2   8E-05  8E-05". If
                    // both are empty, the DBS G text is kept.
                    if (ValueNotEmpty(sDuPar) || ValueNotEmpty(sDuNor))
                    {
                        if (!ValueNotEmpty(sDuPar))
                        {
                            sDuPar = sDuNor;
                        }
                        if (!ValueNotEmpty(sDuNor))
                        {
                            sDuNor = sDuPar;
                        }
                        SS.G = String.Format("{0, -4}{1}  {2}", "2", sDuNor,  sDuPar);
                    }
                    else {
                        SS.G = t.G1.Substring(65, t.G1.Length - 65);
                    }

                    sText = StringHelper.GetToken(t.H, 2);
                    sMPce = StringHelper.GetToken(t.H, 3);
                    if (ValueNotEmpty(sText) && sMPce == "1")
                    {
                        SS.H = String.Format("{0, -4}{1}", sMPce, sText);
                    }
                    else
                    {
                        SS.H = t.H.Substring(65, t.H.Length - 65);
                    }


                    sText = StringHelper.GetToken(t.L, 2);
                    sMPce = StringHelper.GetToken(t.L, 3);
                    // L takes the C value whenever it is non-empty, without checking the DBS count
                    // token.
                    if (ValueNotEmpty(sText))
                    {
                        SS.L = String.Format("{0, -4}{1}", "1", sText);
                    }
                    else
                    {
                        SS.L = t.L.Substring(65, t.L.Length - 65);
                    }
                    SimpoeList.Add(SS);
                }
                ProgressbarHelper.PerformStepEx(ref doingProgressBar, ref percentLabel);
            }
        }

        public void OverwritePolymerDBS_Campus() {
            StreamWriter sw = new StreamWriter(DBConverter.Properties.Settings.Default.PolymerDBSpath + ".Campus.DBS", false);
            sw.Write(DBSstring);
            sw.Close();

            ProgressbarHelper.SetValue(ref doingProgressBar, 0, SimpoeList.Count, ref doingLabel, "Writing CHasVis");
            int index;
            foreach (SimpoeStruct t in SimpoeList) {
                string sProductname = StringHelper.GetFileldStringSlow(t.Productname,'|', 0);
                sProductname = sProductname.Trim();
                index = DBSstring.IndexOf(sProductname);
                if (index == -1) {
                    // A name that is not found shows a message and rewrites the file unchanged,
                    // and the loop goes on with the next record.
                    MessageBox.Show("not found product name in DBS, what happen?");
                    StreamWriter sww = new StreamWriter(DBConverter.Properties.Settings.Default.PolymerDBSpath + ".Campus.DBS", false);
                    sww.Write(DBSstring);
                    sww.Close();
                } else {
                    int tmpiSeek;
                    int preLineIndex = DBSstring.LastIndexOf("\n", index);
                    int nextLineIndex = DBSstring.IndexOf("\n", index + 1);

                    //Product name "|"
                    int iSeek = DBSstring.IndexOf("|", index + 1);
                    // Everything from the first '|' after the name up to the line end is replaced
                    // with "| " and the temperatures from field 1 of the record's product line.
                    DBSstring = DBSstring.Remove(iSeek, nextLineIndex - iSeek);
                    DBSstring = DBSstring.Insert(iSeek, "| " + StringHelper.GetFileldStringSlow(t.Productname, '|', 1));

                    //A
                    nextLineIndex = DBSstring.IndexOf("\n", index + 1);
                    int nextLineIndex2 = DBSstring.IndexOf("\n", nextLineIndex + 1);
                    // Removing from the newline that ends the product line up to the newline that
                    // ends the A line, then inserting after that surviving newline, replaces the A
                    // line. t.A "1   12" becomes "     A    1   12".
                    DBSstring = DBSstring.Remove(nextLineIndex, nextLineIndex2 - nextLineIndex);
                    DBSstring = DBSstring.Insert(nextLineIndex + 1, "     A    " + t.A + "\n");
                    //B
                    nextLineIndex2 = DBSstring.IndexOf("\n", nextLineIndex + 1);
                    tmpiSeek = DBSstring.IndexOf("\n", nextLineIndex2 + 1);
                    // From here on, each step finds the newlines around the target line again,
                    // because every insert moves later positions. Each step removes that line with
                    // its newline and inserts the replacement, which ends in "\n".
                    DBSstring = DBSstring.Remove(nextLineIndex2 + 1, tmpiSeek - nextLineIndex2);
                    DBSstring = DBSstring.Insert(nextLineIndex2 + 1, "     B    " + t.B + "\n");
                    //C
                    tmpiSeek = DBSstring.IndexOf("\n", nextLineIndex2 + 1);
                    int nextLineIndex3 = DBSstring.IndexOf("\n", tmpiSeek + 1);
                    DBSstring = DBSstring.Remove(tmpiSeek + 1, nextLineIndex3 - tmpiSeek);
                    DBSstring = DBSstring.Insert(tmpiSeek + 1, "     C    " + t.C + "\n");
                    //E
                    nextLineIndex3 = DBSstring.IndexOf("\n", tmpiSeek + 1);
                    // The D line (two below C) is stepped over, so E is the fifth line below the
                    // product line.
                    int nextLineIndex4 = DBSstring.IndexOf("\n", nextLineIndex3 + 1);
                    int nextLineIndex5 = DBSstring.IndexOf("\n", nextLineIndex4 + 1);
                    DBSstring = DBSstring.Remove(nextLineIndex4 + 1, nextLineIndex5 - nextLineIndex4);
                    DBSstring = DBSstring.Insert(nextLineIndex4 + 1, "     E    " + t.E + "\n");
                    //G
                    nextLineIndex5 = DBSstring.IndexOf("\n", nextLineIndex4 + 1);
                    int nextLineIndex6 = DBSstring.IndexOf("\n", nextLineIndex5 + 1);
                    int nextLineIndex7 = DBSstring.IndexOf("\n", nextLineIndex6 + 1);
                    // F1 and F2 are stepped over, so G is the eighth line below the product line.
                    int nextLineIndex8 = DBSstring.IndexOf("\n", nextLineIndex7 + 1);
                    DBSstring = DBSstring.Remove(nextLineIndex7 + 1, nextLineIndex8 - nextLineIndex7);
                    DBSstring = DBSstring.Insert(nextLineIndex7 + 1, "     G    " + t.G + "\n");
                    //H
                    nextLineIndex8 = DBSstring.IndexOf("\n", nextLineIndex7 + 1);
                    int nextLineIndex9 = DBSstring.IndexOf("\n", nextLineIndex8 + 1);
                    DBSstring = DBSstring.Remove(nextLineIndex8 + 1, nextLineIndex9 - nextLineIndex8);
                    DBSstring = DBSstring.Insert(nextLineIndex8 + 1, "     H    " + t.H + "\n");
                    //L
                    nextLineIndex9 = DBSstring.IndexOf("\n", nextLineIndex8 + 1);
                    int nextLineIndex10 = DBSstring.IndexOf("\n", nextLineIndex9 + 1);
                    int nextLineIndex11 = DBSstring.IndexOf("\n", nextLineIndex10 + 1);
                    int nextLineIndex12 = DBSstring.IndexOf("\n", nextLineIndex11 + 1);
                    // I, J and K are stepped over, so L is the thirteenth line below the product
                    // line.
                    int nextLineIndex13 = DBSstring.IndexOf("\n", nextLineIndex12 + 1);
                    DBSstring = DBSstring.Remove(nextLineIndex12 + 1, nextLineIndex13 - nextLineIndex12);
                    DBSstring = DBSstring.Insert(nextLineIndex12 + 1, "     L    " + t.L + "\n");
                }
                ProgressbarHelper.PerformStepEx(ref doingProgressBar, ref percentLabel);
            }

            sw = new StreamWriter(DBConverter.Properties.Settings.Default.PolymerDBSpath + ".Campus.DBS", false);
            sw.Write(DBSstring);
            sw.Close();

        }



        /// <summary>
        /// Each record is ten lines followed by a separator line, in the field order the two
        /// listing files share.
        /// </summary>
        public static void PrintOutputToFile(ref StreamWriter sw, ref CampusStruct output)
        {
            sw.WriteLine(output.Materialname);
            sw.WriteLine(output.Productname);
            sw.WriteLine(output.A);
            sw.WriteLine(output.B);
            sw.WriteLine(output.C);
            sw.WriteLine(output.E);
            sw.WriteLine(output.G1);
            sw.WriteLine(output.G2);
            sw.WriteLine(output.H);
            sw.WriteLine(output.L);
            sw.WriteLine("______________________________________");
        }

        /// <summary>
        /// Adds a record for the last-read C file only when its product name, with "(R)" erased,
        /// occurs anywhere in DBSstring. Each line has a fixed label and one paraArray slot.
        /// Numeric slots are parsed in the current culture, scaled and written with "G": slot 57
        /// ×1E+4, 56 ×1E+5, 55 ×1E-3, 29 and 30 ×1E-4, 5 ×1E+7, while 24 and 0 are only normalised.
        /// Slot 55 "1140" becomes "1.14" and slot 5 "2500" becomes "25000000000". Empty markers are
        /// copied as they are, and any other non-number makes double.Parse throw.
        /// </summary>
        public static void AddToList_CampusHasDBS()
        {
            //first file
            if (DBSstring == "")
            {
                // DBSstring is loaded only while it is empty. The handlers reset it, so the text
                // is read once per click.
                StreamReader sr = new StreamReader(DBConverter.Properties.Settings.Default.PolymerDBSpath);
                DBSstring = sr.ReadToEnd();
                sr.Close();
            }
            string sProductname = StringHelper.Erase(productname, "(R)");

            if (DBSstring.IndexOf(sProductname) != -1)
            {
                CampusStruct CS = new CampusStruct();
                CS.Materialname = string.Format("{0}  ({1})", materialname, companyname);
                if (companyname != "Hexion Specialty Chemicals")
                {
                    // The product line is "  <name>  |  <slot 61>  <slot 62>  <slot 68>". The one
                    // company whose section has no slot 68 gets "-" in that place.
                    CS.Productname = String.Format("  {0}  |  {1}  {2}  {3}", productname, paraArray[61], paraArray[62], paraArray[68]);
                }
                else
                {
                    CS.Productname = String.Format("  {0}  |  {1}  {2}  {3}", productname, paraArray[61], paraArray[62], "-");
                }
                if (ValueNotEmpty(paraArray[24]))
                {
                    CS.A = String.Format("    A(GlassTrans.)              {0}", double.Parse(paraArray[24], System.Globalization.NumberStyles.Float).ToString("G"));
                }
                else
                {
                    CS.A = String.Format("    A(GlassTrans.)              {0}", paraArray[24]);
                }
                if (ValueNotEmpty(paraArray[57]))
                {
                    CS.B = String.Format("    B(Specificheat)             {0}", (double.Parse(paraArray[57], System.Globalization.NumberStyles.Float) * 1E+4).ToString("G"));
                }
                else
                {
                    CS.B = String.Format("    B(Specificheat)             {0}", paraArray[57]);
                }
                if (ValueNotEmpty(paraArray[56]))
                {
                    CS.C = String.Format("    C(Conduct.)                 {0}", (double.Parse(paraArray[56], System.Globalization.NumberStyles.Float) * 1E+5).ToString("G"));
                }
                else
                {
                    CS.C = String.Format("    C(Conduct.)                 {0}", paraArray[56]);
                }
                if (ValueNotEmpty(paraArray[55]))
                {
                    CS.E = String.Format("    E(density)                  {0}", (double.Parse(paraArray[55], System.Globalization.NumberStyles.Float) * 1E-3).ToString("G"));
                }
                else
                {
                    CS.E = String.Format("    E(density)                  {0}", paraArray[55]);
                }
                if (ValueNotEmpty(paraArray[29]))
                {
                    CS.G1 = String.Format("    G1(thermal-expan-normal)    {0}", (double.Parse(paraArray[29], System.Globalization.NumberStyles.Float) * 1E-4).ToString("G"));
                }
                else
                {
                    CS.G1 = String.Format("    G1(thermal-expan-normal)    {0}", paraArray[29]);
                }
                if (ValueNotEmpty(paraArray[30]))
                {
                    CS.G2 = String.Format("    G2(thermal-expan-parall)    {0}", (double.Parse(paraArray[30], System.Globalization.NumberStyles.Float) * 1E-4).ToString("G"));
                }
                else
                {
                    CS.G2 = String.Format("    G2(thermal-expan-parall)    {0}", paraArray[30]);
                }
                if (ValueNotEmpty(paraArray[5]))
                {
                    CS.H = String.Format("    H(Youngs)                   {0}", (double.Parse(paraArray[5], System.Globalization.NumberStyles.Float) * 1E+7).ToString("G"));
                }
                else
                {
                    CS.H = String.Format("    H(Youngs)                   {0}", paraArray[5]);
                }
                if (ValueNotEmpty(paraArray[0]))
                {
                    CS.L = String.Format("    L(Melt-flow-index)          {0}", double.Parse(paraArray[0], System.Globalization.NumberStyles.Float).ToString("G"));
                }
                else
                {
                    CS.L = String.Format("    L(Melt-flow-index)          {0}", paraArray[0]);
                }

                Campuslist.Add(CS);
            }
        }

        /// <summary>
        /// Builds the same ten lines as AddToList_CampusHasDBS with the same slots and scaling, but
        /// selects the file by the "Viscosity-shear rate" marker in its text, whether or not the
        /// product appears in the DBS text.
        /// </summary>
        public static void AddToList_CampusHasVis()
        {
            //first file
            if (DBSstring == "")
            {
                // The DBS text is loaded here so FindSimpoeData has something to search when the
                // listing is built.
                StreamReader sr = new StreamReader(DBConverter.Properties.Settings.Default.PolymerDBSpath);
                DBSstring = sr.ReadToEnd();
                sr.Close();
            }
            StreamWriter sw = new StreamWriter(DBConverter.Properties.Settings.Default.CampusHasVispath, false);

            if (filestrings.IndexOf("Viscosity-shear rate", 0) != -1)
            {
                CampusStruct CS = new CampusStruct();

                CS.Materialname = string.Format("{0}  ({1})", materialname, companyname);
                if (companyname != "Hexion Specialty Chemicals")
                {
                    CS.Productname = String.Format("  {0}  |  {1}  {2}  {3}", productname, paraArray[61], paraArray[62], paraArray[68]);
                }
                else
                {
                    CS.Productname = String.Format("  {0}  |  {1}  {2}  {3}", productname, paraArray[61], paraArray[62], "-");
                }
                if (ValueNotEmpty(paraArray[24]))
                {
                    CS.A = String.Format("    A(GlassTrans.)              {0}", double.Parse(paraArray[24], System.Globalization.NumberStyles.Float).ToString("G"));
                }
                else
                {
                    CS.A = String.Format("    A(GlassTrans.)              {0}", paraArray[24]);
                }
                if (ValueNotEmpty(paraArray[57]))
                {
                    CS.B = String.Format("    B(Specificheat)             {0}", (double.Parse(paraArray[57], System.Globalization.NumberStyles.Float) * 1E+4).ToString("G"));
                }
                else
                {
                    CS.B = String.Format("    B(Specificheat)             {0}", paraArray[57]);
                }
                if (ValueNotEmpty(paraArray[56]))
                {
                    CS.C = String.Format("    C(Conduct.)                 {0}", (double.Parse(paraArray[56], System.Globalization.NumberStyles.Float) * 1E+5).ToString("G"));
                }
                else
                {
                    CS.C = String.Format("    C(Conduct.)                 {0}", paraArray[56]);
                }
                if (ValueNotEmpty(paraArray[55]))
                {
                    CS.E = String.Format("    E(density)                  {0}", (double.Parse(paraArray[55], System.Globalization.NumberStyles.Float) * 1E-3).ToString("G"));
                }
                else
                {
                    CS.E = String.Format("    E(density)                  {0}", paraArray[55]);
                }
                if (ValueNotEmpty(paraArray[29]))
                {
                    CS.G1 = String.Format("    G1(thermal-expan-normal)    {0}", (double.Parse(paraArray[29], System.Globalization.NumberStyles.Float) * 1E-4).ToString("G"));
                }
                else
                {
                    CS.G1 = String.Format("    G1(thermal-expan-normal)    {0}", paraArray[29]);
                }
                if (ValueNotEmpty(paraArray[30]))
                {
                    CS.G2 = String.Format("    G2(thermal-expan-parall)    {0}", (double.Parse(paraArray[30], System.Globalization.NumberStyles.Float) * 1E-4).ToString("G"));
                }
                else
                {
                    CS.G2 = String.Format("    G2(thermal-expan-parall)    {0}", paraArray[30]);
                }
                if (ValueNotEmpty(paraArray[5]))
                {
                    CS.H = String.Format("    H(Youngs)                   {0}", (double.Parse(paraArray[5], System.Globalization.NumberStyles.Float) * 1E+7).ToString("G"));
                }
                else
                {
                    CS.H = String.Format("    H(Youngs)                   {0}", paraArray[5]);
                }
                if (ValueNotEmpty(paraArray[0]))
                {
                    CS.L = String.Format("    L(Melt-flow-index)          {0}", double.Parse(paraArray[0], System.Globalization.NumberStyles.Float).ToString("G"));
                }
                else
                {
                    CS.L = String.Format("    L(Melt-flow-index)          {0}", paraArray[0]);
                }

                Campuslist.Add(CS);
            }

            sw.Close();
        }
               
        #endregion

        #region other region funtions
        public static bool ValueNotEmpty(string value) {
            // null, "*", " ", "-" and "" count as empty. Any other text, including "0" or a value
            // with spaces around it, counts as present.
            if (value == null) return false;
            if (value != "*" && value != " " && value != "-" && value != "") return true;
            return false;
        }

        /// <summary>
        /// True only when every entry is present. An empty array gives true, and a null entry gives
        /// false.
        /// </summary>
        public static bool ValueNotEmpty(string[] value)
        {
            for (int iLoop = 0; iLoop < value.Length; iLoop++)
            {
                if (value[iLoop] == null) return false;
                if (value[iLoop] == "*" || value[iLoop] == " " || value[iLoop] == "-" || value[iLoop] == "") return false;
            }
            return true;
        }

        public static bool ValueNotEmpty(string[] value, int idStart, int idEnd) {
            // Checks entries idStart to idEnd inclusive. An idEnd past the array gives false
            // instead of throwing.
            if (idEnd >= value.Length) return false;
            for (int iLoop = idStart; iLoop <= idEnd; iLoop++){
                if (value[iLoop] == null) return false;
                if (value[iLoop] == "*" || value[iLoop] == " " || value[iLoop] == "-" || value[iLoop] == "") return false;
            }
            return true;
        }

        public static string GetEmptyValIfNullStr(string str) {
            // Any empty value is replaced by one fixed numeric string, so output columns always
            // hold a number.
            if (!ValueNotEmpty(str)) {
                return "-9.999999e+99";
            }
            return str;
        }
        
        /// <summary>
        /// Finds the first occurrence of productname in DBSstring and slices that line and the 13
        /// lines after it into the record in the order product, A, B, C, D, E, F1, F2, G, H, I, J,
        /// K, L. With no match, every field stays null, and callers test Productname for null.
        /// </summary>
        public static SimpoeStruct FindSimpoeData(string productname) {
            int index;
            string tmp;
            SimpoeStruct SS = new SimpoeStruct();

            index = DBSstring.IndexOf(productname);
            if (index != -1)
            {
                // When the name is on the first line, LastIndexOf returns -1 and the slice starts
                // at 0, which is still correct.
                int preLineIndex = DBSstring.LastIndexOf("\n", index);
                int nextLineIndex = DBSstring.IndexOf("\n", index + 1);
                int temp1 = DBSstring.IndexOf("\n", nextLineIndex + 1);
                int temp2 = DBSstring.IndexOf("\n", temp1 + 1);
                int temp3 = DBSstring.IndexOf("\n", temp2 + 1);
                int temp4 = DBSstring.IndexOf("\n", temp3 + 1);
                int temp5 = DBSstring.IndexOf("\n", temp4 + 1);
                int temp6 = DBSstring.IndexOf("\n", temp5 + 1);
                int temp7 = DBSstring.IndexOf("\n", temp6 + 1);
                int temp8 = DBSstring.IndexOf("\n", temp7 + 1);
                int temp9 = DBSstring.IndexOf("\n", temp8 + 1);
                int temp10 = DBSstring.IndexOf("\n", temp9 + 1);
                int temp11 = DBSstring.IndexOf("\n", temp10 + 1);
                int temp12 = DBSstring.IndexOf("\n", temp11 + 1);
                int temp13 = DBSstring.IndexOf("\n", temp12 + 1);

                // Each length is the gap between newlines minus 2, so the character before each
                // newline is dropped. With CRLF line ends, which DBSstring keeps, that character
                // is the carriage return.
                tmp = DBSstring.Substring(preLineIndex + 1, nextLineIndex - preLineIndex - 2);
                SS.Productname = StringHelper.TrimToNext(tmp);
                tmp = DBSstring.Substring(nextLineIndex + 1, temp1 - nextLineIndex - 2);
                SS.A = StringHelper.TrimToNext(tmp);
                tmp = DBSstring.Substring(temp1 + 1, temp2 - temp1 - 2);
                SS.B = StringHelper.TrimToNext(tmp);
                tmp = DBSstring.Substring(temp2 + 1, temp3 - temp2 - 2);
                SS.C = StringHelper.TrimToNext(tmp);
                tmp = DBSstring.Substring(temp3 + 1, temp4 - temp3 - 2);
                SS.D = StringHelper.TrimToNext(tmp);
                tmp = DBSstring.Substring(temp4 + 1, temp5 - temp4 - 2);
                SS.E = StringHelper.TrimToNext(tmp);
                tmp = DBSstring.Substring(temp5 + 1, temp6 - temp5 - 2);
                SS.F1 = StringHelper.TrimToNext(tmp);
                tmp = DBSstring.Substring(temp6 + 1, temp7 - temp6 - 2);
                // F2 only has its leading white space trimmed, because an empty trim array means
                // white space.
                SS.F2 = tmp.TrimStart(new char[] { });
                tmp = DBSstring.Substring(temp7 + 1, temp8 - temp7 - 2);
                SS.G = StringHelper.TrimToNext(tmp);
                tmp = DBSstring.Substring(temp8 + 1, temp9 - temp8 - 2);
                SS.H = StringHelper.TrimToNext(tmp);
                tmp = DBSstring.Substring(temp9 + 1, temp10 - temp9 - 2);
                SS.I = StringHelper.TrimToNext(tmp);
                tmp = DBSstring.Substring(temp10 + 1, temp11 - temp10 - 2);
                SS.J = StringHelper.TrimToNext(tmp);
                tmp = DBSstring.Substring(temp11 + 1, temp12 - temp11 - 2);
                SS.K = StringHelper.TrimToNext(tmp);
                tmp = DBSstring.Substring(temp12 + 1, temp13 - temp12 - 2);
                SS.L = StringHelper.TrimToNext(tmp);
            }
            return SS;
        }

        #endregion

        #region Thomas
        //Load all Thomas data files and save them into ThomasList;
        private void ThomasToThomasHasDBS_Click(object sender, System.EventArgs e)
        {
            // The order matters: Thomas files are read, the DBS file is read into SimpoeList,
            // Thomas values are rescaled to the DBS units, the side-by-side listing is printed,
            // and the values are merged. The result is written to the DBS path with ".Thomas.DBS"
            // appended. Rescaling must come before both printing and merging, because both use the
            // rescaled strings.
            LoadThomasList();
            LoadSimpoeList();
            CorrectThomasListUNIT();
            PrintThomasHasDBS();
            OverwriteSimpoeListWithThomas();
            WriteSimpoeListToFile(DBConverter.Properties.Settings.Default.PolymerDBSpath + ".Thomas.DBS");
        }

        /// <summary>
        /// Writes the comment header, then every record's 18 lines (product line and A to P, with F
        /// in two lines). Each group's header line comes before its first record. The group size is
        /// the second integer scanned from that header, and cnt counts records until it reaches
        /// that size. A header giving 3 puts headers before records 0, 3 and 6 of three-record
        /// groups. The file ends with "#EOF", which ReadSimpoeFile's loop bound leaves unparsed.
        /// </summary>
        public void WriteSimpoeListToFile(string filepath) {
            int cnt = 0, numloop = 0;
            Scanning.Scanner SC = new Scanning.Scanner();
            ProgressbarHelper.SetValue(ref doingProgressBar, 0, SimpoeList.Count, ref doingLabel, "Writing DBS");
            StreamWriter SW = new StreamWriter(filepath, false);//second param is append or not
            SW.Write(PolymerDBSComment);
            foreach (SimpoeStruct item in SimpoeList)
            {
                if (cnt == 0)
                {
                    SW.WriteLine(item._Materialname);
                    // A null header leaves numloop unchanged, which is 0 at the start. With 0, cnt
                    // never returns to 0, so no further headers are written.
                    if (item._Materialname != null)
                        numloop = (int)(SC.Scan(item._Materialname, "{Int32} {Int32}")[1]);
                }
                SW.WriteLine(item.Productname);
                SW.WriteLine(item.A);
                SW.WriteLine(item.B);
                SW.WriteLine(item.C);
                SW.WriteLine(item.D);
                SW.WriteLine(item.E);
                SW.WriteLine(item.F1);
                SW.WriteLine(item.F2);
                SW.WriteLine(item.G);
                SW.WriteLine(item.H);
                SW.WriteLine(item.I);
                SW.WriteLine(item.J);
                SW.WriteLine(item.K);
                SW.WriteLine(item.L);
                SW.WriteLine(item.M);
                SW.WriteLine(item.N);
                SW.WriteLine(item.O);
                SW.WriteLine(item.P);

                cnt++;
                if (cnt == numloop)
                {
                    cnt = 0;
                }
                ProgressbarHelper.PerformStepEx(ref doingProgressBar, ref percentLabel);
            }
            SW.WriteLine("#EOF");
            SW.Close();
        }

        //use Thomas data to overwrite, for Simpoe data that not have Thomas data will let Simpoe data be all zero
        public void OverwriteSimpoeListWithThomas()
        {
            int indexOfSimpoeList;
            string tmp1, tmp2, tmp3;
            SimpoeStruct SS = new SimpoeStruct();

            ProgressbarHelper.SetValue(ref doingProgressBar, 0, ThomasList.Count, ref doingLabel, "Overwriting SimpoeList with Thomas");
            foreach (ThomasStruct o in ThomasList)
            {
                for (indexOfSimpoeList = 0; indexOfSimpoeList < SimpoeList.Count; indexOfSimpoeList++)
                {
                    // This is a substring test, so a short Thomas name can match a longer DBS
                    // product name that merely contains it.
                    if (SimpoeList[indexOfSimpoeList].Productname.IndexOf(o.Productname) != -1)
                    {
                        SS = SimpoeList[indexOfSimpoeList];
                        break;
                    }
                }

                //if found
                if (indexOfSimpoeList != SimpoeList.Count)
                {
                    // The loop leaves indexOfSimpoeList equal to the count only when nothing
                    // matched. A Thomas record without a match changes nothing.
                    if (ValueNotEmpty(o.Melttemp)) SS.Melttemp = o.Melttemp;
                    if (ValueNotEmpty(o.Moldtemp)) SS.Moldtemp = o.Moldtemp;
                    if (ValueNotEmpty(o.Ejecttemp)) SS.Ejecttemp = o.Ejecttemp;

                    tmp1 = StringHelper.GetFileldStringSlow(SS.Productname, '|', 0);
                    SS.Productname = tmp1 + "| " + SS.Melttemp + "    " + SS.Moldtemp + "    " + SS.Ejecttemp;

                    //B
                    if (ValueNotEmpty(o.B) && StringHelper.GetToken(SS.B, 2) == "1") SS.B = "     B    1   " + o.B;

                    //C
                    if (ValueNotEmpty(o.C) && StringHelper.GetToken(SS.C, 2) == "1") SS.C = "     C    1   " + o.C;

                    //D
                    if (ValueNotEmpty(o.D2prefer))
                    {
                        // The seven-value D form wins whenever all seven preferred values are
                        // present, because the array test requires every entry.
                        SS.D = "     D    7   " + StringHelper.StringArrayToString(o.D2prefer, "   ");
                    }
                    else if (ValueNotEmpty(o.D1) && StringHelper.GetToken(SS.D, 2) != "7")
                    {
                        // Otherwise, all five D1 values with a DBS line that is not already in the
                        // seven-value form give the eight-value form: the five values and then "
                        // 0   0   0".
                        SS.D = "     D    8   " + StringHelper.StringArrayToString(o.D1) + "   0   0   0";
                    }

                    //E
                    if (ValueNotEmpty(o.E2prefer))
                    {
                        // E works the same way. All 13 preferred values give the 13-value form;
                        // otherwise a present E1 replaces a DBS line that is not already in the
                        // 13-value form.
                        SS.E = "     E    13  " + StringHelper.StringArrayToString(o.E2prefer, "   ");
                    }
                    else if (ValueNotEmpty(o.E1) && StringHelper.GetToken(SS.E, 2) != "13")
                    {
                        SS.E = "     E    1   " + o.E1;
                    }

                    //G
                    if (ValueNotEmpty(o.G1) || ValueNotEmpty(o.G2)) {
                        // A missing half copies the present one, so the line always has two
                        // values. G1 "5" with G2 "-" gives "     G    2   5   5".
                        tmp1 = o.G1;
                        tmp2 = o.G2;
                        if (!ValueNotEmpty(tmp1)) {
                            tmp1 = tmp2;
                        } else if (!ValueNotEmpty(tmp2)) {
                            tmp2 = tmp1;
                        }
                        SS.G = "     G    2   " + tmp1 + "   " + tmp2;
                    }

                    //H
                    if (ValueNotEmpty(o.H1) || ValueNotEmpty(o.H2)) {
                        tmp1 = o.H1;
                        tmp2 = o.H2;
                        if (!ValueNotEmpty(tmp1)) {
                            tmp1 = tmp2;
                        } else if (!ValueNotEmpty(tmp2)) {
                            tmp2 = tmp1;
                        }
                        SS.H = "     H    2   " + tmp1 + "   " + tmp2;
                    }

                    //I
                    if (ValueNotEmpty(o.I1) || ValueNotEmpty(o.I2)) {
                        tmp1 = o.I1;
                        tmp2 = o.I2;
                        if (!ValueNotEmpty(tmp1)) {
                            tmp1 = tmp2;
                        } else if (!ValueNotEmpty(tmp2)) {
                            tmp2 = tmp1;
                        }
                        SS.I = "     I    2   " + tmp1 + "   " + tmp2;
                    }

                    //L
                    if (ValueNotEmpty(o.L))
                    {
                        SS.L = "     L    1   " + o.L;
                    }

                    SimpoeList[indexOfSimpoeList] = SS;
                }
                ProgressbarHelper.PerformStepEx(ref doingProgressBar, ref percentLabel);
            }
        }

        //print ThomasHasDBS file
        public void PrintThomasHasDBS()
        {
            // For each Thomas record that has a DBS match, writes the Thomas value padded to 60 or
            // 55 characters followed by the matching DBS line, so the two columns line up. The D7
            // and E13 lines carry only the Thomas values, since the DBS has no separate line for
            // them. The same substring match as the merge is used.
            ProgressbarHelper.SetValue(ref doingProgressBar, 0, ThomasList.Count, ref doingLabel, "Printing ThomasHasDBS");
            int indexOfThomasHasDBS;
            StreamWriter sw = new StreamWriter(DBConverter.Properties.Settings.Default.ThomasHasDBSpath, false);
            foreach (ThomasStruct t in ThomasList)
            {
                for (indexOfThomasHasDBS = 0; indexOfThomasHasDBS < SimpoeList.Count; indexOfThomasHasDBS++)
                {
                    if (SimpoeList[indexOfThomasHasDBS].Productname.IndexOf(t.Productname) != -1)
                    {
                        break;
                    }
                }
                //if found
                if (indexOfThomasHasDBS != SimpoeList.Count)
                {
                    sw.WriteLine(String.Format("{0, -60}", t.Materialname) + SimpoeList[indexOfThomasHasDBS]._Materialname);
                    sw.WriteLine(String.Format("{0, -60}", t.Productname) + SimpoeList[indexOfThomasHasDBS].Productname);
                    sw.WriteLine(String.Format("{0, -60}", t.Melttemp + "  " + t.Moldtemp + "  " + t.Ejecttemp) + SimpoeList[indexOfThomasHasDBS].Melttemp + "  " + SimpoeList[indexOfThomasHasDBS].Moldtemp + "  " + SimpoeList[indexOfThomasHasDBS].Ejecttemp);
                    sw.WriteLine(String.Format("{0, -55}", "(B1)  " + t.B) + SimpoeList[indexOfThomasHasDBS].B);
                    sw.WriteLine(String.Format("{0, -55}", "(C1)  " + t.C) + SimpoeList[indexOfThomasHasDBS].C);
                    sw.WriteLine(String.Format("{0, -55}", "(D8)  " + StringHelper.StringArrayToString(t.D1)) + SimpoeList[indexOfThomasHasDBS].D);
                    sw.WriteLine("(D7)  " + StringHelper.StringArrayToString(t.D2prefer));
                    sw.WriteLine(String.Format("{0, -55}", "(E1)  " + t.E1) + SimpoeList[indexOfThomasHasDBS].E);
                    sw.WriteLine("(E13) " + StringHelper.StringArrayToString(t.E2prefer));
                    sw.WriteLine(String.Format("{0, -55}", "(G1)  " + t.G1 + "   (G2)  " + t.G2) + SimpoeList[indexOfThomasHasDBS].G);
                    sw.WriteLine(String.Format("{0, -55}", "(H1)  " + t.H1 + "   (H2)  " + t.H2) + SimpoeList[indexOfThomasHasDBS].H);
                    sw.WriteLine(String.Format("{0, -55}", "(I1)  " + t.I1 + "   (I2)  " + t.I2) + SimpoeList[indexOfThomasHasDBS].I);
                    sw.WriteLine(String.Format("{0, -55}", "(L1)  " + t.L) + SimpoeList[indexOfThomasHasDBS].L);
                    sw.WriteLine("\n");
                }
                ProgressbarHelper.PerformStepEx(ref doingProgressBar, ref percentLabel);
            }
            sw.Close();
        }

        //change data's unit to simpoe's pattern
        public void CorrectThomasListUNIT()
        {
            // Multiplies selected Thomas values by the same factors the M readers use, so both
            // sources end up in one unit scale. The E2prefer indexes and factors (0, 1, 4, 5, 10
            // ×1000; 2, 6 ×10; 9, 12 ×0.1) follow the order of the 13-value E line built in
            // ReadMoldflowFile. Entries that are empty stay untouched.
            for (int tmpIndex = 0; tmpIndex < ThomasList.Count; tmpIndex++)
            {
                ThomasStruct TS = ThomasList[tmpIndex];
                if (ValueNotEmpty(TS.B)) TS.B = StringHelper.MultiplyDouble(TS.B, 1E+4, "G");//*E4
                if (ValueNotEmpty(TS.C)) TS.C = StringHelper.MultiplyDouble(TS.C, 1E+5, "G");//*E5
                if (ValueNotEmpty(TS.D1[0])) TS.D1[0] = StringHelper.MultiplyDouble(TS.D1[0], 10.0, "G");
                if (ValueNotEmpty(TS.D2prefer[0])) TS.D2prefer[0] = StringHelper.MultiplyDouble(TS.D2prefer[0], 10.0, "G");
                if (ValueNotEmpty(TS.D2prefer[5])) TS.D2prefer[5] = StringHelper.MultiplyDouble(TS.D2prefer[5], 10.0, "G");
                if (ValueNotEmpty(TS.E2prefer[0])) TS.E2prefer[0] = StringHelper.MultiplyDouble(TS.E2prefer[0], 1000.0, "G");
                if (ValueNotEmpty(TS.E2prefer[1])) TS.E2prefer[1] = StringHelper.MultiplyDouble(TS.E2prefer[1], 1000.0, "G");
                if (ValueNotEmpty(TS.E2prefer[2])) TS.E2prefer[2] = StringHelper.MultiplyDouble(TS.E2prefer[2], 10.0, "G");
                if (ValueNotEmpty(TS.E2prefer[4])) TS.E2prefer[4] = StringHelper.MultiplyDouble(TS.E2prefer[4], 1000.0, "G");
                // This one literal string lacks the 'e' of its exponent. It becomes "4.45e-7"
                // before scaling and ends up as "0.000445".
                if (TS.E2prefer[5] == "4.45-7") TS.E2prefer[5] = "4.45e-7";
                if (ValueNotEmpty(TS.E2prefer[5])) TS.E2prefer[5] = StringHelper.MultiplyDouble(TS.E2prefer[5], 1000.0, "G");
                if (ValueNotEmpty(TS.E2prefer[6])) TS.E2prefer[6] = StringHelper.MultiplyDouble(TS.E2prefer[6], 10.0, "G");
                if (ValueNotEmpty(TS.E2prefer[9])) TS.E2prefer[9] = StringHelper.MultiplyDouble(TS.E2prefer[9], 0.1, "G");
                if (ValueNotEmpty(TS.E2prefer[10])) TS.E2prefer[10] = StringHelper.MultiplyDouble(TS.E2prefer[10], 1000.0, "G");
                if (ValueNotEmpty(TS.E2prefer[12])) TS.E2prefer[12] = StringHelper.MultiplyDouble(TS.E2prefer[12], 0.1, "G");
                if (ValueNotEmpty(TS.H1)) TS.H1 = StringHelper.MultiplyDouble(TS.H1, 1E+7, "G");
                if (ValueNotEmpty(TS.H2)) TS.H2 = StringHelper.MultiplyDouble(TS.H2, 1E+7, "G");
                // The record is written back so the scalar fields change in the list, not only in
                // the local copy.
                ThomasList[tmpIndex] = TS;
            }
        }

        #region

        //load Simpoe DBS file
        public void LoadSimpoeList()
        {
            // The progress bar gets a single step because the whole file is read in one call.
            ProgressbarHelper.SetValue(ref doingProgressBar, 0, 1, ref doingLabel, "Loading Simpoe");
            SimpoeList.Clear();

            ReadSimpoeFile();

            ProgressbarHelper.PerformStepEx(ref doingProgressBar, ref percentLabel);
        }

        /// <summary>
        /// Parses the DBS file at PolymerDBSpath into SimpoeList. Carriage returns are erased,
        /// blank lines are dropped and the leading comment lines are kept. Each group then starts
        /// with a header line whose second scanned integer is its record count, followed by that
        /// many 18-line records. Each record keeps the group header in _Materialname and takes its
        /// three temperatures from tokens 1 to 3 of field 1 of the product line. GroupIndexList
        /// gets each group's start appended without being cleared, so callers that rebuild groups
        /// clear it themselves.
        /// </summary>
        public void ReadSimpoeFile() {
            SimpoeList.Clear();
            int cnt, iIndex;
            string tmp;
            string[] ss;
            SimpoeStruct OldSS = new SimpoeStruct();
            StreamReader sr = new StreamReader(DBConverter.Properties.Settings.Default.PolymerDBSpath);
            ss = StringHelper.Erase(sr.ReadToEnd(), "\r").Split(new char[] { '\n' }, StringSplitOptions.RemoveEmptyEntries);
            iIndex = 0;
            // A comment line is one whose second character is '*'. PolymerDBSComment starts anew
            // here; ReadTempSimpoeFile appends to it.
            PolymerDBSComment = "";
            while (ss[iIndex].IndexOf('*') == 1)
            {
                PolymerDBSComment += (ss[iIndex] + "\n");
                iIndex++;
            }
            // The loop stops while one line remains, so a trailing "#EOF" is never read as a group
            // header. A count larger than the lines left throws IndexOutOfRangeException.
            while (iIndex < ss.Length - 1)
            {
                Scanner sc = new Scanner();
                object[] sobj = sc.Scan(ss[iIndex], "{Int32} {Int32}");
                cnt = iIndex;
                iIndex++;
                // The start recorded is the list count before this group's records are added.
                GroupIndexList.Add(SimpoeList.Count);
                for (int ii = 0; ii < (int)sobj[1]; ii++) {
                    OldSS._Materialname = ss[cnt];
                    OldSS.Productname = ss[iIndex];
                    iIndex++;
                    tmp = StringHelper.GetFileldStringSlow(OldSS.Productname, '|', 1);
                    OldSS.Melttemp = StringHelper.GetToken(tmp, 1);
                    OldSS.Moldtemp = StringHelper.GetToken(tmp, 2);
                    OldSS.Ejecttemp = StringHelper.GetToken(tmp, 3);
                    OldSS.A = ss[iIndex];
                    iIndex++;
                    OldSS.B = ss[iIndex];
                    iIndex++;
                    OldSS.C = ss[iIndex];
                    iIndex++;
                    OldSS.D = ss[iIndex];
                    iIndex++;
                    OldSS.E = ss[iIndex];
                    iIndex++;
                    OldSS.F1 = ss[iIndex];
                    iIndex++;
                    OldSS.F2 = ss[iIndex];
                    iIndex++;
                    OldSS.G = ss[iIndex];
                    iIndex++;
                    OldSS.H = ss[iIndex];
                    iIndex++;
                    OldSS.I = ss[iIndex];
                    iIndex++;
                    OldSS.J = ss[iIndex];
                    iIndex++;
                    OldSS.K = ss[iIndex];
                    iIndex++;
                    OldSS.L = ss[iIndex];
                    iIndex++;
                    OldSS.M = ss[iIndex];
                    iIndex++;
                    OldSS.N = ss[iIndex];
                    iIndex++;
                    OldSS.O = ss[iIndex];
                    iIndex++;
                    OldSS.P = ss[iIndex];
                    iIndex++;
                    SimpoeList.Add(OldSS);
                }
            }
            sr.Close();
        }

        /// <summary>
        /// Reads a second DBS file in the same layout into TempSimpoeList. Its comment lines are
        /// added to PolymerDBSComment rather than replacing it, so a file written afterwards
        /// carries the comments of both files.
        /// </summary>
        public void ReadTempSimpoeFile(string filepath)
        {
            TempSimpoeList.Clear();
            int cnt, iIndex;
            string tmp;
            string[] ss;
            SimpoeStruct OldSS = new SimpoeStruct();
            StreamReader sr = new StreamReader(filepath);
            ss = StringHelper.Erase(sr.ReadToEnd(), "\r").Split(new char[] { '\n' }, StringSplitOptions.RemoveEmptyEntries);
            iIndex = 0;
            while (ss[iIndex].IndexOf('*') == 1)
            {
                PolymerDBSComment += (ss[iIndex] + "\n");
                iIndex++;
            }
            while (iIndex < ss.Length - 1)
            {
                Scanner sc = new Scanner();
                object[] sobj = sc.Scan(ss[iIndex], "{Int32} {Int32}");
                cnt = iIndex;
                iIndex++;
                TempGroupIndexList.Add(TempSimpoeList.Count);
                for (int ii = 0; ii < (int)sobj[1]; ii++)
                {
                    OldSS._Materialname = ss[cnt];
                    OldSS.Productname = ss[iIndex];
                    iIndex++;
                    tmp = StringHelper.GetFileldStringSlow(OldSS.Productname, '|', 1);
                    OldSS.Melttemp = StringHelper.GetToken(tmp, 1);
                    OldSS.Moldtemp = StringHelper.GetToken(tmp, 2);
                    OldSS.Ejecttemp = StringHelper.GetToken(tmp, 3);
                    OldSS.A = ss[iIndex];
                    iIndex++;
                    OldSS.B = ss[iIndex];
                    iIndex++;
                    OldSS.C = ss[iIndex];
                    iIndex++;
                    OldSS.D = ss[iIndex];
                    iIndex++;
                    OldSS.E = ss[iIndex];
                    iIndex++;
                    OldSS.F1 = ss[iIndex];
                    iIndex++;
                    OldSS.F2 = ss[iIndex];
                    iIndex++;
                    OldSS.G = ss[iIndex];
                    iIndex++;
                    OldSS.H = ss[iIndex];
                    iIndex++;
                    OldSS.I = ss[iIndex];
                    iIndex++;
                    OldSS.J = ss[iIndex];
                    iIndex++;
                    OldSS.K = ss[iIndex];
                    iIndex++;
                    OldSS.L = ss[iIndex];
                    iIndex++;
                    OldSS.M = ss[iIndex];
                    iIndex++;
                    OldSS.N = ss[iIndex];
                    iIndex++;
                    OldSS.O = ss[iIndex];
                    iIndex++;
                    OldSS.P = ss[iIndex];
                    iIndex++;
                    TempSimpoeList.Add(OldSS);
                }
            }
            sr.Close();
        }
        #endregion

        //load and read files for all Thomas
        public void LoadThomasList() {
            // Counts all files first so the progress maximum is known, then reads every file in
            // each subfolder of ThomasdataDir into a freshly cleared ThomasList.
            int ii;
            int cnt = 0;
            string[] name = Directory.GetDirectories(DBConverter.Properties.Settings.Default.ThomasdataDir);
            foreach (string t in name)
            {
                cnt += Directory.GetFiles(t).Length;
            }
            ProgressbarHelper.SetValue(ref doingProgressBar, 0, cnt, ref doingLabel, "Loading Thomas");
            ThomasList.Clear();
            for (ii = 0; ii < name.Length; ii++) {
                foreach (string file in Directory.GetFiles(name[ii])) {
                    ReadThomasFile(file);
                    ProgressbarHelper.PerformStepEx(ref doingProgressBar, ref percentLabel);
                }
            }
        }

        //Read Thomas file by filepath and add it to ThomasList
        public static void ReadThomasFile(string filepath)
        {
            string[] ss;
            StreamReader sr = new StreamReader(filepath);
            ss = StringHelper.Erase(sr.ReadToEnd(), "\r").Split('\n');
            sr.Close();
            if (ss.Length != 135) System.Windows.Forms.MessageBox.Show(String.Format("Read {0} error, the total number of line is not 135", filepath));
            ThomasStruct TS = new ThomasStruct();
            // The array sizes fix how many values each D and E line form carries: five for D1,
            // seven for D2prefer and 13 for E2prefer.
            TS.D1 = new string[5];
            TS.D2prefer = new string[7];
            TS.E2prefer = new string[13];
            TS.Productname = ss[0];
            TS.Companyname = ss[1];
            TS.Materialname = ss[2];
            TS.Melttemp = ss[17];
            TS.Moldtemp = ss[20];
            TS.Ejecttemp = ss[22];
            TS.B = ss[30];
            TS.C = ss[31];
            TS.D1[0] = ss[36];
            TS.D1[1] = ss[42];
            TS.D1[2] = ss[37];
            TS.D1[3] = ss[38];
            TS.D1[4] = ss[39];
            TS.D2prefer[0] = ss[45];
            TS.D2prefer[1] = ss[46];
            TS.D2prefer[2] = ss[47];
            TS.D2prefer[3] = ss[48];
            TS.D2prefer[4] = ss[49];
            TS.D2prefer[5] = ss[44];
            TS.D2prefer[6] = ss[43];
            TS.E1 = ss[34];
            TS.E2prefer[0] = ss[80];
            TS.E2prefer[1] = ss[81];
            TS.E2prefer[2] = ss[83];
            TS.E2prefer[3] = ss[84];
            TS.E2prefer[4] = ss[85];
            TS.E2prefer[5] = ss[86];
            TS.E2prefer[6] = ss[87];
            TS.E2prefer[7] = ss[88];
            TS.E2prefer[8] = ss[78];
            TS.E2prefer[9] = ss[79];
            TS.E2prefer[10] = ss[89];
            TS.E2prefer[11] = ss[90];
            TS.E2prefer[12] = ss[91];
            TS.G1 = ss[109];
            TS.G2 = ss[117];
            TS.H1 = ss[101];
            TS.H2 = ss[96];
            TS.I1 = ss[107];
            TS.I2 = ss[108];
            TS.L = ss[26];
            ThomasList.Add(TS);

        }

        #endregion

        #region viscosity data fitting
        private void CampusVisToCampusVisFitted_Click(object sender, System.EventArgs e)
        {
            // The viscosity files must be loaded before fitting, because VisDataFitting works only
            // on CampusVisList.
            LoadCampusVisList();
            VisDataFitting(true);
        }

        //read Campus viscosity file and data fitting
        public void VisDataFitting(bool bWriteFile) {
            // Runs a VisEqnT fit for every loaded curve. When bWriteFile is true, the result file
            // is deleted first and then, for each curve, the product name and one line of numbers
            // are appended: vZH1, TB1, SS1, 1 - 1/nR1 and a fixed 0. With nR1 = 4, the fourth
            // number is 0.75. With bWriteFile false, the fits run and their results are discarded.
            if (bWriteFile)
            {
                if (File.Exists(DBConverter.Properties.Settings.Default.CampusVisResultpath))
                {
                    File.Delete(DBConverter.Properties.Settings.Default.CampusVisResultpath);
                }
            }

            ProgressbarHelper.SetValue(ref doingProgressBar, 0, CampusVisList.Count, ref doingLabel, "Viscosity Data Fitting");

            foreach (VisStruct t in CampusVisList)
            {
                VisEqnT MyVis = new VisEqnT();
                MyVis.ReadFromArary(t.datasize, t.data);
                MyVis.Run();

                if (bWriteFile)
                {
                    // The file is reopened in append mode for each curve, so output written before
                    // an exception stays on disk.
                    StreamWriter sw = new StreamWriter(DBConverter.Properties.Settings.Default.CampusVisResultpath, true);
                    sw.WriteLine(t.Productname);
                    sw.WriteLine(MyVis.vZH1.ToString() + "  " + MyVis.TB1.ToString() + "  " + MyVis.SS1.ToString() + "  " + (1 - 1/MyVis.nR1).ToString()   + "  0\n");
                    sw.Close();
                }

                ProgressbarHelper.PerformStepEx(ref doingProgressBar, ref percentLabel);
            }
        }

        /// <summary>
        /// Reads every file in each subfolder of CampusVisdataDir into a freshly cleared
        /// CampusVisList, stepping the progress bar once per file.
        /// </summary>
        public void LoadCampusVisList()
        {
            int ii,iii;
            int cnt = 0;
            string[] name = Directory.GetDirectories(DBConverter.Properties.Settings.Default.CampusVisdataDir);
            string[] ss;


            foreach (string t in name)
            {
                cnt += Directory.GetFiles(t).Length;
            }
            ProgressbarHelper.SetValue(ref doingProgressBar, 0, cnt, ref doingLabel, "Loading CVisList");

            CampusVisList.Clear();

            for (ii = 0; ii < name.Length; ii++)
            {

                ss = Directory.GetFiles(name[ii]);
                for (iii = 0; iii < ss.Length; iii++)
                {
                    ReadCampusVisFile(ss[iii]);
                    ProgressbarHelper.PerformStepEx(ref doingProgressBar, ref percentLabel);
                }
            }
        }

        public void ReadCampusVisFile(string filepath) {
            int ii, linecount = 0;
            Scanner SC = new Scanner();
            string[] ss;

            StreamReader sr = new StreamReader(filepath);
            ss = StringHelper.Erase(sr.ReadToEnd(), "\r").Split('\n');

            VisStruct VS = new VisStruct();
            // The matrix has one row per file line, which is always enough because each row uses
            // at least one line.
            VS.data = new double[ss.Length, 3];
            VS.Productname = StringHelper.TrimToNextN(ss[1], 3);
            ii = 2;
            while (ii < ss.Length)
            {
                VS.data[linecount, 0] = Double.Parse(StringHelper.GetToken(ss[ii], 1),
                    System.Globalization.NumberStyles.Float);
                ii += 3;
                VS.data[linecount, 1] = Double.Parse(StringHelper.GetToken(ss[ii], 1),
                    System.Globalization.NumberStyles.Float);
                VS.data[linecount, 2] = Double.Parse(StringHelper.GetToken(ss[ii], 2),
                    System.Globalization.NumberStyles.Float);
                linecount++;
                ii++;
                while (StringHelper.GetToken(ss[ii], 2) != "degC")
                {
                    if (ss[ii] == "All data is subject to the producer's disclaimer.")
                    {
                        // The disclaimer line ends reading by pushing ii 100 lines further, past
                        // the end of any shorter file. The file must contain this line after its
                        // last block, or the inner loop runs past the array.
                        ii += 100;
                        break;
                    }
                    // A data line without its own temperature reuses the temperature of the row
                    // before it.
                    VS.data[linecount, 0] = VS.data[linecount - 1, 0];
                    VS.data[linecount, 1] = Double.Parse(StringHelper.GetToken(ss[ii], 1),
                        System.Globalization.NumberStyles.Float);
                    VS.data[linecount, 2] = Double.Parse(StringHelper.GetToken(ss[ii], 2),
                        System.Globalization.NumberStyles.Float);
                    linecount++;
                    ii++;
                }
            }
            // datasize is the number of rows filled. The rest of the matrix stays at zero, and
            // VisEqnT is given this count.
            VS.datasize = linecount;
            CampusVisList.Add(VS);
            sr.Close();
        }

        #endregion

        private void MainForm_FormClosed(object sender, System.Windows.Forms.FormClosedEventArgs e)
        {
            // The process ends as soon as the main window closes.
            System.Environment.Exit(System.Environment.ExitCode);
            
        }

        private void toolStripButton1_Click(object sender, System.EventArgs e)
        {
            // The dialog is modal and owned by this form.
            DataForm dataForm = new DataForm();
            dataForm.ShowDialog(this);
        }

        #region Moldflow Data Convert

        /// <summary>
        /// Converts each main file in a chosen folder into one record with ReadMoldflowFile. Files
        /// ending in "導性.txt" or "比熱.txt" are skipped, because ReadSpecificHeat and
        /// ReadConductivity open them through their main file's name. Records are sorted, grouped
        /// by consecutive equal Materialname, numbered and written as &lt;folder name&gt;.DBS in
        /// the parent of the chosen folder, so "...\data\PA" is written to "...\data\PA.DBS".
        /// </summary>
        private void MoldFlowDataToSimpoeData_Click(object sender, System.EventArgs e)
        {
            int i, cnt, numloop;
            string tmp1, tmp2;
            string[] files;
            List<int> cntList = new List<int>();
            if (this.folderBrowserDialog1.ShowDialog() == DialogResult.OK)
            {
                files = Directory.GetFiles(folderBrowserDialog1.SelectedPath);
                Helper.ProgressbarHelper.SetValue(ref doingProgressBar, 0, files.Length, ref doingLabel,"Reading m data");

                SimpoeList.Clear();
                for (i = 0; i < files.Length; i++) {
                    // Only the last six characters are compared, which is exactly one
                    // two-character suffix plus ".txt".
                    tmp1 = files[i].Substring(files[i].Length - 6, 6);
                    if (tmp1 == "導性.txt" || tmp1 == "比熱.txt") {
                        Helper.ProgressbarHelper.PerformStepEx(ref doingProgressBar, ref percentLabel);
                    } else {
                        informationlabel.Text = files[i];
                        ReadMoldflowFile(files[i]);
                        Helper.ProgressbarHelper.PerformStepEx(ref doingProgressBar, ref percentLabel);
                    }

                }

                SimpoeList.Sort(new SimpoeStructComparer());
                //build group list.
                tmp2 = SimpoeList[0].Materialname;
                // Grouping assumes the sort put equal material names next to each other. At least
                // one main file must have been read, or SimpoeList[0] throws.
                GroupIndexList.Clear();
                GroupIndexList.Add(0);
                for (i = 1; i < SimpoeList.Count; i++) {
                    if (SimpoeList[i].Materialname != tmp2) {
                        GroupIndexList.Add(i);
                        tmp2 = SimpoeList[i].Materialname;
                    }
                }
                // After the loop, i equals the count, so the list closes with the total. Materials
                // PA, PA, PC, PC, PC give GroupIndexList [0, 2, 5] and cntList [2, 3].
                GroupIndexList.Add(i);
                for (i = 1; i < GroupIndexList.Count; i++) {
                    cntList.Add(GroupIndexList[i] - GroupIndexList[i-1]);
                }

                cnt = 0;
                numloop = 0;
                for (i = 0; i < SimpoeList.Count; i++) { 
                    SimpoeStruct SS = SimpoeList[i];
                    // Every record gets a header holding the group number, the group size and its
                    // own temperatures. WriteSimpoeListToFile writes only the header of each
                    // group's first record, so that record's temperatures head the group.
                    SS._Materialname = (cnt+1) + "     " + cntList[cnt] + "      " + SS.Materialname + "           | " + SS.Melttemp + "    " + SS.Moldtemp + "    " + SS.Ejecttemp;
                    SS._Productname = "   " + (numloop+1) + "     " + SS.Productname + " / " + SS.Companyname + "       | " + SS.Melttemp + "    " + SS.Moldtemp + "    " + SS.Ejecttemp;
                    SS.Productname = SS._Productname;
                    
                    numloop++;
                    // Numbering restarts at each group. With starts [0, 2, 5], i = 1 meets 1 >= 2
                    // - 1, so the next record begins group 2 with number 1.
                    if (i >= GroupIndexList[cnt+1] - 1)
                    {
                        cnt++;
                        numloop = 0;
                    }
                    SimpoeList[i] = SS;
                }

                string prepath = StringHelper.LastLeftof(folderBrowserDialog1.SelectedPath, Path.DirectorySeparatorChar.ToString()) + Path.DirectorySeparatorChar;
                string temppath = StringHelper.LastRightof(folderBrowserDialog1.SelectedPath, Path.DirectorySeparatorChar.ToString()) + ".DBS";
                WriteSimpoeListToFile(prepath + temppath);
            }
        }

            

        /// <summary>
        /// Same flow as MoldFlowDataToSimpoeData_Click, but each main file is read with
        /// ReadMoldflowFile_ThermalSet.
        /// </summary>
        private void MoldFlowThermalSetDataToSimpoeData_Click(object sender, System.EventArgs e)
        {
            int i, cnt, numloop;
            string tmp1, tmp2;
            string[] files;
            List<int> cntList = new List<int>();
            if (this.folderBrowserDialog1.ShowDialog() == DialogResult.OK)
            {
                files = Directory.GetFiles(folderBrowserDialog1.SelectedPath);
                Helper.ProgressbarHelper.SetValue(ref doingProgressBar, 0, files.Length, ref doingLabel, "Reading m data");

                SimpoeList.Clear();
                for (i = 0; i < files.Length; i++) {
                    tmp1 = files[i].Substring(files[i].Length - 6, 6);
                    if (tmp1 == "導性.txt" || tmp1 == "比熱.txt")
                    {
                        Helper.ProgressbarHelper.PerformStepEx(ref doingProgressBar, ref percentLabel);
                    }
                    else
                    {
                        informationlabel.Text = files[i];
                        ReadMoldflowFile_ThermalSet(files[i]);
                        Helper.ProgressbarHelper.PerformStepEx(ref doingProgressBar, ref percentLabel);
                    }

                }

                SimpoeList.Sort(new SimpoeStructComparer());
                //build group list.
                tmp2 = SimpoeList[0].Materialname;
                GroupIndexList.Clear();
                GroupIndexList.Add(0);
                for (i = 1; i < SimpoeList.Count; i++) {
                    if (SimpoeList[i].Materialname != tmp2) {
                        GroupIndexList.Add(i);
                        tmp2 = SimpoeList[i].Materialname;
                    }
                }
                GroupIndexList.Add(i);
                for (i = 1; i < GroupIndexList.Count; i++) {
                    cntList.Add(GroupIndexList[i] - GroupIndexList[i - 1]);
                }

                cnt = 0;
                numloop = 0;
                for (i = 0; i < SimpoeList.Count; i++) {
                    SimpoeStruct SS = SimpoeList[i];
                    SS._Materialname = (cnt + 1) + "     " + cntList[cnt] + "      " + SS.Materialname + "           | " + SS.Melttemp + "    " + SS.Moldtemp + "    " + SS.Ejecttemp;
                    SS._Productname = "   " + (numloop + 1) + "     " + SS.Productname + " / " + SS.Companyname + "       | " + SS.Melttemp + "    " + SS.Moldtemp + "    " + SS.Ejecttemp;
                    SS.Productname = SS._Productname;

                    numloop++;
                    if (i >= GroupIndexList[cnt + 1] - 1)
                    {
                        cnt++;
                        numloop = 0;
                    }
                    SimpoeList[i] = SS;
                }

                string prepath = StringHelper.LastLeftof(folderBrowserDialog1.SelectedPath, Path.DirectorySeparatorChar.ToString()) + Path.DirectorySeparatorChar;
                string temppath = StringHelper.LastRightof(folderBrowserDialog1.SelectedPath, Path.DirectorySeparatorChar.ToString()) + ".DBS";
                WriteSimpoeListToFile(prepath + temppath);
            }
        }
        /// <summary>
        /// Read moldflow file and save to simpoe struct, and save to SimpoeList
        /// </summary>
        /// <param name="filepath"></param>
        public static void ReadMoldflowFile(string filepath)
        {
            // Builds one record from a main file read as non-blank lines. Blank lines are removed,
            // so the fixed indexes count only lines with text, and files with fewer than 64 such
            // lines are rejected with a message and add nothing. Values are multiplied by unit
            // factors and by a random factor. rnd.Next(-5, 5) returns -5 to 4, so rand runs from
            // 0.95 to 1.04; Next(-1, 1) gives 0.99 or 1.00, and Next(-2, 2) gives 0.98 to 1.01.
            double dTmp;
            int iTmp;
            string sTmp;
            double rand;
            string fileStrings;
            string[] fileArray;
            System.Random rnd = new Random();
            SimpoeStruct SS = new SimpoeStruct();
            StreamReader sr = new StreamReader(filepath);
            fileStrings = sr.ReadToEnd();
            fileStrings = StringHelper.Erase(fileStrings, "\r");
            fileArray = fileStrings.Split(new char[] { '\n' }, StringSplitOptions.RemoveEmptyEntries);
            sr.Close();
            if (fileArray.Length < 64) {
                MessageBox.Show(filepath + " file error, less than 64 line");
                return;
            }

            //Name & Temp
            rand = (100+rnd.Next(-5, 5))/100.0;
            SS.Productname = fileArray[1];
            SS.Companyname = fileArray[2];
            SS.Materialname = fileArray[3];
            // The three temperatures share one factor. The product line and group header built
            // later take them from here.
            SS.Melttemp = StringHelper.MultiplyDouble(fileArray[14], rand, "G");
            SS.Moldtemp = StringHelper.MultiplyDouble(fileArray[13], rand, "G");
            SS.Ejecttemp = StringHelper.MultiplyDouble(fileArray[20], rand, "G");

            //A
            rand = (100 + rnd.Next(-5, 5)) / 100.0;
            SS.A = "     A    1   " + StringHelper.MultiplyDouble(fileArray[33], rand, "G");

            //B, C
            SS.B = "     B    1   " + StringHelper.MultiplyDouble(ReadSpecificHeat(filepath), rand, "G");
            // B and C use the factor drawn for A. The companion files must exist next to the main
            // file, or the readers throw.
            SS.C = "     C    1   " + StringHelper.MultiplyDouble(ReadConductivity(filepath), rand, "G");

            //D
            rand = (100 + rnd.Next(-1, 1)) / 100.0;
            SS.D = "     D    7   " +
                StringHelper.MultiplyDouble(fileArray[26], 10.0 * rand, "G") + " " +
                StringHelper.MultiplyDouble(fileArray[27], 1.0 * rand, "G") + " " +
                StringHelper.MultiplyDouble(fileArray[28], 1.0 * rand, "G") + " " +
                StringHelper.MultiplyDouble(fileArray[29], 1.0 * rand, "G") + " " +
                StringHelper.MultiplyDouble(fileArray[30], 1.0 * rand, "G") + " " +
                StringHelper.MultiplyDouble(fileArray[25], 10.0, "G") + " " + //master
                StringHelper.MultiplyDouble(fileArray[24], 1.0 * rand, "G");

            //E
            rand = (100 + rnd.Next(-1, 1)) / 100.0;

            // Thirteen values, in the order CorrectThomasListUNIT assumes for its E2prefer
            // indexes, with factors ×1000, ×1000, ×10, ×1, ×1000, ×1000, ×10, ×1, ×1, ×0.1, ×1000,
            // ×1, ×0.1.
            SS.E = "     E    13  " + 
                StringHelper.MultiplyDouble(fileArray[44], 1000.0 * rand, "G") + " " +
                StringHelper.MultiplyDouble(fileArray[45], 1000.0 * rand, "G") + " " +
                StringHelper.MultiplyDouble(fileArray[46], 10.0 * rand, "G") + " " +
                StringHelper.MultiplyDouble(fileArray[47], 1.0 * rand, "G") + " " +
                StringHelper.MultiplyDouble(fileArray[48], 1000.0 * rand, "G") + " " +
                StringHelper.MultiplyDouble(fileArray[49], 1000.0 * rand, "G") + " " +
                StringHelper.MultiplyDouble(fileArray[50], 10.0 * rand, "G") + " " +
                StringHelper.MultiplyDouble(fileArray[51], 1.0 * rand, "G") + " " +
                StringHelper.MultiplyDouble(fileArray[42], 1.0 * rand, "G") + " " +
                StringHelper.MultiplyDouble(fileArray[43], 0.1 * rand, "G") + " " +
                StringHelper.MultiplyDouble(fileArray[52], 1000.0 * rand, "G") + " " +
                StringHelper.MultiplyDouble(fileArray[53], 1.0 * rand, "G") + " " +
                StringHelper.MultiplyDouble(fileArray[54], 0.1 * rand, "G");

            //F
            SS.F1 = "     F   -1";
            // The "-1" form marks a property with no values. It is used for F, J and K here, and
            // for L and M when they are not available.
            SS.F2 = "         -1";

            //G
            rand = (100 + rnd.Next(-5, 5)) / 100.0;
            SS.G = "     G    2   " +
                StringHelper.MultiplyDouble(fileArray[62], 1.0 * rand, "G") + " " +
                StringHelper.MultiplyDouble(fileArray[63], 1.0 * rand, "G");

            //H
            SS.H = "     H    2   " +
                StringHelper.MultiplyDouble(fileArray[57], 1E7 * rand, "G") + " " +
                StringHelper.MultiplyDouble(fileArray[58], 1E7 * rand, "G");

            //I
            SS.I = "     I    2   " +
                StringHelper.MultiplyDouble(fileArray[59], 1.0 * rand, "G") + " " +
                StringHelper.MultiplyDouble(fileArray[60], 1.0 * rand, "G");

            //J, K
            SS.J = "     J   -1";
            SS.K = "     K   -1";

            //L
            if (fileArray[38] == fileArray[37])
            {
                SS.L = "     L   -1";
            } else {
                SS.L = "     L    1   " + StringHelper.MultiplyDouble(fileArray[38], rand, "G");
            }
            //M 1 ** ** ** ** **
            //取得該筆資料M值判斷條件
            //是否是有補充材
            sTmp = fileArray[12];
            // The fill percentage is the last token before "Glass Fiber Filled". For "PA6 30.00%
            // Glass Fiber Filled", "30.00%" loses its "%", parses as 30, and gives "     M    1
            // 30". Any other shape of line gives "-1".
            iTmp = sTmp.IndexOf("Glass Fiber Filled");
            if (iTmp != -1)
            {
                sTmp = sTmp.Substring(0, iTmp);
                sTmp = StringHelper.LastGetToken(sTmp, 1);//取得百分比數字 例:20.00%
                if (sTmp.Substring(sTmp.Length - 1, 1) == "%")
                {
                    sTmp = sTmp.Substring(0, sTmp.Length - 1);
                    if (Double.TryParse(sTmp, out dTmp))
                    {
                        SS.M = "     M    1   " + dTmp.ToString();
                    }
                    else
                    {
                        SS.M = "     M   -1";
                    }
                }
                else
                {
                    SS.M = "     M   -1";
                }
            }
            else
            {
                SS.M = "     M   -1";
            }

            //N
            rand = (100 + rnd.Next(-2, 2)) / 100.0;
            // N, O and P each draw their own factor and are formatted by
            // MultiplyDouble_TrimDiditalN, whose last argument is 2, 4 and 1 respectively.
            SS.N = "     N    1   " + StringHelper.MultiplyDouble_TrimDiditalN(fileArray[23], 1.0*rand, "G", 2);

            //O
            rand = (100 + rnd.Next(-2, 2)) / 100.0;
            SS.O = "     O    1   " + StringHelper.MultiplyDouble_TrimDiditalN(fileArray[22], 1E7*rand, "G", 4);

            //P
            rand = (100 + rnd.Next(-2, 2)) / 100.0;
            SS.P = "     P    4   " +
                StringHelper.MultiplyDouble_TrimDiditalN(fileArray[18], 1.0 * rand, "G", 1) + " " +
                StringHelper.MultiplyDouble_TrimDiditalN(fileArray[17], 1.0 * rand, "G", 1) + " " +
                StringHelper.MultiplyDouble_TrimDiditalN(fileArray[16], 1.0 * rand, "G", 1) + " " +
                StringHelper.MultiplyDouble_TrimDiditalN(fileArray[15], 1.0 * rand, "G", 1);

            // A rejected file returns before this point, so SimpoeList only receives complete
            // records.
            SimpoeList.Add(SS);
        }

        /// <summary>
        /// Read moldflow file and save to simpoe struct, and save to SimpoeList
        /// </summary>
        /// <param name="filepath"></param>
        public static void ReadMoldflowFile_ThermalSet(string filepath)
        {
            double rand;
            string fileStrings;
            string[] fileArray;
            System.Random rnd = new Random();
            SimpoeStruct SS = new SimpoeStruct();
            StreamReader sr = new StreamReader(filepath);
            fileStrings = sr.ReadToEnd();
            fileStrings = StringHelper.Erase(fileStrings, "\r");
            fileArray = fileStrings.Split(new char[] { '\n' }, StringSplitOptions.RemoveEmptyEntries);
            sr.Close();
            if (fileArray.Length < 64) {
                MessageBox.Show(filepath + " file error, less than 64 line");
                return;
            }

            //Name & Temp
            rand = (100 + rnd.Next(-5, 5)) / 100.0;
            SS.Productname = fileArray[1];
            SS.Companyname = fileArray[2];
            SS.Materialname = fileArray[3];
            SS.Melttemp = StringHelper.MultiplyDouble(fileArray[10], rand, "G");
            SS.Moldtemp = StringHelper.MultiplyDouble(fileArray[13], rand, "G");
            SS.Ejecttemp = "0";

            //A
            rand = (100 + rnd.Next(-5, 5)) / 100.0;
            // A factor is drawn here even though A is fixed, because B and C below use it.
            SS.A = "     A    1   " + "0";

            //B, C
            SS.B = "     B    1   " + StringHelper.MultiplyDouble(ReadSpecificHeat(filepath), rand, "G");
            SS.C = "     C    1   " + StringHelper.MultiplyDouble(ReadConductivity(filepath), rand, "G");

            //D
            rand = (100 + rnd.Next(-1, 1)) / 100.0;
            SS.D = "     D    7   " +
                StringHelper.MultiplyDouble(fileArray[19], 10.0 * rand, "G") + " " +
                StringHelper.MultiplyDouble(fileArray[20], 1.0 * rand, "G") + " " +
                StringHelper.MultiplyDouble(fileArray[18], 10.0 * rand, "G") + " " +
                StringHelper.MultiplyDouble(fileArray[17], 1.0 * rand, "G") + " " +
                "0.17" + " " +
                StringHelper.MultiplyDouble(fileArray[21], 1.0, "G") + " " + //master
                StringHelper.MultiplyDouble(fileArray[22], 1.0 * rand, "G");

            //E
            rand = (100 + rnd.Next(-1, 1)) / 100.0;

            if (fileArray[34] == fileArray[35])
            {
                SS.E = "     E    1   " + StringHelper.MultiplyDouble(fileArray[24], 1.0 * rand, "G");
            } else {
                SS.E = "     E    10  " + 
                    StringHelper.MultiplyDouble(fileArray[37], 1000.0 * rand, "G") + " " +
                    StringHelper.MultiplyDouble(fileArray[38], 1000.0 * rand, "G") + " " +
                    StringHelper.MultiplyDouble(fileArray[39], 10.0 * rand, "G") + " " +
                    StringHelper.MultiplyDouble(fileArray[40], 1.0 * rand, "G") + " " +
                    StringHelper.MultiplyDouble(fileArray[41], 1000.0 * rand, "G") + " " +
                    StringHelper.MultiplyDouble(fileArray[42], 1000.0 * rand, "G") + " " +
                    StringHelper.MultiplyDouble(fileArray[43], 10.0 * rand, "G") + " " +
                    StringHelper.MultiplyDouble(fileArray[44], 1.0 * rand, "G") + " " +
                    StringHelper.MultiplyDouble(fileArray[35], 1.0 * rand, "G") + " " + 
                    StringHelper.MultiplyDouble(fileArray[36], 0.1 * rand, "G");
            }

            //F
            SS.F1 = "     F   -1";
            SS.F2 = "         -1";

            //G
            rand = (100 + rnd.Next(-5, 5)) / 100.0;
            SS.G = "     G    2   " +
                StringHelper.MultiplyDouble(fileArray[62], 1.0 * rand, "G") + " " +
                StringHelper.MultiplyDouble(fileArray[63], 1.0 * rand, "G");

            //H
            SS.H = "     H    2   " +
                StringHelper.MultiplyDouble(fileArray[57], 1E7 * rand, "G") + " " +
                StringHelper.MultiplyDouble(fileArray[58], 1E7 * rand, "G");

            //I
            SS.I = "     I    2   " +
                StringHelper.MultiplyDouble(fileArray[59], 1.0 * rand, "G") + " " +
                StringHelper.MultiplyDouble(fileArray[60], 1.0 * rand, "G");

            //J
            SS.J = "     J    6   " +
                StringHelper.MultiplyDouble(fileArray[29], 1.0 * rand, "G") + " " +
                StringHelper.MultiplyDouble(fileArray[30], 1.0 * rand, "G") + " " +
                StringHelper.MultiplyDouble(fileArray[31], 1.0 * rand, "G") + " " +
                StringHelper.MultiplyDouble(fileArray[32], 1.0 * rand, "G") + " " +
                StringHelper.MultiplyDouble(fileArray[33], 1.0 * rand, "G") + " " +
                StringHelper.MultiplyDouble(fileArray[34], 1.0 * rand, "G");

            //K
            SS.K = "     K   -1";

            //L
            SS.L = "     L   -1";
            //M
            SS.M = "     M   -1";

            //N, O
            SS.N = "     N   -1";
            SS.O = "     O   -1";

            //P
            rand = (100 + rnd.Next(-2, 2)) / 100.0;
            SS.P = "     P    4   " +
                StringHelper.MultiplyDouble_TrimDiditalN(fileArray[12], 1.0 * rand, "G", 1) + " " +
                StringHelper.MultiplyDouble_TrimDiditalN(fileArray[11], 1.0 * rand, "G", 1) + " " +
                StringHelper.MultiplyDouble_TrimDiditalN(fileArray[15], 1.0 * rand, "G", 1) + " " +
                StringHelper.MultiplyDouble_TrimDiditalN(fileArray[14], 1.0 * rand, "G", 1);

            SimpoeList.Add(SS);
        }

        /// <summary>
        /// Read moldflow Specific Heat file and return average of moldflow specific heat
        /// </summary>
        /// <param name="filepath"></param>
        /// <returns></returns>
        public static string ReadSpecificHeat(string filepath)
        {
            // Opens the companion file whose name is the main path with "_比熱" inserted before its
            // last four characters (the extension). It averages the third token of every non-blank
            // line after the first and multiplies by 1E+4. Values 2.0, 2.2 and 2.4 average 2.2 and
            // give "22000". A file with only its first line divides 0 by 0 and returns NaN.
            int cnt;
            double output = 0, temp;
            string[] ss;
            filepath = filepath.Insert(filepath.Length-4, "_比熱");
            StreamReader sr = new StreamReader(filepath);
            ss = StringHelper.Erase(sr.ReadToEnd(), "\r").Split(new char[] { '\n' }, StringSplitOptions.RemoveEmptyEntries);
            sr.Close();
            for (cnt = 1; cnt < ss.Length; cnt++)
            {
                temp = Double.Parse(StringHelper.GetToken(ss[cnt], 3), System.Globalization.NumberStyles.Float);
                output += temp;
            }
            output = (output / (ss.Length - 1)) * 1E+4;
            return output.ToString("G");
        }

        /// <summary>
        /// Read moldflow Conductivity file and return average of moldflow Conductivitye
        /// </summary>
        /// <param name="filepath"></param>
        /// <returns></returns>
        public static string ReadConductivity(string filepath) {
            // Same as ReadSpecificHeat, using the "_導性" companion and ×1E+5, so an average of 0.2
            // gives "20000".
            int cnt;
            double output = 0, temp;
            string[] ss;
            filepath = filepath.Insert(filepath.Length - 4, "_導性");
            StreamReader sr = new StreamReader(filepath);
            ss = StringHelper.Erase(sr.ReadToEnd(), "\r").Split(new char[] { '\n' }, StringSplitOptions.RemoveEmptyEntries);
            sr.Close();
            for (cnt = 1; cnt < ss.Length; cnt++) {
                temp = Double.Parse(StringHelper.GetToken(ss[cnt], 3), System.Globalization.NumberStyles.Float);
                output += temp;
            }
            output = (output / (ss.Length - 1)) * 1E+5;
            return output.ToString("G");
        }
        #endregion

        /// <summary>
        /// Loads the DBS records, rebuilds the group starts with a closing count, and compares
        /// every record with each later one using MatchsMaker on upper-cased names with markers
        /// erased. Pairs scoring above 0.93 after adjustment are written to a fixed output file,
        /// with each side's group header text, name, and second tokens of its D and E lines. The
        /// printed score is the unadjusted matcher score.
        /// </summary>
        private void FindSimilarProduct_Click(object sender, System.EventArgs e)
        {
            int i, ii;
            int cnt = 0;
            string tmp1;
            List<int> cntList = new List<int>();
            LoadSimpoeList();
            tmp1 = SimpoeList[0].Materialname;
            GroupIndexList.Clear();
            GroupIndexList.Add(0);
            for (i = 1; i < SimpoeList.Count; i++) {
                if (SimpoeList[i].Materialname != tmp1) {
                    GroupIndexList.Add(i);
                    tmp1 = SimpoeList[i].Materialname;
                }
            }
            GroupIndexList.Add(i);
            for (i = 1; i < GroupIndexList.Count; i++) {
                cntList.Add(GroupIndexList[i] - GroupIndexList[i - 1]);
            }
            // The progress maximum is n(n+1)/2 for n records, while the loops step once per pair.
            Helper.ProgressbarHelper.SetValue(ref doingProgressBar, 0, (SimpoeList.Count*(SimpoeList.Count+1))/2, ref doingLabel, "Find Similar Product");
            StreamWriter sw = new StreamWriter(@"D:\Similar Product.txt", false);//second param is append or not

            for (i = 0; i < SimpoeList.Count; i++)
            {
                for (ii = i+1; ii < SimpoeList.Count; ii++)
                {
                    // cnt follows the group of record i. When i first passes a group start, a
                    // blank line separates the groups, except before the first one. With starts
                    // [0, 2, 5], i = 0 raises cnt to 1 silently and i = 2 (3 > 2) writes a blank
                    // line.
                    if (i+1 > GroupIndexList[cnt]) {
                        if (cnt != 0) sw.WriteLine("");
                        cnt++;
                    }

                    if (i == ii) continue;

                    // Only the part of the product line before its last '|' is compared, so the
                    // temperatures do not affect the score.
                    string word1 = StringHelper.LastLeftof(StringHelper.TrimToNext(SimpoeList[i].Productname), "|").ToUpper();
                    string word2 = StringHelper.LastLeftof(StringHelper.TrimToNext(SimpoeList[ii].Productname), "|").ToUpper();

                    // "(?)" is erased before "?", so its brackets go with it. In the reverse
                    // order, "()" would remain in the name.
                    string rword1 = StringHelper.Erase(StringHelper.Erase(StringHelper.Erase(StringHelper.Erase(StringHelper.Erase(word1, "(P)"), "*"), "!"), "(?)"),"?");
                    word2 = StringHelper.Erase(word2, "(P)");
                    word2 = StringHelper.Erase(word2, "*");
                    word2 = StringHelper.Erase(word2, "!");
                    word2 = StringHelper.Erase(word2, "(?)");
                    word2 = StringHelper.Erase(word2, "?");
                    MatchsMaker matcher = new MatchsMaker(rword1, word2);

                    // A different last word lowers the score by 0.04. Two names scoring 0.95 whose
                    // final words differ fall to 0.91 and are not listed.
                    string tmpword1 = StringHelper.LastGetToken(rword1, 1);
                    string tmpword2 = StringHelper.LastGetToken(word2, 1);
                    float score = matcher.Score;
                    if (tmpword1 != tmpword2)
                    {
                        score -= 0.04f;
                    }

                    if (score > 0.93)
                    {
                        sw.WriteLine(
                            String.Format("{0, -15}", 
                                StringHelper.LastLeftof(
                                    StringHelper.TrimToNextN(
                                        SimpoeList[i]._Materialname, 2), 
                                "|").Trim()) +
                            String.Format("{0, -80}", 
                                StringHelper.LastLeftof(SimpoeList[i].Productname, "|").Trim()) +
                            String.Format("{0, -5}", 
                                StringHelper.GetToken(SimpoeList[i].D, 2)) + 
                                String.Format("{0, -5}", StringHelper.GetToken(SimpoeList[i].E, 2)) +
                            String.Format("{0, -15}", 
                                StringHelper.LastLeftof(
                                    StringHelper.TrimToNextN(
                                        SimpoeList[ii]._Materialname, 2), 
                                "|").Trim()) +
                            String.Format("{0, -80}", 
                                StringHelper.LastLeftof(
                                    SimpoeList[ii].Productname, 
                                "|").Trim()) +
                            String.Format("{0, -5}", 
                                StringHelper.GetToken(SimpoeList[ii].D, 2)) + 
                                String.Format("{0, -5}", StringHelper.GetToken(SimpoeList[ii].E, 2)) + 
                            "  " + matcher.Score.ToString());
                        
                    }
                    Helper.ProgressbarHelper.PerformStepEx(ref doingProgressBar, ref percentLabel);    
                }
            }
            sw.Close();
        }

        private void doingLabel_Click(object sender, EventArgs e)
        {

        }

        private void ReplaceSimpoeData_Click(object sender, EventArgs e)
        {
            int ii;
            int cnt1 = 0;
            int cnt2 = 0;
            int cnt3 = 0;

            DialogResult result = openFileDialog1.ShowDialog();

            if (result == DialogResult.OK)
            {
                string filename = openFileDialog1.FileName;
                // The main file is reread so its records can be matched. The second file's comment
                // lines are then added to PolymerDBSComment by ReadTempSimpoeFile.
                ReadSimpoeFile();
                ReadTempSimpoeFile(filename);
                List<SimpoeStruct> replacedList = new List<SimpoeStruct>();
                List<bool> replacedFlags = new List<bool>();
                for (ii = 0; ii < SimpoeList.Count; ii++)
                {
                    replacedFlags.Add(false);
                }
                Helper.ProgressbarHelper.SetValue(ref doingProgressBar, 0, TempSimpoeList.Count, ref doingLabel, "Replace Simpoe");
                foreach (SimpoeStruct t in TempSimpoeList)
                {
                    // The second file's name is normalised: field 0, TrimToNext, the part before
                    // "/", upper case, single spaces and trimmed. This way "abc  123 / X" compares
                    // as "ABC 123".
                    string pname = StringHelper.GetFileldStringSlow(t.Productname, '|', 0);
                    pname = StringHelper.TrimToNext(pname);
                    if (pname.IndexOf("/") != -1) pname = StringHelper.Leftof(pname, "/");
                    pname = pname.ToUpper();
                    pname = StringHelper.CompressSpace(pname);
                    pname = pname.Trim();
                    double trash;
                    //纯数字，抛弃
                    if (Double.TryParse(pname, out trash)) continue;
                    // An exact match ends the search and clears any earlier ambiguity. Otherwise
                    // the first two main names that contain the key are recorded. For the key "ABC
                    // 123", both "ABC 1234" and "ABC 123 GF" contain it, so the key is left
                    // ambiguous unless a later name is exactly "ABC 123".
                    int foundIndex = -1, secondFoundIndex = -1;
                    for (ii = 0; ii < SimpoeList.Count; ii++)
                    {
                        string productName = SimpoeList[ii].Productname;
                        // Main names are cut after "/" and before their last '|', then normalised
                        // the same way before the comparison.
                        productName = StringHelper.Rightof(productName, "/");
                        productName = productName.ToUpper();
                        productName = StringHelper.CompressSpace(productName);
                        productName = productName.Trim();
                        if (productName.LastIndexOf("|") != -1) 
                            productName = StringHelper.LastLeftof(productName, "|");
                        productName = productName.Trim();
                        if (productName == pname)
                        {
                            foundIndex = ii;
                            secondFoundIndex = -1;
                            break;
                        }
                        if (productName.IndexOf(pname) != -1)
                        {
                            if (foundIndex == -1)
                            {
                                foundIndex = ii;
                            }
                            else if (secondFoundIndex == -1)
                            {
                                secondFoundIndex = ii;
                            }
                        }
                    }
                    // Only an exact match or a single containing match counts as found. Ambiguous
                    // keys and keys with no match are counted but change nothing.
                    if (foundIndex != -1 && secondFoundIndex == -1)
                    {
                        //覆盖Simpoe
                        SimpoeStruct replacedSS = SimpoeList[foundIndex];
                        replacedSS.M = t.M;
                        replacedSS.N = t.N;
                        replacedSS.O = t.O;
                        replacedSS.P = t.P;
                        SimpoeList[foundIndex] = replacedSS;
                        cnt1++;
                        // The record stored here is the one from the second file, unchanged. The
                        // M, N, O and P copy into SimpoeList is discarded when the list is cleared
                        // below.
                        replacedList.Add(t);
                        replacedFlags[foundIndex] = true;
                    }
                    else if (foundIndex != -1 && secondFoundIndex != -1)
                    {
                        cnt2++;
                    }
                    else if (foundIndex == -1 && secondFoundIndex == -1)
                    {
                        cnt3++;
                    }
                    Helper.ProgressbarHelper.PerformStepEx(ref doingProgressBar, ref percentLabel);
                }
                string filename2 = filename + ".Simpoe.DBS";

                // The output is written as a single group holding every record that matched. Each
                // record's own header line still decides where WriteSimpoeListToFile writes
                // headers.
                GroupIndexList.Clear();
                GroupIndexList.Add(0);
                GroupIndexList.Add(replacedList.Count);
                SimpoeList.Clear();
                for (ii = 0; ii < replacedList.Count; ii++)
                {
                    SimpoeList.Add(replacedList[ii]);
                }
                // Only the number of written records is shown. The output path is the chosen
                // file's path with ".Simpoe.DBS" appended.
                MessageBox.Show(replacedList.Count.ToString());
                WriteSimpoeListToFile(filename2);
            }
        }
    }
}
