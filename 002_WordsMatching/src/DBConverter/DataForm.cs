/*
 * An empty 400 by 300 dialog with no controls; its constructor only runs the designer layout.
 */
using System.Windows.Forms;

namespace DBConverter
{
    /// <summary>
    /// The dialog of the toolbar button.
    /// </summary>
    public class DataForm : System.Windows.Forms.Form
    {
        public DataForm()
        {
            InitializeComponent();
        }

        #region Windows Form Designer generated code
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // DataForm
            // 
            this.ClientSize = new System.Drawing.Size(400, 300);
            this.Name = "DataForm";
            this.Text = "DataForm";
            this.ResumeLayout(false);
        }
        #endregion
    }
}
