/*
 * Hosts a toolbar above a DrawingSpace canvas and turns toolbar clicks into actions on the
 * canvas's current scheme. Each click handler forwards to a public method. That method does
 * nothing when obj_DrawingSpace.obj_CurrentScheme is null; otherwise it changes the scheme and
 * repaints the canvas. Toggle buttons copy their Checked state into flags on the drawing space.
 * Expanding or collapsing also flags the main form as changed, while zooming does not. Exceptions
 * in the scheme operations go to Globals.ThrowError together with the failing method's name. A
 * double-buffered Panel subclass is declared alongside.
 */
using System;
using System.Windows.Forms;
using System.Web.Services.Protocols;
using System.Reflection;
using System.Collections;
using System.Xml.Serialization;
using System.IO;
using QuaroRix.Utilities;
using QuaroRix.DORMENEXObjects;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace QuaroRix.DORMENEXControls
{
    /// <summary>
    /// A Panel that paints itself with double buffering, so redraws do not flicker.
    /// SupportsTransparentBackColor lets its BackColor be set to a transparent colour.
    /// </summary>
    internal class CustomPanel : Panel
    {
        public CustomPanel()
        {
            SetStyle(ControlStyles.OptimizedDoubleBuffer |
             ControlStyles.AllPaintingInWmPaint |
             ControlStyles.ResizeRedraw |
             ControlStyles.UserPaint |
             ControlStyles.SupportsTransparentBackColor, true);
        }
    }

    public partial class EventFlowWindow : UserControl
    {
        public EventFlowWindow()
        {
            // InitializeComponent runs first, so the toolbar and obj_DrawingSpace exist before any
            // handler can touch them. The styles set afterwards apply to this user control itself,
            // not to its children.
            InitializeComponent();
            SetStyle(ControlStyles.OptimizedDoubleBuffer |
                 ControlStyles.AllPaintingInWmPaint |
                 ControlStyles.ResizeRedraw |
                 ControlStyles.UserPaint, true);
        }
        public void ZoomIn()
        {
            try
            {
                if (obj_DrawingSpace.obj_CurrentScheme != null)
                {
                    // Passes 0.05 along with the canvas size and its centre point. The centre uses
                    // integer division, so a width of 813 gives 406. Invalidate(true) then queues
                    // a repaint of the canvas and its child controls rather than drawing at once.
                    obj_DrawingSpace.obj_CurrentScheme.ZoomIn(0.05, obj_DrawingSpace.Width, obj_DrawingSpace.Height, obj_DrawingSpace.Width / 2, obj_DrawingSpace.Height / 2);
                    obj_DrawingSpace.Invalidate(true);
                }
            }
            catch (Exception ex)
            {
                Globals.ThrowError(ex, MethodInfo.GetCurrentMethod().Name);
            }
        }
        public void ZoomOut()
        {
            try
            {
                if (obj_DrawingSpace.obj_CurrentScheme != null)
                {
                    // Mirrors ZoomIn, with the same 0.05 and the same canvas centre, but calls the
                    // scheme's ZoomOut.
                    obj_DrawingSpace.obj_CurrentScheme.ZoomOut(0.05, obj_DrawingSpace.Width, obj_DrawingSpace.Height, obj_DrawingSpace.Width / 2, obj_DrawingSpace.Height / 2);
                    obj_DrawingSpace.Invalidate(true);
                }
            }
            catch (Exception ex)
            {
                Globals.ThrowError(ex, MethodInfo.GetCurrentMethod().Name);
            }
        }
        public void ExpandAll()
        {
            try
            {
                if (obj_DrawingSpace.obj_CurrentScheme != null)
                {
                    //rules
                    Hashtable hashtable = obj_DrawingSpace.obj_CurrentScheme.GetRules();
                    DORMENEXRule obj_Rule;
                    object key;
                    // Each value in the rules table is cast to DORMENEXRule and has Expanded set.
                    // The keys are not used beyond the lookup.
                    foreach (object item in hashtable.Keys)
                    {
                        key = item;
                        obj_Rule = ((DORMENEXRule)hashtable[key]);
                        obj_Rule.Expanded = true;
                    }

                    //steps
                    hashtable = obj_DrawingSpace.obj_CurrentScheme.GetSteps();
                    // Every value in the steps table is cast to DORMENEXRule. A value of any other type
                    // throws, and the catch below reports it.
                    foreach (object item in hashtable.Keys)
                    {
                        key = item;
                        obj_Rule = ((DORMENEXRule)hashtable[key]);
                        obj_Rule.Expanded = true;
                    }
                    
                    // Refresh repaints synchronously, so the new layout shows before the main form
                    // is flagged as changed. Unlike zooming, expanding counts as an edit to the
                    // document.
                    obj_DrawingSpace.Refresh();
                    ChangesMade();
                }
            }
            catch (Exception ex)
            {
                Globals.ThrowError(ex, MethodInfo.GetCurrentMethod().Name);
            }
        }
        /// <summary>
        /// Identical to ExpandAll except that Expanded is set to false on every rule and step.
        /// </summary>
        public void CollapseAll()
        {
            try
            {
                if (obj_DrawingSpace.obj_CurrentScheme != null)
                {
                    //rules
                    Hashtable hashtable = obj_DrawingSpace.obj_CurrentScheme.GetRules();
                    DORMENEXRule obj_Rule;
                    object key;
                    foreach (object item in hashtable.Keys)
                    {
                        key = item;
                        obj_Rule = ((DORMENEXRule)hashtable[key]);
                        obj_Rule.Expanded = false;
                    }
                    
                    //steps
                    hashtable = obj_DrawingSpace.obj_CurrentScheme.GetSteps();
                    foreach (object item in hashtable.Keys)
                    {
                        key = item;
                        obj_Rule = ((DORMENEXRule)hashtable[key]);
                        obj_Rule.Expanded = false;
                    }
                    
                    
                    obj_DrawingSpace.Refresh();
                    ChangesMade();
                }
            }
            catch (Exception ex)
            {
                Globals.ThrowError(ex, MethodInfo.GetCurrentMethod().Name);
            }
        }
        public void ZoomAll()
        {
            try
            {
                // With no scheme loaded, the lookup of pnl_Main is skipped as well.
                if (obj_DrawingSpace.obj_CurrentScheme != null)
                {
                    // The scheme is fitted to the canvas panel, without the scroll bars.
                    Control pnl_Canvas = obj_DrawingSpace.Controls["pnl_Main"];
                    obj_DrawingSpace.obj_CurrentScheme.ZoomAll(pnl_Canvas.Width, pnl_Canvas.Height);
                    obj_DrawingSpace.Invalidate(true);
                }
            }
            catch (Exception ex)
            {
                Globals.ThrowError(ex, MethodInfo.GetCurrentMethod().Name);
            }
        }
        public void ResetZoom()
        {
            try
            {
                if (obj_DrawingSpace.obj_CurrentScheme != null)
                {
                    // Nothing from the control is passed here, so the reset does not depend on the
                    // canvas size.
                    obj_DrawingSpace.obj_CurrentScheme.ResetZoom();
                    obj_DrawingSpace.Invalidate(true);
                }
            }
            catch (Exception ex)
            {
                Globals.ThrowError(ex, MethodInfo.GetCurrentMethod().Name);
            }
        }
        private void ChangesMade()
        {
            // In this class only ExpandAll and CollapseAll call this, each after its repaint.
            Globals.frm_Main.ChangesMade(true);
        }
        private void EventFlowWindow_Load(object sender, EventArgs e)
        {
        }
        private void toolStrip1_Paint(object sender, PaintEventArgs e)
        {
            Rectangle temp_Rectangle;
            // The first fill whitens the whole strip plus one extra pixel row, covering what the
            // system renderer drew.
            temp_Rectangle = new Rectangle(0, 0, toolStrip1.Width, toolStrip1.Height+1);
            e.Graphics.FillRectangle(Brushes.White, temp_Rectangle);

            // The gradient starts a third of the way down. With a height of 25 it begins at y = 8
            // and is 16 + 6 = 22 pixels tall, so it reaches y = 30 and the part below the strip is
            // clipped.
            temp_Rectangle = new Rectangle(0, toolStrip1.Height / 3, toolStrip1.Width, toolStrip1.Height * 2 / 3 + 6);
            // An angle of 90 runs the gradient from top to bottom, white to the theme colour.
            LinearGradientBrush brush = new LinearGradientBrush(temp_Rectangle, Color.White, Globals.ThemeColor, 90);
            e.Graphics.FillRectangle(brush, temp_Rectangle);
            brush.Dispose();

        }
        private void btn_SaveSnapshot_Click(object sender, EventArgs e)
        {
            // The image is taken before the dialog opens and is disposed afterwards whether or not
            // the user saves.
            Image temp_Image = obj_DrawingSpace.GetCurrentFlowImage();

            SaveFileDialog obj_SaveFileDialog = new SaveFileDialog();
            obj_SaveFileDialog.DefaultExt = ".jpg";
            obj_SaveFileDialog.Filter = "Image File (*.jpg)|*.jpg";
            obj_SaveFileDialog.Title = "Save Current Flow Snapshot";
            if (obj_SaveFileDialog.ShowDialog() == DialogResult.OK)
            {
                SaveSnapshot(temp_Image, obj_SaveFileDialog.FileName);
            }
            obj_SaveFileDialog.Dispose();
            temp_Image.Dispose();
        }
        /// <summary>
        /// Saves the image as a JPEG file; a new bitmap would otherwise be written as PNG.
        /// </summary>
        public void SaveSnapshot(Image temp_Image, string str_FileName)
        {
            // Writes to the path as given; the click handler's dialog supplies a .jpg default
            // extension. The caller keeps ownership of the image.
            temp_Image.Save(str_FileName, System.Drawing.Imaging.ImageFormat.Jpeg);
        }
        private void btn_ZoomIn_Click(object sender, EventArgs e)
        {
            ZoomIn();
        }
        private void btn_ZoomOut_Click(object sender, EventArgs e)
        {
            ZoomOut();
        }
        private void btn_ExpandAll_Click(object sender, EventArgs e)
        {
            ExpandAll();
        }
        private void btn_CollapseAll_Click(object sender, EventArgs e)
        {
            CollapseAll();
        }
        private void btn_ZoomAll_Click(object sender, EventArgs e)
        {
            ZoomAll();
        }
        private void btn_Reset_Click(object sender, EventArgs e)
        {
            ResetZoom();
        }
        private void btn_Preview_Click(object sender, EventArgs e)
        {
            try
            {
                // The button has CheckOnClick set, so Checked has already been toggled when Click
                // fires. The value passed is therefore the new state.
                obj_DrawingSpace.ShowPreviewWindow(btn_ViewPreviewWindow.Checked);
            }
            catch (Exception ex)
            {
                Globals.ThrowError(ex, MethodInfo.GetCurrentMethod().Name);
            }
        }
        private void btn_Pan_Click(object sender, EventArgs e)
        {
            obj_DrawingSpace.bln_Pan = btn_Pan.Checked;
            // The cursor tracks the pan flag: a hand while panning, an arrow otherwise.
            if (btn_Pan.Checked) obj_DrawingSpace.Cursor = Cursors.Hand; else obj_DrawingSpace.Cursor = Cursors.Arrow;
        }
        private void chk_ShowHiddenObjects_Click(object sender, EventArgs e)
        {
            obj_DrawingSpace.bln_ShowHiddenObjects = chk_ShowHiddenObjects.Checked;
            // This invalidates the whole user control, including the drawing space as a child, and
            // the repaint is queued. The grid handlers below use Refresh on the drawing space
            // instead, which repaints at once.
            Invalidate(true);
        }
        private void btn_ShowGrid_Click(object sender, EventArgs e)
        {
            obj_DrawingSpace.bln_ShowGrid = btn_ShowGrid.Checked;
            obj_DrawingSpace.Refresh();
        }
        private void btn_SnapToGrid_Click(object sender, EventArgs e)
        {
            // Only the flag is stored here; how snapping applies to moved objects is left to the
            // drawing space.
            obj_DrawingSpace.bln_SnapToGrid = btn_SnapToGrid.Checked;
            obj_DrawingSpace.Refresh();
        }


    }
}
