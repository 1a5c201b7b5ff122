using System.Windows.Forms;

namespace QuaroRix.DORMENEXControls
{
    /// <summary>
    /// A group box with double buffering and user painting turned on, the same styles as
    /// CustomPanel, so it redraws without flicker and can take a transparent back colour.
    /// SendEventForm builds one per connector object of the chosen event.
    /// </summary>
    class CustomGroupBox : GroupBox
    {
        public CustomGroupBox()
        {
            this.SetStyle(System.Windows.Forms.ControlStyles.OptimizedDoubleBuffer, true);
            this.SetStyle(System.Windows.Forms.ControlStyles.AllPaintingInWmPaint, true);
            this.SetStyle(System.Windows.Forms.ControlStyles.ResizeRedraw, true);
            this.SetStyle(System.Windows.Forms.ControlStyles.UserPaint, true);

            this.SetStyle(System.Windows.Forms.ControlStyles.SupportsTransparentBackColor, true);
        }
    }
}
