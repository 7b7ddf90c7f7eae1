/*
 * A fixed dialog with an OK button and two drop-down lists, one of viscosity and one of pvT model
 * names. Each list shows only the names whose flag, at the same index, is set. When the form
 * loads, each list is refilled, and whenever a list's selection changes the chosen text is copied
 * into a public string. The caller reads those strings after the dialog closes.
 */
using System;
using System.Windows.Forms;

namespace DBConverter
{
    /// <summary>
    /// Lets the user choose one viscosity and one pvT model among those whose cells are filled.
    /// MainApp marks the filled ones in m_bVis and m_bPvt and reads the choice from m_sVistext and
    /// m_sPvttext.
    /// </summary>
    public class SelectTypeForm : System.Windows.Forms.Form
    {
        private static readonly string[] VisNames = {
            "Newton Fluid", "Power Law (3 constants)", "Cross-Arrhenius (5 constants)", "Cross-Arrhenius (6 constants)",
            "Cross-WLF constants(7 constants)", "Campus Careeau WLF(8 constants)", "Newton Fluid(Thermoset)",
            "Reactive Model(5 constants)", "Macosko model(7 constants)", "Viscosity input data(data fit)" };
        private static readonly string[] PvtNames = {
            "Costant Density", "Spencer Gilmore(3 constants)", "Tait Equation (10 constants)", "Tait Equation (13 constants)",
            "pvT input data(data fit)" };

        /// <summary>
        /// m_bVis[i] stands for VisNames[i]. FillList indexes the flags by name position, so each
        /// array must be at least as long as its name list, 10 and 5.
        /// </summary>
        public bool[] m_bVis = new bool[10];
        public bool[] m_bPvt = new bool[5];
        public string m_sVistext = "";
        public string m_sPvttext = "";

        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.ComboBox comboBoxVis;
        private System.Windows.Forms.ComboBox comboBoxPvt;
        /// <summary>
        /// The button's DialogResult closes the dialog with OK; it is also the AcceptButton, so
        /// Enter does the same.
        /// </summary>
        private System.Windows.Forms.Button buttonOK;

        public SelectTypeForm()
        {
            InitializeComponent();
        }

        #region Windows Form Designer generated code
        private void InitializeComponent()
        {
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.comboBoxVis = new System.Windows.Forms.ComboBox();
            this.comboBoxPvt = new System.Windows.Forms.ComboBox();
            this.buttonOK = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.Location = new System.Drawing.Point(12, 15);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(80, 20);
            this.label1.Text = "Viscosity";
            // 
            // label2
            // 
            this.label2.Location = new System.Drawing.Point(12, 50);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(80, 20);
            this.label2.Text = "pvT";
            // 
            // comboBoxVis
            // 
            this.comboBoxVis.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxVis.Location = new System.Drawing.Point(98, 12);
            this.comboBoxVis.Name = "comboBoxVis";
            this.comboBoxVis.Size = new System.Drawing.Size(250, 21);
            this.comboBoxVis.TabIndex = 0;
            this.comboBoxVis.SelectedIndexChanged += new System.EventHandler(this.comboBoxVis_SelectedIndexChanged);
            // 
            // comboBoxPvt
            // 
            this.comboBoxPvt.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxPvt.Location = new System.Drawing.Point(98, 47);
            this.comboBoxPvt.Name = "comboBoxPvt";
            this.comboBoxPvt.Size = new System.Drawing.Size(250, 21);
            this.comboBoxPvt.TabIndex = 1;
            this.comboBoxPvt.SelectedIndexChanged += new System.EventHandler(this.comboBoxPvt_SelectedIndexChanged);
            // 
            // buttonOK
            // 
            this.buttonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.buttonOK.Location = new System.Drawing.Point(273, 85);
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Size = new System.Drawing.Size(75, 25);
            this.buttonOK.TabIndex = 2;
            this.buttonOK.Text = "OK";
            // 
            // SelectTypeForm
            // 
            this.AcceptButton = this.buttonOK;
            this.ClientSize = new System.Drawing.Size(360, 122);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.comboBoxVis);
            this.Controls.Add(this.comboBoxPvt);
            this.Controls.Add(this.buttonOK);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "SelectTypeForm";
            this.Text = "Select Type";
            this.Load += new System.EventHandler(this.SelectTypeForm_Load);
            this.ResumeLayout(false);
        }
        #endregion

        /// <summary>
        /// Lists the available models of each family and selects the first one, which sets the
        /// two strings; a family with none keeps "".
        /// </summary>
        public void SelectTypeForm_Load(object sender, EventArgs e)
        {
            FillList(comboBoxVis, VisNames, m_bVis);
            FillList(comboBoxPvt, PvtNames, m_bPvt);
        }

        private static void FillList(ComboBox list, string[] names, bool[] available)
        {
            list.Items.Clear();
            for (int i = 0; i < names.Length; i++)
            {
                // Unflagged names drop out of the list. With only m_bVis[2] and m_bVis[5] set,
                // position 0 is the 5-constant Cross-Arrhenius model and position 1 the 8-constant
                // model, which is why the handlers store text, not index.
                if (available[i]) list.Items.Add(names[i]);
            }
            if (list.Items.Count > 0) list.SelectedIndex = 0;
        }

        private void comboBoxVis_SelectedIndexChanged(object sender, EventArgs e)
        {
            m_sVistext = (string)comboBoxVis.SelectedItem;
        }

        private void comboBoxPvt_SelectedIndexChanged(object sender, EventArgs e)
        {
            m_sPvttext = (string)comboBoxPvt.SelectedItem;
        }
    }
}
