using System.Drawing;
using System.Windows.Forms;

namespace DBConverter
{
    /// <summary>
    /// A Label drawn with a transparent background, so the picture under it shows through.
    /// </summary>
    public class TransparentLabel : Label
    {
        public TransparentLabel()
        {
            this.SetStyle(ControlStyles.SupportsTransparentBackColor, true);
            this.BackColor = Color.Transparent;
        }
    }
}
