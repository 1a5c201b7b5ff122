/*
 * Flow layout panel that draws with double buffering, all painting in WM_PAINT and a full redraw
 * on resize to avoid flicker, and accepts a partly transparent BackColor.
 */
using System.Windows.Forms;

namespace QuaroRix.DORMENEXControls
{
    class CustomFlowPanel : FlowLayoutPanel 
    {
        public CustomFlowPanel() 
        {
            this.SetStyle(System.Windows.Forms.ControlStyles.OptimizedDoubleBuffer, true);
            this.SetStyle(System.Windows.Forms.ControlStyles.AllPaintingInWmPaint, true);
            this.SetStyle(System.Windows.Forms.ControlStyles.ResizeRedraw, true);
            this.SetStyle(System.Windows.Forms.ControlStyles.UserPaint, true);

            this.SetStyle(System.Windows.Forms.ControlStyles.SupportsTransparentBackColor, true);
        }
    }
}
