/*
 * Shows a clickable thumbnail of either a rule or an event flow and lets the user drag that object
 * out of it. The owner sets obj_Rule or obj_Flow, and str_Type decides which of them Paint draws,
 * while the tooltip and drag handlers pick obj_Rule first whenever it is set, regardless of
 * str_Type. A rule is rendered into an enlarged off-screen bitmap and shrunk into the control; a
 * flow is drawn from its monitor scheme's preview image. bln_RuleUsed greys the preview and turns
 * the drag into one that offers no effect.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Reflection;
using System.Collections;

using QuaroRix.DORMENEXObjects;
using QuaroRix.Utilities;

namespace QuaroRix.DORMENEXControls
{
    public class IPPreview : UserControl
    {
        /// <summary>
        /// When true, Paint lays a translucent grey over the preview and MouseDown starts a drag
        /// carrying an empty string with DragDropEffects.None instead of the rule.
        /// </summary>
        public bool bln_RuleUsed = false;
        public DORMENEXRule obj_Rule;
        public DORMENEXEventFlow obj_Flow;
        /// <summary>
        /// Exactly "Rule" makes Paint draw obj_Rule; any other value makes it draw obj_Flow. The
        /// comparison is ordinal, so case matters.
        /// </summary>
        public string str_Type = "Rule";

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.ToolTip toolTip1;
        public IPPreview()
        {
            InitializeComponent();

            // UserPaint with AllPaintingInWmPaint and OptimizedDoubleBuffer keeps all drawing in
            // the Paint handler on a buffer, and ResizeRedraw repaints on every resize because the
            // preview is scaled to the current size.
            this.SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
            this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            this.SetStyle(ControlStyles.ResizeRedraw, true);
            this.SetStyle(ControlStyles.UserPaint, true);
            this.SetStyle(ControlStyles.SupportsTransparentBackColor, true);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.SuspendLayout();
            // 
            // toolTip1
            // 
            this.toolTip1.AutoPopDelay = 1000;
            this.toolTip1.InitialDelay = 500;
            this.toolTip1.ReshowDelay = 100;
            this.toolTip1.Tag = "test";
            // 
            // IPPreview
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Cursor = System.Windows.Forms.Cursors.Hand;
            this.DoubleBuffered = true;
            this.Name = "IPPreview";
            this.Size = new System.Drawing.Size(385, 350);
            this.Load += new System.EventHandler(this.IPPreview_Load);
            this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.IPPreview_MouseDown);
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.IPPreview_Paint);
            this.MouseHover += new System.EventHandler(this.IPPreview_MouseHover);
            this.ResumeLayout(false);

        }

        private void IPPreview_Load(object sender, EventArgs e)
        {
            try
            {
                toolTip1.ReshowDelay = 0;
                // The tip is set here and again on every hover, so a rule or flow assigned after
                // Load still gets its name shown.
                if (obj_Rule != null) toolTip1.SetToolTip(this, obj_Rule.Name);
                else if (obj_Flow != null) toolTip1.SetToolTip(this, obj_Flow.Name);
            }
            catch (Exception ex)
            {
                Globals.ThrowError(ex, MethodBase.GetCurrentMethod().Name);
            }
        }
        private void IPPreview_Paint(object sender, PaintEventArgs e)
        {
            DORMENEXMonitorScheme obj_Scheme;
            Rectangle obj_Rec = new Rectangle(0, 0, this.Width - 1, this.Height - 1);
            LinearGradientBrush obj_Brush;
            Matrix obj_Matrix = new Matrix();
            Bitmap canvas;
            float ip_Rat = 1f;
            try
            {
                obj_Brush = new LinearGradientBrush(obj_Rec, Color.LightSteelBlue, Color.LightBlue, 45f);

                e.Graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
                e.Graphics.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
                if (str_Type == "Rule")
                {
                    if (obj_Rule != null)
                    {
                        int iNum = obj_Rule.GetActions().Count; //this is just to get the it to initialize the arrays in the propset list
                        // The rule is drawn at 1/0.75 of the control size and then shrunk, so it
                        // appears at 75%. For the default 385x350 control, ip_Rec is 513x467
                        // (385/0.75 = 513.3 and 350/0.75 = 466.7, rounded by Convert.ToInt32), and
                        // the bitmap below is 512x466.
                        ip_Rat = 0.75f;
                        Rectangle ip_Rec = new Rectangle(0, 0, Convert.ToInt32(this.Width / ip_Rat), Convert.ToInt32(this.Height / ip_Rat));
                        
                        Bitmap ip_Image = new Bitmap(ip_Rec.Width - 1, ip_Rec.Height - 1);
                        Graphics g1 = Graphics.FromImage(ip_Image);

                        g1.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
                        g1.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
                        g1.CompositingQuality = System.Drawing.Drawing2D.CompositingQuality.HighQuality;
                        // InitializePositions receives the enlarged rectangle, not obj_Rec, so the
                        // rule is laid out at the bitmap's size before DrawRule renders into g1.
                        obj_Rule.InitializePositions(ip_Rec);
                        obj_Rule.DrawRule(g1, false, "", new Hashtable(), true);
                        e.Graphics.DrawImage(ip_Image, obj_Rec);
                        g1.Dispose();
                        ip_Image.Dispose();
                    }

                }
                else 
                {
                    if (obj_Flow != null)
                    {
                        obj_Scheme = obj_Flow.GetMonitorScheme().Clone();
                        // The returned image is stretched over the whole control and disposed here
                        // after drawing.
                        canvas = obj_Scheme.GetPreviewImage(new Rectangle(0, 0, 1, 1));
                        e.Graphics.DrawImage(canvas, new Rectangle(0, 0, this.Width, this.Height));
                        canvas.Dispose();
                    }
                }

                // The border and, if set, the grey overlay are drawn after the content so they sit
                // on top of it; the overlay's alpha of 150 leaves the preview visible underneath.
                using (Pen obj_Pen = new Pen(Globals.ThemeColor))
                    e.Graphics.DrawRectangle(obj_Pen, obj_Rec);
                if (bln_RuleUsed)
                    using (SolidBrush obj_Overlay = new SolidBrush(Color.FromArgb(150, 150, 150, 150)))
                        e.Graphics.FillRectangle(obj_Overlay, obj_Rec);
                obj_Brush.Dispose();

            }
            catch (Exception ex)
            {
                Globals.ThrowError(ex, MethodBase.GetCurrentMethod().Name);
            }
            finally
            {
                obj_Matrix.Dispose();
            }
        }

        private void IPPreview_MouseDown(object sender, MouseEventArgs e)
        {
            try
            {
                if (obj_Rule != null)
                {
                    // A used rule still starts a drag, but with an empty string and no allowed
                    // effect, so a drop target expecting Copy gets nothing it can accept.
                    if (bln_RuleUsed)
                        this.DoDragDrop("", DragDropEffects.None);
                    else
                        this.DoDragDrop(obj_Rule, DragDropEffects.Copy);
                }
                else if (obj_Flow != null)
                {
                    this.DoDragDrop(obj_Flow, DragDropEffects.Copy);
                }
            }
            catch (Exception ex)
            {
                Globals.ThrowError(ex, MethodBase.GetCurrentMethod().Name);
            }
        }

        private void IPPreview_MouseHover(object sender, EventArgs e)
        {
            if (obj_Rule != null) toolTip1.SetToolTip(this, obj_Rule.Name);
            else if (obj_Flow != null) toolTip1.SetToolTip(this, obj_Flow.Name);
        }
    }
}
