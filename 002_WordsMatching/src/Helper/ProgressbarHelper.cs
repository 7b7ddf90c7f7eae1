/*
 * Drives a ToolStripProgressBar and optional status labels from work running on the UI thread.
 * SetValue sets range, position and caption; PerformStepEx advances a step, shows the percent done
 * and pumps window messages so the form keeps repainting between steps.
 */
using System;

using System.Windows.Forms;
using System.Reflection;

namespace Helper
{
    public class ProgressbarHelper
    {
        static object missing = Missing.Value;
        
        // 设置Toolstrip的ProgressBar
        public static void SetValue(ref ToolStripProgressBar progressbar, int Value, int Maximum, ref ToolStripStatusLabel doinglabel, string labeltext)
        {
            // The new Maximum is applied first, so Value is checked against the new range.
            progressbar.Maximum = Maximum;
            progressbar.Value = Value;
            if (doinglabel != null) doinglabel.Text = labeltext;
        }

        public static void SetValue(ref ToolStripProgressBar progressbar, int Value, int Maximum)
        {
            // A ref argument must be a variable, so null reaches the full overload through this
            // local, and that overload then skips the caption.
            ToolStripStatusLabel doinglabel = null;
            SetValue(ref progressbar, Value, Maximum, ref doinglabel, "");
        }

        // 增加过程
        public static void PerformStepEx(ref ToolStripProgressBar progressbar, ref ToolStripStatusLabel percentlabel)
        {
            // PerformStep adds Step to Value, stopping at Maximum; the percent below is truncated
            // to two decimals, e.g. Value 1 of Maximum 3 gives 3333.33, cut to 3333, shown as
            // 33.33.
            progressbar.PerformStep();   // 增加１个

            // 显示进度，表示正在处理
            if (percentlabel != null) percentlabel.Text = Convert.ToString((int)((double)progressbar.Value / progressbar.Maximum * 10000) / 100d);   // 显示进度

            // Others Process
            Application.DoEvents();  // Windows的message响应
        }

        public static void PerformStepEx(ref ToolStripProgressBar progressbar)
        {
            ToolStripStatusLabel percentlabel = null;
            ProgressbarHelper.PerformStepEx(ref progressbar, ref percentlabel);
        }
    }
}
