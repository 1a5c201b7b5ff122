/*
 * A WinForms user control that draws one monitor scheme of rules, steps and bundles under pan and
 * zoom, and lets the user select, drag, resize, group and drag-drop those items. Mouse and drag
 * handlers on pnl_Main turn screen points into world points with screen / Scale - Pan, update
 * shared fields such as the selection, the hover object, the drag offsets and mode flags, and then
 * invalidate pnl_Main. pnl_Main_Paint calls PaintCurrentFlow, which applies the same scale and pan
 * as a transform and draws the scheme, the drag previews, the selection and hover boxes and the
 * rubber band. The region bounds it returns drive the scroll bars, and the view bounds drive the
 * preview thumbnail. MouseDown has to run before MouseMove and MouseUp, because it sets the
 * offsets and flags they read, and MouseUp merges a dropped bundle into a step.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Data;
using System.Windows.Forms;
using System.Reflection;

using QuaroRix.Utilities;
using QuaroRix.DORMENEXObjects;

namespace QuaroRix.DORMENEXControls
{
    public class DrawingSpace : UserControl
    {
        /// <summary>
        /// The scheme being edited. Its Scale, PanX and PanY define the mapping between screen and
        /// world used by every handler, and most handlers do nothing when it is null.
        /// </summary>
        public DORMENEXMonitorScheme obj_CurrentScheme;
        /// <summary>
        /// Holds either a DORMENEXRule or a DORMENEXBundle. Code tells them apart by exact GetType
        /// equality with DORMENEXRule, and painting casts anything else to DORMENEXBundle.
        /// </summary>
        public object obj_SelectedObject;
        /// <summary>
        /// pnl_Main_Paint overwrites this on each paint from the main form's run-time button, so a
        /// value set directly lasts only until the next repaint.
        /// </summary>
        public bool bln_ShowStats = false;
        public bool bln_ShowGrid = false;
        public bool bln_SnapToGrid = false;
        /// <summary>
        /// When set, a left drag that starts over no object pans the view instead of starting a
        /// rubber-band selection, and the idle cursor becomes SizeAll.
        /// </summary>
        public bool bln_Pan = false;
        /// <summary>
        /// Passed to the scheme's painting and to each dragged rule's DrawRule call.
        /// </summary>
        public bool bln_ShowHiddenObjects = false;

        // Local Variables
        object obj_MouseOverObject;
        /// <summary>
        /// Scheme taken from an event flow being dragged over the panel. While set, it is painted
        /// instead of the current flow, and DragDrop replaces the current scheme with a clone of
        /// it.
        /// </summary>
        DORMENEXMonitorScheme obj_DraggingScheme;
        /// <summary>
        /// Rules shown while a drag is in progress. DragOver rebuilds the list on every call, and
        /// DragDrop commits it. DragLeave, the end of a drop and any mouse move with no button
        /// pressed reset it.
        /// </summary>
        ArrayList arr_DraggingRules = new ArrayList();
        /// <summary>
        /// The meaning of the offsets depends on the mode. Panning stores the cursor minus the
        /// on-screen pan. Dragging stores the world distance from the cursor to the dragged
        /// object's anchor. Rubber-band selection stores the world start corner.
        /// </summary>
        int int_OffsetX = 0;
        int int_OffsetY = 0;
        /// <summary>
        /// Spacing shared by the grid lines, which are drawn in world units, and GetSnap, which
        /// rounds to the nearest multiple of this value.
        /// </summary>
        int int_SnapWidth = 25;
        /// <summary>
        /// True from a left press on empty space until MouseUp. While true, MouseMove resizes
        /// rect_Selection and PaintCurrentFlow outlines it.
        /// </summary>
        bool bln_Selecting = false;
        /// <summary>
        /// Set on MouseDown when the press falls within 3 world units of a step's left or right
        /// border edge. MouseMove then changes its width instead of moving it.
        /// </summary>
        bool bln_ResizeRule = false;
        /// <summary>
        /// Kept in world coordinates, because it is drawn after the pan and zoom transform has been
        /// applied.
        /// </summary>
        Rectangle rect_Selection;
        /// <summary>
        /// Visible world area computed on each main paint. The preview panel uses it to request its
        /// image, and the scroll bars use it for their values. It stays empty until the first paint
        /// with a scheme.
        /// </summary>
        RectangleF rect_CurrentViewBounds;
        /// <summary>
        /// pnl_Main_Paint re-applies this to the preview panel on every paint, so it is the value
        /// that decides visibility.
        /// </summary>
        bool bln_ShowDrawingWindow = false;

        // Standard Tasks
        public DrawingSpace()
        {
            // Builds the child panels, scroll bars and context menu and wires the handlers below.
            // The styles that follow apply to the DrawingSpace control itself, while the flow is
            // painted by pnl_Main's Paint handler.
            InitializeComponent();

            SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
            SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            SetStyle(ControlStyles.ResizeRedraw, true);
            SetStyle(ControlStyles.UserPaint, true);
            SetStyle(ControlStyles.SupportsTransparentBackColor, true);
        }
        /// <summary>
        /// Acts only when the selection is exactly a DORMENEXRule, so a selected bundle is ignored.
        /// After the change it clears the selection, repaints and flags unsaved changes. Exceptions
        /// are reported through Globals.ThrowError and are not rethrown here.
        /// </summary>
        public void DeleteSelectedRule()
        {
            try
            {
                // The placeholder rule exists only to supply the DORMENEXRule type for the
                // comparison below. The same pattern recurs in the handlers.
                DORMENEXRule rl = new DORMENEXRule("", "");

                if (obj_SelectedObject != null)
                {
                    if (rl.GetType() == obj_SelectedObject.GetType())
                    {
                        rl = (DORMENEXRule) obj_SelectedObject;
                        // A Type of exactly "Rule" removes the rule from the scheme. Any other
                        // Type, such as "Step", goes to SplitStep instead.
                        if (rl.Type == "Rule") obj_CurrentScheme.RemoveRule(rl);
                        else obj_CurrentScheme.SplitStep(rl);
                        // Clearing the selection keeps the next paint from drawing a red box for
                        // an object that was just removed or split.
                        obj_SelectedObject = null;
                        pnl_Main.Invalidate();
                        Globals.frm_Main.ChangesMade(true);
                    }
                }
            }
            catch (Exception er)
            {
                Globals.ThrowError(er, MethodInfo.GetCurrentMethod().Name);
            }
        }
        /// <summary>
        /// Sets both the panel and the flag. Without the flag, the next pnl_Main paint would set
        /// the panel's visibility back.
        /// </summary>
        public void ShowPreviewWindow(bool bln_Show)
        {
            pnl_DrawingPreview.Visible = bln_Show;
            bln_ShowDrawingWindow = bln_Show;
        }
        /// <summary>
        /// Renders the flow at the control's size, with the current pan and zoom, onto a new white
        /// bitmap. The caller owns the bitmap. obj_CurrentScheme must be set, because
        /// PaintCurrentFlow reads its Scale and pan.
        /// </summary>
        public Image GetCurrentFlowImage()
        {
            Rectangle bounds = new Rectangle(0, 0, Width, Height);
            Bitmap bmp = new Bitmap(Width, Height);
            Graphics gfx = Graphics.FromImage(bmp);

            gfx.SmoothingMode = SmoothingMode.HighQuality;
            gfx.CompositingQuality = CompositingQuality.HighQuality;
            gfx.InterpolationMode = InterpolationMode.HighQualityBicubic;

            gfx.FillRectangle(Brushes.White, bounds);

            // Only the drawing is wanted here, so the bounds returned for the scroll bars are not
            // kept.
            PaintCurrentFlow(gfx, bounds);
            gfx.Dispose();

            return bmp;
        }

        // Event Controls        
        protected override void OnMouseWheel(MouseEventArgs e)
        {
            // A positive Delta zooms in by a step of 0.05, while zero or a negative Delta zooms
            // out. The control's size and the cursor position are passed through to the scheme.
            if (obj_CurrentScheme == null) return;
            if (e.Delta > 0) obj_CurrentScheme.ZoomIn(0.05, Width, Height, e.X, e.Y);
            else obj_CurrentScheme.ZoomOut(0.05, Width, Height, e.X, e.Y);
            pnl_Main.Invalidate();
        }    

        // Button/Form Controls
        private void DrawingSpace_Load(object sender, EventArgs e)
        {

        }    

        // Gui Tools
        RectangleF PaintCurrentFlow(Graphics gfx, Rectangle bounds)
        {
            // Draws, in order: grid, scheme, drag previews, selection box, hover box and rubber
            // band, all in world coordinates under one transform. Later items paint over earlier
            // ones. It returns the bounds of the region produced by the scheme's painting, which
            // pnl_Main_Paint uses for the scroll-bar ranges. obj_CurrentScheme must not be null.
            Pen ThemeColorPen = new Pen(Globals.ThemeColor);
            Pen ThemeLightColorPen = new Pen(Color.SlateGray);
            Pen ForeColorPen = new Pen(Color.Black);
            DORMENEXRule rl;
            DORMENEXBundle act;
            Matrix mx = new Matrix();
            int int_Index;
            Pen gridPen = new Pen(Color.LightGray);
            Rectangle selectionBounds;
            RectangleF renderBounds;
            Region rgn;
            string str_StreamID = "";

            // Get Selected Item in the StreamID ComboBox
            if (Globals.frm_Main.ddl_StreamID.SelectedItem != null)
            {
                // The stream ID passed to the scheme stays empty when nothing is selected in the
                // combo box or when "All" is selected.
                if (Globals.frm_Main.ddl_StreamID.SelectedItem.ToString() != "All") str_StreamID = Globals.frm_Main.ddl_StreamID.SelectedItem.ToString();
            }

            // Transform Graphics
            mx.Dispose();
            mx = new Matrix();
            // Scale followed by Translate with the default prepend order translates first and
            // scales second, so screen = (world + Pan) * Scale. For example, with Scale 2 and PanX
            // 10, world X 40 lands on screen X 100. The mouse handlers use the inverse, world =
            // screen / Scale - Pan.
            mx.Scale((float) obj_CurrentScheme.Scale, (float) obj_CurrentScheme.Scale);
            mx.Translate(obj_CurrentScheme.PanX, obj_CurrentScheme.PanY);
            gfx.Transform = mx;

            // Draw Grid
            if (bln_ShowGrid)
            {
                // A dash pattern of 1 on and 3 off gives dotted grid lines.
                gridPen.DashStyle = DashStyle.Custom;
                gridPen.DashPattern = new float[] {1, 3};

                // Vertical lines sit at world multiples of int_SnapWidth, so they stay fixed to
                // the drawing while panning. The first line is the multiple of 25 nearest the left
                // visible world edge -PanX, which GetSnap finds, and lines continue to the right
                // edge pnl_Main.Width / Scale - PanX. Each line spans from the top visible world
                // edge to the bottom one. For example, PanX -110 gives GetSnap(-110) = -100, so
                // lines are drawn at 100, 125 and so on.
                for (int_Index = -GetSnap(obj_CurrentScheme.PanX); int_Index < pnl_Main.Width / obj_CurrentScheme.Scale - obj_CurrentScheme.PanX; int_Index = int_Index + int_SnapWidth) gfx.DrawLine(gridPen, new Point(int_Index, -obj_CurrentScheme.PanY), new Point(int_Index, System.Convert.ToInt32(pnl_Main.Height / obj_CurrentScheme.Scale - obj_CurrentScheme.PanY)));

                // Horizontal lines mirror the vertical ones, using PanY and the panel height.
                for (int_Index = -GetSnap(obj_CurrentScheme.PanY); int_Index < pnl_Main.Height / obj_CurrentScheme.Scale - obj_CurrentScheme.PanY; int_Index = int_Index + int_SnapWidth) gfx.DrawLine(gridPen, new Point(-obj_CurrentScheme.PanX, int_Index), new Point(System.Convert.ToInt32(pnl_Main.Width / obj_CurrentScheme.Scale - obj_CurrentScheme.PanX), int_Index));
            }

            // Draw MonitorScheme
            rgn = obj_CurrentScheme.PaintDrawingSpace(gfx, bln_ShowStats, str_StreamID, gfx.ClipBounds, bln_ShowHiddenObjects);

            // Draw Dragging Rules
            if (arr_DraggingRules.Count > 0)
            {
                for (int_Index = 0; int_Index < arr_DraggingRules.Count; int_Index++)
                {
                    // Each dragged rule is drawn on top of the scheme with false, an empty stream
                    // ID and a new empty Hashtable.
                    rl = (DORMENEXRule) arr_DraggingRules[int_Index];
                    rl.DrawRule(gfx, false, "", new Hashtable(), bln_ShowHiddenObjects);
                }
            }                                             

            // Draw Selection
            if (obj_SelectedObject != null)
            {
                // The selection box rules are as follows. A step that holds only events or only
                // actions is outlined by its first child bundle. An expanded rule or step gets a
                // box around its full size. Anything else gets an 18 by 18 box, where X is a
                // horizontal centre and Y sits just below the box top.
                rl = new DORMENEXRule("", "");
                if (obj_SelectedObject.GetType() == rl.GetType())
                {
                    rl = (DORMENEXRule) obj_SelectedObject;

                    // A one-sided step is outlined at its first bundle. For example, an event at
                    // (100, 50) gets the box (91, 49, 18, 18).
                    if (rl.Type == "Step" && rl.GetStepActions().Count == 0 && rl.GetStepEvents().Count > 0)
                    {
                        act = (DORMENEXBundle) rl.GetStepEvents()[0];
                        selectionBounds = new Rectangle(act.X - 9, act.Y - 1, 18, 18);
                    }
                    else if (rl.Type == "Step" && rl.GetStepEvents().Count == 0 && rl.GetStepActions().Count > 0)
                    {
                        act = (DORMENEXBundle) rl.GetStepActions()[0];
                        selectionBounds = new Rectangle(act.X - 9, act.Y - 1, 18, 18);
                    }
                    else
                    {
                        // An expanded rule is framed 8 units wider on each side, with X taken as
                        // its centre. For example, X 200, Y 100, Width 300 and Height 80 give (42,
                        // 93, 316, 90).
                        if (rl.Expanded) selectionBounds = new Rectangle(rl.X - rl.Width / 2 - 8,
                                rl.Y - 7,
                                rl.Width + 16,
                                rl.Height + 10);
                        else selectionBounds = new Rectangle(rl.X - 9,
                                rl.Y - 1,
                                18,
                                18);
                    }
                }
                else
                {
                    // Any selection that is not exactly a DORMENEXRule is treated as a bundle
                    // here.
                    act = (DORMENEXBundle) obj_SelectedObject;
                    selectionBounds = new Rectangle(act.X - 9,
                            act.Y - 1,
                            18,
                            18);
                }

                // The selection is outlined in red, and the hover box below in slate grey.
                gfx.DrawRectangle(Pens.Red, selectionBounds);
            }

            // Draw MouseOver
            if (obj_MouseOverObject != null && obj_MouseOverObject != obj_SelectedObject)
            {
                // Uses the same box rules as the selection. The enclosing test skips this block
                // when the hovered object is the selected one, so the grey box never overdraws the
                // red one.
                rl = new DORMENEXRule("", "");
                if (obj_MouseOverObject.GetType() == rl.GetType())
                {
                    rl = (DORMENEXRule) obj_MouseOverObject;

                    if (rl.Type == "Step" && rl.GetStepActions().Count == 0 && rl.GetStepEvents().Count > 0)
                    {
                        act = (DORMENEXBundle) rl.GetStepEvents()[0];
                        selectionBounds = new Rectangle(act.X - 9, act.Y - 1, 18, 18);
                    }
                    else if (rl.Type == "Step" && rl.GetStepEvents().Count == 0 && rl.GetStepActions().Count > 0)
                    {
                        act = (DORMENEXBundle) rl.GetStepActions()[0];
                        selectionBounds = new Rectangle(act.X - 9, act.Y - 1, 18, 18);
                    }
                    else
                    {
                        if (rl.Expanded) selectionBounds = new Rectangle(rl.X - rl.Width / 2 - 8,
                                rl.Y - 7,
                                rl.Width + 16,
                                rl.Height + 10);
                        else selectionBounds = new Rectangle(rl.X - 9,
                                rl.Y - 1,
                                18,
                                18);
                    }
                }
                else
                {
                    act = (DORMENEXBundle) obj_MouseOverObject;
                    selectionBounds = new Rectangle(act.X - 9,
                            act.Y - 1,
                            18,
                            18);
                }

                gfx.DrawRectangle(ThemeLightColorPen, selectionBounds);
            }
            // This pen is the solid local one. The dashed pens configured in pnl_Main_Paint are
            // separate objects.
            if (bln_Selecting) gfx.DrawRectangle(ForeColorPen, rect_Selection);                                   
            ThemeColorPen.Dispose();
            ThemeLightColorPen.Dispose();
            ForeColorPen.Dispose();
            gridPen.Dispose();
            mx.Dispose();

            // The region returned by PaintDrawingSpace is disposed here once its bounds are read.
            if (rgn != null)
            {
                renderBounds = rgn.GetBounds(gfx);
                rgn.Dispose();
                return renderBounds;
            }
            else
            {
                // With no region, a 1 by 1 rectangle at the origin gives the scroll-bar code a
                // small non-empty range.
                return new RectangleF (0, 0, 1, 1);
            }
        }        
        /// <summary>
        /// Rounds a value to the nearest multiple of int_SnapWidth. The remainder is first reduced
        /// into the range 1 to 25, or -1 to -25 for negative input, and then compared with half the
        /// width, which is 12 by integer division. If an exception occurs, it is reported and 0 is
        /// returned.
        /// </summary>
        int GetSnap(int int_Pos)
        {
            int int_Snap = int_Pos;

            try
            {
                // Negative branch. For example, -38 reduces to -13, the position becomes -38 + 13
                // = -25, and because -13 < -12 it moves one more step to -50. Input -37 stops at
                // -25.
                if (int_Pos < 0)
                {
                    while (int_Snap < -int_SnapWidth) int_Snap = int_Snap + int_SnapWidth;
                    int_Pos = int_Pos - int_Snap;
                    if (int_Snap < -int_SnapWidth / 2) int_Pos = int_Pos - int_SnapWidth;
                    return int_Pos;
                }

                while (int_Snap > int_SnapWidth) int_Snap = int_Snap - int_SnapWidth;
                int_Pos = int_Pos - int_Snap;
                // Positive branch. For example, 38 reduces to 13 and the position becomes 25, then
                // 13 > 12 adds 25 to give 50. Input 37 gives 25. Input 25 keeps a remainder of 25,
                // drops to 0 and adds 25 back. Input 0 stays 0.
                if (int_Snap > int_SnapWidth / 2) int_Pos = int_Pos + int_SnapWidth;
                return int_Pos;
            }

            catch (Exception er)
            {
                Globals.ThrowError(er, MethodInfo.GetCurrentMethod().Name);
            }

            return 0;
        }
   
        
        /// <summary>
        /// Paints the thumbnail. It fills a gradient, then asks the scheme for a preview image of
        /// the last computed view bounds, which are truncated to integers. It fits that image into
        /// the panel with its aspect ratio kept and centres it on the shorter axis. When there is
        /// no scheme, nothing is drawn here. The bitmap is disposed after drawing.
        /// </summary>
        private void pnl_DrawingPreview_Paint(object sender, PaintEventArgs e)
        {            
            Bitmap bmp;
            float w = 1;
            float h = 1;
            int x, y;
            Rectangle rect = new Rectangle(0, 0, pnl_DrawingPreview.Width, pnl_DrawingPreview.Height);
            LinearGradientBrush gradBrush = new LinearGradientBrush(rect, Color.LightGoldenrodYellow, Color.PaleGoldenrod, 45f);

            try
            {
                if (obj_CurrentScheme != null)
                {
                    e.Graphics.SmoothingMode = SmoothingMode.HighQuality;
                    e.Graphics.CompositingQuality = CompositingQuality.HighQuality;
                    e.Graphics.InterpolationMode = InterpolationMode.HighQualityBicubic;

                    e.Graphics.FillRectangle(gradBrush, rect);
                    // These bounds come from the most recent pnl_Main paint, so they lag one paint
                    // behind any pan or zoom.
                    Rectangle bounds = new Rectangle((int) rect_CurrentViewBounds.X, (int) rect_CurrentViewBounds.Y, (int) rect_CurrentViewBounds.Width, (int) rect_CurrentViewBounds.Height);
                    bmp = obj_CurrentScheme.GetPreviewImage(bounds);

                    if (bmp != null)
                    {
                        // Letterboxing. For example, a 400 by 200 image in a 200 by 200 panel
                        // gives w 1 and h 0.5, so y is (200 - 100) / 2 = 50 and the image is drawn
                        // at (0, 50, 200, 100).
                        if (bmp.Width > bmp.Height)
                        {
                            w = 1;
                            h = (float) bmp.Height / (float) bmp.Width;
                            x = 0;
                            y = (int) ((pnl_DrawingPreview.Height - pnl_DrawingPreview.Height * h) / 2);
                        }
                        else
                        {
                            w = (float) bmp.Width / (float) bmp.Height;
                            h = 1;
                            x = (int) ((pnl_DrawingPreview.Width - pnl_DrawingPreview.Width * w) / 2);
                            y = 0;
                        }

                        e.Graphics.DrawImage(bmp, new Rectangle(x, y, (int) (pnl_DrawingPreview.Width * w), (int) (pnl_DrawingPreview.Height * h)));
                        bmp.Dispose();
                    }
                }
            }

            catch (Exception er)
            {
                Globals.ThrowError(er, MethodInfo.GetCurrentMethod().Name);
            }
            gradBrush.Dispose();
        }
        /// <summary>
        /// MouseDown labels this menu item either "Split Step" or "Delete Rule". Both labels end in
        /// DeleteSelectedRule, which chooses by the rule's Type.
        /// </summary>
        private void btn_DeleteRule_Click(object sender, EventArgs e)
        {
            DeleteSelectedRule();
        }

        /// <summary>
        /// Assumes the selection is a DORMENEXRule. Any other selection fails the cast, and the
        /// error goes to ThrowError. The dialog starts with the current name.
        /// </summary>
        private void btn_RenameStep_Click(object sender, EventArgs e)
        {
            Forms.InputBox frm = new Forms.InputBox();

            try
            {
                DORMENEXRule rl = (DORMENEXRule) obj_SelectedObject;

                frm.StartPosition = FormStartPosition.CenterScreen;
                frm.Text = "Rename Step";
                frm.str_Text = rl.Name;

                // Only OK applies the text, and any text is accepted as returned, including an
                // empty one.
                if (frm.ShowDialog() == DialogResult.OK)
                {
                    rl.Name = frm.str_Text;
                    pnl_Main.Invalidate();
                    Globals.frm_Main.ChangesMade(true);
                }
            }

            catch (Exception er)
            {
                Globals.ThrowError(er, MethodInfo.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// After a Yes confirmation, sets SubflowID to the empty string. MouseDown treats that
        /// value as "no subflow assigned" when it builds the menu.
        /// </summary>
        private void btn_RemoveSubflow_Click(object sender, EventArgs e)
        {
            try
            {
                DORMENEXRule rl = (DORMENEXRule)obj_SelectedObject;

                if (MessageBox.Show("Are you sure you wish to remove the current subflow assignment for this step?", "Remove Subflow Assignment?", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                {
                    rl.SubflowID = "";
                    pnl_Main.Invalidate();
                    Globals.frm_Main.ChangesMade(true);
                }
            }

            catch (Exception er)
            {
                Globals.ThrowError(er, MethodInfo.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Looks up the step's SubflowID among the main form's schemes and opens that scheme in a
        /// tab. If no scheme has that key, nothing happens.
        /// </summary>
        private void btn_ViewSubflow_Click(object sender, EventArgs e)
        {
            string str;
            DORMENEXMonitorScheme ms;
            DORMENEXRule rl;
            Forms.MainForm frm = (Forms.MainForm)ParentForm;

            try
            {
                rl = (DORMENEXRule) obj_SelectedObject;
                str = rl.SubflowID;

                if (frm.arr_MonitorSchemes.Contains(str))
                {
                    ms = (DORMENEXMonitorScheme) frm.arr_MonitorSchemes[str];
                    frm.AddTab(ms);
                }
            }

            catch (Exception er)
            {
                Globals.ThrowError(er, MethodInfo.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Click handler for the "Assign to Existing Flow" items that MouseDown builds. Each item's
        /// Tag holds the ID of the chosen scheme, which becomes the step's SubflowID. The repaint
        /// runs even when the assignment fails.
        /// </summary>
        private void UseSchemeClick(Object sender, EventArgs e)
        {
            ToolStripItem stripItem = (ToolStripItem)sender;
            DORMENEXRule rl;

            try
            {
                rl = (DORMENEXRule) obj_SelectedObject;
                rl.SubflowID = stripItem.Tag.ToString();

            }

            catch (Exception er)
            {
                Globals.ThrowError(er, MethodInfo.GetCurrentMethod().Name);
            }

            pnl_Main.Invalidate();

        }

        /// <summary>
        /// Asks for a name, defaulting to the step's name. Blank or whitespace-only input is
        /// ignored. Otherwise AddTab creates the new tab, and its return value is stored as
        /// SubflowID, which View Subflow later looks up in arr_MonitorSchemes.
        /// </summary>
        private void btn_CreateSubflow_Click(object sender, EventArgs e)
        {
            Forms.InputBox frm = new Forms.InputBox();
            Forms.MainForm frmParent = (Forms.MainForm)ParentForm;

            try
            {
                DORMENEXRule rl = (DORMENEXRule) obj_SelectedObject;
                frm.StartPosition = FormStartPosition.CenterScreen;
                frm.Text = "Create New Subflow";
                frm.str_Text = rl.Name;
                if (frm.ShowDialog() == DialogResult.OK)
                {
                    if (frm.str_Text.Trim() != "")
                    {
                        rl.SubflowID = frmParent.AddTab(frm.str_Text, true);
                        pnl_Main.Invalidate();
                        Globals.frm_Main.ChangesMade(true);
                    }
                }
            }

            catch (Exception er)
            {
                Globals.ThrowError(er, MethodInfo.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// MouseDown enables this item only while run-time stats are shown.
        /// </summary>
        private void btn_SendEvent_Click(object sender, EventArgs e)
        {
            Globals.frm_Main.SendSimulatedEvent();
        }

        // Overrides
        protected override void OnScroll(ScrollEventArgs se)
        {
        }

        /// <summary>
        /// Main paint. It syncs bln_ShowStats from the run-time button and fills a background
        /// gradient that is goldenrod in stats mode and silver otherwise. It then paints either the
        /// dragged event-flow scheme or the current flow, and refreshes the view bounds and scroll
        /// bars. Last, it applies the preview panel's visibility. The pens are disposed in finally,
        /// so an exception cannot leak them.
        /// </summary>
        private void pnl_Main_Paint(object sender, PaintEventArgs e)
        {
            Pen ThemeColorPen = new Pen(Globals.ThemeColor);
            Pen ThemeLightColorPen = new Pen(Color.SlateGray);
            Pen ForeColorPen = new Pen(Color.Black);
            Pen LightPen = new Pen(Color.Gainsboro);
            Matrix mx = new Matrix();
            float[] flt = new float[2];
            RectangleF bounds;
            LinearGradientBrush backgroundBrush;

            try
            {
                e.Graphics.SmoothingMode = SmoothingMode.HighQuality;
                e.Graphics.CompositingQuality = CompositingQuality.HighQuality;
                e.Graphics.InterpolationMode = InterpolationMode.HighQualityBicubic;           
                

                if (obj_CurrentScheme != null)
                {   
                    // Read on every paint, so toggling the button takes effect at the next
                    // repaint.
                    bln_ShowStats = Globals.frm_Main.btn_RunTime.Checked;

                    // Draw Background
                    Rectangle rect = new Rectangle(0, 0, pnl_Main.Width - 1, pnl_Main.Height - 1);
                    if (bln_ShowStats) backgroundBrush = new LinearGradientBrush(rect, Color.White, Color.LightGoldenrodYellow, 90f);
                    else backgroundBrush = new LinearGradientBrush(rect, Color.White, Color.Silver, 90f);
                    e.Graphics.FillRectangle(backgroundBrush, rect);
                    backgroundBrush.Dispose();

                    // Temp Stuff
                    ForeColorPen.DashStyle = DashStyle.Custom;
                    flt[0] = 1;
                    flt[1] = 2;
                    ForeColorPen.DashPattern = flt;
                    ThemeLightColorPen.DashStyle = DashStyle.Dash;

                    // The dragged scheme is painted with the paint event's own transform, without
                    // the current pan and zoom. The view bounds and scroll bars keep their
                    // previous values until the drag ends.
                    if (obj_DraggingScheme != null)
                    {
                        obj_DraggingScheme.PaintDrawingSpace(e.Graphics, false, "", e.Graphics.ClipBounds, bln_ShowHiddenObjects);
                    }
                    else
                    {
                        // Paint Drawing Space
                        bounds = PaintCurrentFlow(e.Graphics, new Rectangle(0, 0, Width, Height));
                        // The visible area in world units. Example: with PanX = -100 and Scale = 2
                        // it starts at world X 100 and is Width/2 wide.
                        rect_CurrentViewBounds = (RectangleF) new Rectangle(-obj_CurrentScheme.PanX, -obj_CurrentScheme.PanY, Convert.ToInt32(Width / obj_CurrentScheme.Scale), Convert.ToInt32(Height / obj_CurrentScheme.Scale));

                        // Update DrawingSpace ScrollBars
                        Rectangle visObj = new Rectangle(Convert.ToInt32(bounds.X - obj_CurrentScheme.PanX * obj_CurrentScheme.Scale), Convert.ToInt32(bounds.Y - obj_CurrentScheme.PanY * obj_CurrentScheme.Scale), Convert.ToInt32(bounds.Width * obj_CurrentScheme.Scale), Convert.ToInt32(bounds.Height * obj_CurrentScheme.Scale));
                        int int_RangeX = visObj.Width;
                        if (visObj.X - obj_CurrentScheme.PanX > rect_CurrentViewBounds.X) int_RangeX = int_RangeX + Convert.ToInt32((float)visObj.X - obj_CurrentScheme.PanX - rect_CurrentViewBounds.X);
                        if (visObj.X + visObj.Width - obj_CurrentScheme.PanX < rect_CurrentViewBounds.X + rect_CurrentViewBounds.Width) int_RangeX = int_RangeX + Convert.ToInt32(rect_CurrentViewBounds.X + rect_CurrentViewBounds.Width) - Convert.ToInt32(visObj.X + visObj.Width + obj_CurrentScheme.PanX);
                        int int_RangeY = visObj.Height;
                        if (visObj.Y > rect_CurrentViewBounds.Y)int_RangeY = int_RangeY + Convert.ToInt32(visObj.Y -rect_CurrentViewBounds.Y);
                        if (visObj.Y + visObj.Height < rect_CurrentViewBounds.Y + rect_CurrentViewBounds.Height) int_RangeY = int_RangeY + Convert.ToInt32(rect_CurrentViewBounds.Y + rect_CurrentViewBounds.Height) - Convert.ToInt32(visObj.Y + visObj.Height);

                        // Scroll bars span the painted region's bounds. Maximum is raised to at
                        // least Minimum, and Value is clamped into that range, because a ScrollBar
                        // rejects values outside it. For example, bounds X 50 and width 400 with
                        // the view starting at world X 600 give a range of 50 to 450 with a value
                        // of 450.
                        hScrollBar1.Minimum = Convert.ToInt32(bounds.X);
                        hScrollBar1.Maximum = Convert.ToInt32(Math.Max(hScrollBar1.Minimum, bounds.X + bounds.Width));
                        hScrollBar1.Value = Convert.ToInt32(Math.Min( Math.Max(rect_CurrentViewBounds.X, hScrollBar1.Minimum), hScrollBar1.Maximum ));

                        vScrollBar1.Minimum = Convert.ToInt32(bounds.Y);
                        vScrollBar1.Maximum = Convert.ToInt32(Math.Max(vScrollBar1.Minimum, bounds.Y + bounds.Height));
                        vScrollBar1.Value = Convert.ToInt32(Math.Min(Math.Max(rect_CurrentViewBounds.Y, vScrollBar1.Minimum), vScrollBar1.Maximum));                        
                    }

                    // Draw Preview Window
                    if (bln_ShowDrawingWindow)
                    {
                        // Invalidating the preview on each main paint keeps the thumbnail in step
                        // with the new view bounds.
                        pnl_DrawingPreview.Visible = true;
                        pnl_DrawingPreview.Invalidate();
                    }
                    else pnl_DrawingPreview.Visible = false;         
                }
                else
                {
                    // With no scheme, the preview stays hidden whatever the flag says.
                    pnl_DrawingPreview.Visible = false;
                }
            }

            catch (Exception er)
            {
                Globals.ThrowError(er, MethodInfo.GetCurrentMethod().Name);
            }
            finally
            {
                ThemeColorPen.Dispose();
                ThemeLightColorPen.Dispose();
                ForeColorPen.Dispose();
                LightPen.Dispose();
                mx.Dispose();
            }
        }

        /// <summary>
        /// The selection was set by the first click's MouseDown, so a double-click acts on that
        /// object. A rule toggles Expanded. A bundle flips TextPosition between "Bottom" and
        /// "Right", and any other value becomes "Bottom". Changes are flagged whenever something is
        /// selected.
        /// </summary>
        private void pnl_Main_DoubleClick(object sender, EventArgs e)
        {
            DORMENEXRule rl = new DORMENEXRule("", "");
            DORMENEXBundle act = new DORMENEXBundle("", "");

            try
            {                
                if (obj_SelectedObject != null)
                {
                    if (rl.GetType() == obj_SelectedObject.GetType())
                    {
                        rl = (DORMENEXRule) obj_SelectedObject;
                        rl.Expanded = !rl.Expanded;
                    }
                    else if (act.GetType() == obj_SelectedObject.GetType())
                    {
                        act = (DORMENEXBundle) obj_SelectedObject;
                        if (act.TextPosition == "Bottom") act.TextPosition = "Right"; else act.TextPosition = "Bottom";
                    }

                    Globals.frm_Main.ChangesMade(true);
                    pnl_Main.Invalidate();
                }
            }

            catch (Exception er)
            {
                Globals.ThrowError(er, MethodInfo.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Commits a drop unless the current scheme's Type is "Event Flow". Dragged rules are added
        /// to the scheme. A dragged event flow instead replaces the current scheme. Afterwards the
        /// drag list is cleared, the panel repaints and changes are flagged. The parent form is
        /// refreshed even when the scheme check fails or an exception is reported.
        /// </summary>
        private void pnl_Main_DragDrop(object sender, DragEventArgs e)
        {
            try
            {
                if (obj_CurrentScheme.Type != "Event Flow")
                {
                    DORMENEXBundle act;
                    DORMENEXRule rl;
                    Forms.MainForm frm;

                    if (arr_DraggingRules.Count > 0)
                    {
                        rl = (DORMENEXRule) arr_DraggingRules[0];
                        // One clone of the first rule's event is given to every dropped rule, so
                        // they all share a single event object.
                        act = rl.GetEvent().Clone();

                        for (int int_Index = 0; int_Index < arr_DraggingRules.Count; int_Index++)
                        {                           
                            rl = (DORMENEXRule) arr_DraggingRules[int_Index];
                            rl.SetEvent(act);
                            // Rules are matched by ID. Each rule whose ID is already present shows
                            // its own message box and is not added.
                            if (!(obj_CurrentScheme.GetRules().Contains(rl.ID))) obj_CurrentScheme.AddRule(rl);
                            else
                            {
                                Cursor = Cursors.Arrow;
                                MessageBox.Show("Rule already exists in current flow.");
                            }
                        }
                    }
                    else if (obj_DraggingScheme != null)
                    {
                        frm = (Forms.MainForm) ParentForm;
                        // The old entry is removed before the clone is stored under its own ID,
                        // and the form then rebuilds its tabs and scheme list from the table.
                        frm.arr_MonitorSchemes.Remove(obj_CurrentScheme.ID);
                        obj_CurrentScheme = obj_DraggingScheme.Clone();
                        frm.arr_MonitorSchemes.Add(obj_CurrentScheme.ID, obj_CurrentScheme);
                        frm.ChangeTabs();                        
                        frm.RefreshSchemes();
                        frm.Refresh();
                        obj_DraggingScheme = null;
                    }

                    arr_DraggingRules.Clear();
                    pnl_Main.Invalidate();
                    Globals.frm_Main.ChangesMade(true);
                }
            }

            catch (Exception er)
            {
                Globals.ThrowError(er, MethodInfo.GetCurrentMethod().Name);
            }

            ParentForm.Refresh();
        }

        /// <summary>
        /// Sets the initial drop effect. An "Event Flow" scheme refuses all drops. An event flow
        /// dragged onto a scheme that already has rules is refused. Everything else is offered as
        /// Copy. With no scheme, the effect is left untouched.
        /// </summary>
        private void pnl_Main_DragEnter(object sender, DragEventArgs e)
        {
            DORMENEXEventFlow ef = new DORMENEXEventFlow("", "");

            try
            {
                if (obj_CurrentScheme != null)
                {
                    if (obj_CurrentScheme.Type == "Event Flow")
                    {
                        e.Effect = DragDropEffects.None;
                        Cursor = Cursors.Arrow;
                        AllowDrop = false;
                        AllowDrop = true;
                    }
                    else
                    {
                        if (obj_CurrentScheme.GetRules().Count > 0 && e.Data.GetDataPresent(ef.GetType())) e.Effect = DragDropEffects.None;
                        else
                            e.Effect = DragDropEffects.Copy;
                    }
                }
            }

            catch (Exception er)
            {
                Globals.ThrowError(er, MethodInfo.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Replacing the list drops the preview rules, so they disappear at the next paint.
        /// </summary>
        private void pnl_Main_DragLeave(object sender, EventArgs e)
        {
            arr_DraggingRules = new ArrayList();
            pnl_Main.Invalidate();
        }

        /// <summary>
        /// Runs repeatedly while a drag moves over the panel and rebuilds the preview from scratch
        /// on each call. A single rule is cloned and centred in a 300 by 200 area at the cursor. An
        /// event flow becomes a scheme preview, but only while the current scheme has no rules. A
        /// list of rules is laid out side by side. The drop effect set by DragEnter is kept unless
        /// a case here sets None.
        /// </summary>
        private void pnl_Main_DragOver(object sender, DragEventArgs e)
        {
            Point pt;
            DORMENEXRule rl = new DORMENEXRule("", "");
            DORMENEXEventFlow ef = new DORMENEXEventFlow("", "");
            DORMENEXBundle act;
            try
            {               
                if (obj_CurrentScheme != null)
                {
                    if (obj_CurrentScheme.Type == "Event Flow")
                    {
                        e.Effect = DragDropEffects.None;
                    }
                    else
                    {
                        // Set Screen Point
                        pt = PointToClient(MousePosition);
                        int int_X, int_Y, int_X2;

                        // Update Rule Position
                        if (bln_SnapToGrid)
                        {
                            // With snapping on, the screen pixel is snapped before the conversion
                            // to world coordinates. For example, at Scale 2 and PanX 0, screen X
                            // 38 snaps to 50 and becomes world X 25.
                            int_X = (int) (GetSnap(pt.X) / obj_CurrentScheme.Scale - obj_CurrentScheme.PanX);
                            int_Y = (int) (GetSnap(pt.Y) / obj_CurrentScheme.Scale - obj_CurrentScheme.PanY);
                        }
                        else
                        {
                            int_X = (int) (pt.X / obj_CurrentScheme.Scale - obj_CurrentScheme.PanX);
                            int_Y = (int) (pt.Y / obj_CurrentScheme.Scale - obj_CurrentScheme.PanY);
                        }

                        // Clearing both kinds of preview first means only the data type found on
                        // this call is shown.
                        obj_DraggingScheme = null;
                        arr_DraggingRules = new ArrayList();
                        arr_DraggingRules.Clear();

                        if (e.Data.GetDataPresent(rl.GetType()))
                        {
                            rl = (DORMENEXRule) e.Data.GetData(rl.GetType());
                            rl = rl.Clone();
                            // The rule's layout area is 300 by 200 and centred on the cursor in
                            // world units.
                            rl.InitializePositions(new Rectangle(int_X - 150, int_Y - 100, 300, 200));
                            arr_DraggingRules.Add(rl);
                        }
                        else if (e.Data.GetDataPresent(ef.GetType()))
                        {
                            if (obj_CurrentScheme.GetRules().Count > 0) e.Effect = DragDropEffects.None;
                            else
                            {
                                ef = (DORMENEXEventFlow) e.Data.GetData(ef.GetType());
                                obj_DraggingScheme = ef.GetMonitorScheme();
                            }
                        }
                        else if (e.Data.GetDataPresent(arr_DraggingRules.GetType()))
                        {
                            // The list taken from the data object is used as is, so its own rules
                            // receive the new event and positions.
                            arr_DraggingRules = (ArrayList) e.Data.GetData(arr_DraggingRules.GetType());
                            if (arr_DraggingRules.Count > 0)
                            {
                                rl = (DORMENEXRule) arr_DraggingRules[0];
                                act = rl.GetEvent();
                                int_X2 = int_X;
                                for (int int_Index = 0; int_Index < arr_DraggingRules.Count; int_Index++)
                                {
                                    rl = (DORMENEXRule) arr_DraggingRules[int_Index];
                                    rl.SetEvent(act);
                                    rl.InitializePositions(new Rectangle(int_X2 - 150, int_Y - 100, 300, 200));
                                    // Rules are placed 320 units apart from the cursor rightwards.
                                    // For example, 3 rules at cursor X 500 are centred at 500, 820
                                    // and 1140.
                                    int_X2 = int_X2 + 320;
                                }

                                // The shared event is centred over the row and raised 100 units.
                                // For 3 rules, 500 + 320 * 2 / 2 gives 820. For 2 rules, integer
                                // math gives 500 + 160 = 660.
                                act.SetPosition(int_X + 320 * (arr_DraggingRules.Count - 1) / 2, int_Y - 100);
                            }
                        }
                    }            
                }
            }

            catch (Exception er)
            {
                Globals.ThrowError(er, MethodInfo.GetCurrentMethod().Name);
            }

            pnl_Main.Invalidate();
        }
        
        /// <summary>
        /// Chooses the mode for this press. The middle button, or the left button in pan mode over
        /// no object, pans. An object under the cursor is selected and prepared for dragging,
        /// resizing or the context menu. A left press on empty space starts a rubber band. Every
        /// press first clears the selection and the resize and selection flags.
        /// </summary>
        private void pnl_Main_MouseDown(object sender, MouseEventArgs e)
        {
            DORMENEXRule rl = new DORMENEXRule("", "");
            DORMENEXBundle act = new DORMENEXBundle("", "");
            Forms.MainForm frmMain = (Forms.MainForm) ParentForm;	
				
            try
            {
                // Every context item is hidden first, and the right-click branch below shows only
                // those that fit the clicked object.
                btn_RenameStep.Visible = false;
                btn_CreateSubflow.Visible = false;
                btn_ViewSubflow.Visible = false;
                btn_RemoveSubflow.Visible = false;
                btn_CreateSubflowFromExisting.Visible = false;
                btn_SendEvent.Visible = false;
                btn_DeleteRule.Visible = false;
				hideToolStripMenuItem.Visible = false;
				unhideToolStripMenuItem.Visible = false;

                if (obj_CurrentScheme != null)
                {
                    int int_X = (int) (e.X / obj_CurrentScheme.Scale - obj_CurrentScheme.PanX);
                    int int_Y = (int) (e.Y / obj_CurrentScheme.Scale - obj_CurrentScheme.PanY);

                    obj_SelectedObject = null;
                    bln_Selecting = false;
                    bln_ResizeRule = false;

                    if (e.Button == MouseButtons.Middle || (e.Button == MouseButtons.Left && bln_Pan && obj_MouseOverObject == null))
                    {
                        // The middle button, or the left one with Pan on over no object, pans.
                        // Stores the cursor minus the on-screen pan. MouseMove then divides the
                        // difference by Scale to get the new pan. Example: Scale 2, PanX 10, a
                        // press at 100 gives an offset of 80, and moving to 120 gives PanX = 20.
                        int_OffsetX = (int) (e.X - obj_CurrentScheme.PanX * obj_CurrentScheme.Scale);
                        int_OffsetY = (int) (e.Y - obj_CurrentScheme.PanY * obj_CurrentScheme.Scale);
                    }
                    else if (obj_MouseOverObject != null)
                    {
                        // The hover object found by the last MouseMove becomes the selection, so a
                        // press with no prior move over an object selects nothing.
                        obj_SelectedObject = obj_MouseOverObject;
                        pnl_Main.Invalidate();

                        // If mouse is over event/action and step does not exist, create new one
                        if (obj_SelectedObject.GetType() == act.GetType())
                        {
                            // A lone event or action that is not a reference object is wrapped at
                            // once in a new expanded step 300 wide, so it can be dragged and
                            // merged like any step.
                            act = (DORMENEXBundle) obj_SelectedObject;
                            if (act.GetStep() == null && !act.ReferenceObject)
                            {
                                rl = new DORMENEXRule(Globals.GetNewGUID(), "Step");
                                rl.Type = "Step";
                                rl.Width = 300;
                                if (act.Type == "Action") rl.AddStepAction(act);
                                else if (act.Type == "Event") rl.AddStepEvent(act);
                                obj_CurrentScheme.AddStep(rl);
                                // An event's new step is placed 40 units above it, while an
                                // action's step sits at the action's own position.
                                if (act.Type == "Event") rl.SetPosition(act.X, act.Y - 40);
                                else rl.SetPosition(act.X, act.Y);
                                act.SetStep(rl);
                                rl.Expanded = true;
                                rl.RepositionStepChildren();
                            }
                        }

                        // Prepare Object to be dragged
                        if (obj_SelectedObject.GetType() == rl.GetType() || (act.GetStep() != null))
                        {
                            if (act != null) 
                            {
                                if (act.Type != "")
                                {
                                    // On a right click, Hide or Unhide is offered for a bundle
                                    // that is not an event, or is a reference object, and whose
                                    // step is missing or holds only one kind of child. Which of
                                    // the two appears follows the bundle's Visible flag.
                                    if (act.GetStep() == null || act.GetStep().GetStepActions().Count == 0 || act.GetStep().GetStepEvents().Count == 0)
                                    {
                                        if (act.Type != "Event" || act.ReferenceObject)
                                        {
                                            if (e.Button == MouseButtons.Right)
                                            {
                                                if (act.Visible) hideToolStripMenuItem.Visible = true;
                                                else unhideToolStripMenuItem.Visible = true;
                                            }
                                        }
                                    }
                                }
                            }

                            // A bundle that belongs to a step is swapped for its step, so the step
                            // becomes the selection and is what MouseMove drags.
                            if (obj_SelectedObject.GetType() == rl.GetType()) rl = (DORMENEXRule) obj_SelectedObject;
                            else
                            {
                                rl = act.GetStep();
                                obj_SelectedObject = rl;
                            }

                            if (e.Button == MouseButtons.Left)
                            {
                                // Resize zone of 3 world units on either border edge. For example,
                                // with a border at X 100 and width 300, presses at world X 97 to
                                // 103 or 397 to 403 resize.
                                if (Math.Abs(int_X - rl.GetBorder().X) <= 3)
                                {
                                    bln_ResizeRule = true;
                                    Cursor = Cursors.SizeWE;
                                }
                                else if (Math.Abs(rl.GetBorder().X + rl.GetBorder().Width - int_X) <= 3)
                                {
                                    bln_ResizeRule = true;
                                    Cursor = Cursors.SizeWE;
                                }
                                else bln_ResizeRule = false;
                            }

                            // Keeps the grab point stable while dragging. For example, a rule at
                            // (200, 100) pressed at (230, 120) gets an offset of (30, 20), and
                            // MouseMove places it at the cursor minus that.
                            int_OffsetX = int_X - rl.X;
                            int_OffsetY = int_Y - rl.Y;
                            pnl_Main.Invalidate();

                            // Builds the context menu for the clicked rule or step. Deletion is
                            // shown for all, but is disabled on "Event Flow" schemes.
                            if (e.Button == MouseButtons.Right)
                            {
                                btn_DeleteRule.Visible = true;
                                btn_DeleteRule.Enabled = (obj_CurrentScheme.Type != "Event Flow");

                                // Every step shows Send Event, enabled only in stats mode. The
                                // delete item is relabelled "Split Step".
                                if (rl.Type == "Step")
                                {
                                    btn_SendEvent.Visible = true;
                                    if (bln_ShowStats) btn_SendEvent.Enabled = true;
                                    else btn_SendEvent.Enabled = false;

                                    // An empty SubflowID means no subflow. A step with only
                                    // actions or only events loses the delete item. A step with
                                    // both kinds gets rename and the subflow assignment options.
                                    if (rl.SubflowID == "")
                                    {
                                        if (rl.GetStepActions().Count > 0) btn_SendEvent.Enabled = bln_ShowStats;
                                        if ((rl.GetStepActions().Count > 0 && rl.GetStepEvents().Count == 0) || (rl.GetStepActions().Count == 0 && rl.GetStepEvents().Count > 0))
                                        {
                                            btn_DeleteRule.Visible = false;
                                        }
                                        else
                                        {
                                            btn_RenameStep.Visible = true;
                                            btn_SendEvent.Visible = true;
                                          
                                            // The existing-flow submenu appears only when the main
                                            // form holds more than one scheme. It is rebuilt on
                                            // each right click and lists every scheme whose Name
                                            // differs from the current one. Each item's Tag
                                            // carries the scheme ID read by UseSchemeClick.
                                            if (frmMain.arr_MonitorSchemes.Count > 1)
                                            {
                                                btn_CreateSubflowFromExisting.Visible = true;
                                                btn_CreateSubflowFromExisting.DropDownItems.Clear();
                                                ToolStripItem stripItem;
                                                foreach (Object myKey in frmMain.arr_MonitorSchemes.Keys)
                                                {
                                                    DORMENEXMonitorScheme ms = (DORMENEXMonitorScheme)frmMain.arr_MonitorSchemes[myKey];
                                                    if (ms.Name != obj_CurrentScheme.Name)
                                                    {
                                                        stripItem = btn_CreateSubflowFromExisting.DropDownItems.Add(ms.Name, Drawing.GetConnectorImage("", "Monitor Scheme", false), new EventHandler(UseSchemeClick));
                                                        stripItem.Tag = ms.ID;
                                                    }
                                                }
                                            }

                                            btn_CreateSubflow.Visible = true;                                                                 
                                            
                                        }
                                    }
                                    else
                                    {
                                        btn_ViewSubflow.Visible = true;
                                        btn_RemoveSubflow.Visible = true;
                                    }

                                    btn_DeleteRule.Text = "Split Step";
                                }
                                else btn_DeleteRule.Text = "Delete Rule";

                                // The point is relative to this control. pnl_Main fills it from
                                // (0, 0), so the menu opens at the click.
                                ctx_Menu.Show(this, new Point(e.X, e.Y));
                            }
                        }
                        else
                        {
                            // Prepare Event for Dragging
                            act = (DORMENEXBundle) obj_SelectedObject;

                            if (act.GetStep() != null)
                            {
                                if (act.GetStep().GetStepEvents().Count > 0 && act.GetStep().GetStepActions().Count > 0) obj_SelectedObject = act.GetStep();
                                int_OffsetX = int_X - act.GetStep().X;
                                int_OffsetY = int_Y - act.GetStep().Y;
                            }
                            else
                            {
                                // For a bundle with no step, the drag offset is measured from the
                                // bundle's own position.
                                int_OffsetX = int_X - act.X;
                                int_OffsetY = int_Y - act.Y;
                            }
                        }
                    }
                    else
                    {
                        // Only a left press starts a rubber band. A right press on empty space
                        // just leaves nothing selected.
                        obj_MouseOverObject = null;
                        if (e.Button == MouseButtons.Left)
                        {
                            bln_Selecting = true;
                            // The band starts as a 1 by 1 rectangle at the world cursor, and the
                            // offsets hold this start corner for MouseMove.
                            rect_Selection = new Rectangle(int_X, int_Y, 1, 1);
                            int_OffsetX = int_X;
                            int_OffsetY = int_Y;
                        }
                    }
                    // Clearing hover means the repaint after the press shows no grey box until the
                    // mouse moves again.
                    obj_MouseOverObject = null;
                    pnl_Main.Invalidate();
                }
            }

            catch (Exception er)
            {
                Globals.ThrowError(er, MethodInfo.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Recomputes the hover object on every move, then acts by mode. It pans with the middle
        /// button, or with the left button in pan mode when nothing is selected. A left drag
        /// resizes or moves the selection and looks for a merge target. A left drag with no
        /// selection stretches the rubber band. With no button pressed, it hit-tests for hover and
        /// sets the cursor.
        /// </summary>
        private void pnl_Main_MouseMove(object sender, MouseEventArgs e)
        {
            object obj;
            DORMENEXRule rl = new DORMENEXRule("", "");
            DORMENEXBundle act = new DORMENEXBundle("", "");
            DORMENEXBundle actSelected;
            Hashtable ht_Actions, ht_Events;
            int int_X, int_Y;
            bool bln_Range = true;

            try
            {
                // Taking focus on each move lets the control receive mouse-wheel zoom without a
                // click first.
                Focus();
                obj_MouseOverObject = null;
                if (obj_CurrentScheme != null)
                {
                    // Set to current mouse position
                    int_X = (int) (e.X / obj_CurrentScheme.Scale - obj_CurrentScheme.PanX);
                    int_Y = (int) (e.Y / obj_CurrentScheme.Scale - obj_CurrentScheme.PanY);

                    // Pan DrawingSpace
                    if (e.Button == MouseButtons.Middle || (e.Button == MouseButtons.Left && bln_Pan && obj_SelectedObject == null))
                    {
                        // Inverts the offset stored by MouseDown, as that comment traces. The pan
                        // is stored in the scheme, so it is flagged as a change.
                        Cursor = Cursors.NoMove2D;
                        obj_CurrentScheme.PanX = (int) ((e.X - int_OffsetX) / obj_CurrentScheme.Scale);
                        obj_CurrentScheme.PanY = (int) ((e.Y - int_OffsetY) / obj_CurrentScheme.Scale);
                        Globals.frm_Main.ChangesMade(true);
                    }
                    else
                    {
                        // Drag Selected Object
                        if (e.Button == MouseButtons.Left)
                        {
                            if (obj_SelectedObject != null)
                            {
                                // Resize Rule
                                if (bln_ResizeRule)
                                {
                                    rl = (DORMENEXRule) obj_SelectedObject;
                                    // Width grows symmetrically about the centre X. For example, X
                                    // 200 with the cursor at world 360 gives Width 320.
                                    rl.Width = Math.Abs(int_X - rl.X) * 2;
                                    pnl_Main.Invalidate();
                                }
                                else
                                {
                                    // Snap to Grid
                                    if (bln_SnapToGrid)
                                    {
                                        // The snapped screen point is converted back to world
                                        // coordinates, and the grab offset is applied afterwards.
                                        // This snaps the cursor rather than the object's edge.
                                        int_X = (int) (GetSnap(e.X) / obj_CurrentScheme.Scale - obj_CurrentScheme.PanX);
                                        int_Y = (int) (GetSnap(e.Y) / obj_CurrentScheme.Scale - obj_CurrentScheme.PanY);
                                    }

                                    Cursor = Cursors.SizeAll;
                                    obj = obj_SelectedObject;

                                    // Set selected event/action instead of step
                                    if (obj_SelectedObject.GetType() == rl.GetType())
                                    {
                                        rl = (DORMENEXRule) obj_SelectedObject;

                                        // A step with only actions or only events is handled
                                        // through its first bundle, so the target search below can
                                        // find something to merge it with.
                                        if (rl.Type == "Step")
                                        {
                                            if (rl.GetStepActions().Count >= 1 && rl.GetStepEvents().Count == 0) obj = rl.GetStepActions()[0];
                                            else if (rl.GetStepActions().Count == 0 && rl.GetStepEvents().Count >= 1) obj = rl.GetStepEvents()[0];
                                        }
                                    }
   
                                    // A rule or a two-sided step is moved by its anchor. No merge
                                    // target is searched for in this case.
                                    if (obj.GetType() == rl.GetType())
                                    {
                                        // Move Rule
                                        rl = (DORMENEXRule) obj;
                                        rl.SetPosition(int_X - int_OffsetX, int_Y - int_OffsetY);
                                    }
                                    else if (obj.GetType() == act.GetType())
                                    {
                                        // Move Bundle
                                        actSelected = (DORMENEXBundle) obj;

                                        // If bundle is part of a step, move step
                                        if (actSelected.GetStep() != null)
                                        {
                                            // A bundle inside a step moves the whole step, keeping
                                            // the step's children together.
                                            rl = actSelected.GetStep();
                                            rl.SetPosition(int_X - int_OffsetX, int_Y - int_OffsetY);
                                        }
                                        else actSelected.SetPosition(int_X - int_OffsetX, int_Y - int_OffsetY);

                                        // Check for Mouse Over in all bundles not inside the same rule
                                        // Check for Actions
                                        ht_Actions = obj_CurrentScheme.GetRules();

                                        // Searches each rule's actions and then its event for the
                                        // first bundle whose region touches the dragged bundle's
                                        // border. That bundle becomes the hover target, and the
                                        // Cross cursor signals that releasing will merge. MouseUp
                                        // reads the target.
                                        foreach (Object Key in ht_Actions.Keys)
                                        {
                                            rl = (DORMENEXRule)ht_Actions[Key];

                                            ht_Events = rl.GetActions();

                                            foreach (Object Key2 in ht_Events.Keys)
                                            {
                                                act = (DORMENEXBundle)ht_Events[Key2];
                                                // Skips the dragged bundle itself, and bundles in
                                                // the same step unless they have no step.
                                                if (act != obj && (act.GetStep() != actSelected.GetStep() || act.GetStep() == null))                                            
                                                {
                                                    if (act.GetRegion().IsVisible(actSelected.GetBorder()))
                                                    {
                                                        obj_MouseOverObject = act;
                                                        Cursor = Cursors.Cross;
                                                        pnl_Main.Invalidate();
                                                        break;
                                                    }
                                                }
                                            }

                                            if (obj_MouseOverObject != null) break;

                                            // Check for Events
                                            act = rl.GetEvent();

                                            // The rule's event is only compared against the
                                            // dragged object, not against its step.
                                            if (act != obj)
                                            {
                                                if (act.GetRegion().IsVisible(actSelected.GetBorder()))
                                                {
                                                    obj_MouseOverObject = act;
                                                    Cursor = Cursors.Cross;
                                                    pnl_Main.Invalidate();
                                                    break;
                                                }
                                            }

                                            if (obj_MouseOverObject != null) break;
                                        }
                                    }
                                }
                            }

                            // Compute Selection Area
                            else if (bln_Selecting)
                            {
                                // Normalised so that dragging in any direction gives a positive
                                // size. For example, a start of (100, 100) with the cursor at (60,
                                // 130) gives (60, 100, 40, 30).
                                rect_Selection = new Rectangle(Math.Min(int_OffsetX, int_X), Math.Min(int_OffsetY, int_Y), Math.Abs(int_X - int_OffsetX), Math.Abs(int_Y - int_OffsetY));                                                                
                                pnl_Main.Invalidate();
                            }
                        }

                        // Do Mouse Over
                        else if (bln_Range)
                        {
                            // Set Cursor
                            if (bln_Pan) Cursor = Cursors.SizeAll;
                            else Cursor = Cursors.Arrow;

                            // Check for Steps
                            ht_Events = obj_CurrentScheme.GetSteps();

                            // Only plain rules and steps holding both events and actions are hit
                            // here. One-sided steps are found through their bundles in the loop
                            // below. The first hit wins, and an edge within 5 units shows the
                            // resize cursor, while MouseDown accepts a resize only within 3.
                            foreach (Object Key in ht_Events.Keys)
                            {
                                obj = Key;
                                rl = (DORMENEXRule)ht_Events[obj];
                                if (rl.Type == "Rule" || (rl.GetStepEvents().Count > 0 && rl.GetStepActions().Count > 0))
                                {
                                    if (rl.GetRegion().IsVisible(int_X, int_Y))
                                    {
                                        obj_MouseOverObject = rl;
                                        if (int_X - rl.GetBorder().X <= 5) Cursor = Cursors.SizeWE;
                                        else if (rl.GetBorder().X + rl.GetBorder().Width - int_X <= 5) Cursor = Cursors.SizeWE;
                                        else Cursor = Cursors.Hand;
                                        pnl_Main.Invalidate();
                                        break;
                                    }
                                }
                            }

                            // Check for rules
                            ht_Events = obj_CurrentScheme.GetRules();

                            // No break follows a rule hit, so a later event, action or
                            // reference-object hit, or a later rule, overwrites the hover. An
                            // event hit ends the whole search. An action or reference hit ends
                            // only its inner loop.
                            foreach (Object Key in ht_Events.Keys)
                            {
                                obj = Key;
                                rl = (DORMENEXRule)ht_Events[obj];

                                if (rl.GetRegion().IsVisible(int_X, int_Y))
                                {
                                    obj_MouseOverObject = rl;
                                    if (int_X - rl.GetBorder().X <= 5) Cursor = Cursors.SizeWE;
                                    else if (rl.GetBorder().X + rl.GetBorder().Width - int_X <= 5) Cursor = Cursors.SizeWE;
                                    else Cursor = Cursors.Hand;
                                    pnl_Main.Invalidate();
                                }

                                // Check for Event
                                act = rl.GetEvent();
                                if (act.GetRegion().IsVisible(int_X, int_Y))
                                {
                                    obj_MouseOverObject = act;
                                    Cursor = Cursors.Hand;
                                    pnl_Main.Invalidate();
                                    break;
                                }

                                // Check for Actions
                                ht_Actions = rl.GetActions();

                                foreach (Object Key2 in ht_Actions.Keys)
                                {
                                    obj = Key2;
                                    act = (DORMENEXBundle)ht_Actions[obj];
                                    if (act.GetRegion().IsVisible(int_X, int_Y))
                                    {
                                        obj_MouseOverObject = act;
                                        Cursor = Cursors.Hand;
                                        pnl_Main.Invalidate();
                                        break;
                                    }
                                }

                                // Check for Reference Objects
                                ht_Actions = rl.GetReferenceObjects();

                                foreach (Object Key2 in ht_Actions.Keys)
                                {
                                    obj = Key2;
                                    act = (DORMENEXBundle)ht_Actions[obj];
                                    if (act.GetRegion().IsVisible(int_X, int_Y))
                                    {
                                        obj_MouseOverObject = act;
                                        Cursor = Cursors.Hand;
                                        pnl_Main.Invalidate();
                                        break;
                                    }
                                }

                            }
                        }
                    }

                    // Clear Dragging Bundles if not button down
                    if (e.Button == MouseButtons.None)
                    {
                        // Releasing outside a drag discards any leftover preview rules.
                        arr_DraggingRules = new ArrayList();
                    }

                    pnl_Main.Invalidate();
                }
            }

            catch (Exception er)
            {
                Globals.ThrowError(er, MethodInfo.GetCurrentMethod().Name);
            }
        }
        /// <summary>
        /// Resets the resize and rubber-band modes and the cursor. When a bundle was dropped on a
        /// hover target found during the drag, it joins the two bundles in a step. The case depends
        /// on which of them already belong to a step.
        /// </summary>
        private void pnl_Main_MouseUp(object sender, MouseEventArgs e)
        {
            DORMENEXRule rl = new DORMENEXRule("", "");
            DORMENEXBundle act = new DORMENEXBundle("", "");
            DORMENEXBundle actMouseOver, actSelected;
            bln_ResizeRule = false;
            bln_Selecting = false;

            try
            {
                if (bln_Pan) Cursor = Cursors.SizeAll;
                else Cursor = Cursors.Arrow;

                // Create Step if Action being moved over Event
                if (obj_SelectedObject != null)
                {
                    if (obj_MouseOverObject != null)
                    {
                        object obj = obj_SelectedObject;

                        // Set selected event/action instead of step
                        if (obj_SelectedObject.GetType() == rl.GetType())
                        {
                            rl = (DORMENEXRule) obj_SelectedObject;

                            if (rl.Type == "Step")
                            {
                                if (rl.GetStepActions().Count >= 1 && rl.GetStepEvents().Count == 0) obj = rl.GetStepActions()[0];
                                else if (rl.GetStepActions().Count == 0 && rl.GetStepEvents().Count >= 1) obj = rl.GetStepEvents()[0];
                            }
                        }

                        // Prepare variables
                        if (obj_MouseOverObject.GetType() == act.GetType() && obj.GetType() == act.GetType())
                        {
                            actMouseOver = (DORMENEXBundle) obj_MouseOverObject;
                            actSelected = (DORMENEXBundle) obj;
                            // Neither bundle is in a step. A new expanded step 300 wide is created
                            // only when the names match or the types differ, such as an action
                            // dropped on an event, and it is placed at the target.
                            if (actSelected.GetStep() == null && actMouseOver.GetStep() == null)
                            {
                                // Create Step
                                rl = new DORMENEXRule(Globals.GetNewGUID(), "Step");
                                rl.Type = "Step";
                                rl.Width = 300;
                                if (actMouseOver.Name == actSelected.Name || actMouseOver.Type != actSelected.Type)
                                {
                                    obj_CurrentScheme.AddStep(rl);
                                    if (actMouseOver.Type == "Event") rl.SetPosition(actMouseOver.X, actMouseOver.Y - 40);
                                    else rl.SetPosition(actMouseOver.X, actMouseOver.Y);
                                    if (actSelected.Type == "Event") rl.AddStepEvent(actSelected);
                                    else rl.AddStepAction(actSelected);
                                    actSelected.SetStep(rl);
                                    if (actMouseOver.Type == "Event") rl.AddStepEvent(actMouseOver);
                                    else rl.AddStepAction(actMouseOver);
                                    actMouseOver.SetStep(rl);
                                    rl.Expanded = true;
                                    rl.RepositionStepChildren();
                                }
                            }
                            else if (actSelected.GetStep() != null && actMouseOver.GetStep() == null)
                            {
                                // The dragged bundle's step moves to the target and takes the
                                // target in.
                                rl = actSelected.GetStep();
                                rl.SetPosition(actMouseOver.X, actMouseOver.Y);
                                if (actMouseOver.Type == "Event") rl.AddStepEvent(actMouseOver);
                                else rl.AddStepAction(actMouseOver);
                                actMouseOver.SetStep(rl);
                                rl.Expanded = true;
                                rl.RepositionStepChildren();
                            }
                            else if (actMouseOver.GetStep() != null && actSelected.GetStep() == null)
                            {
                                // The target's step stays at the target and takes in the dragged
                                // bundle.
                                rl = actMouseOver.GetStep();
                                rl.SetPosition(actMouseOver.X, actMouseOver.Y);
                                if (actSelected.Type == "Event") rl.AddStepEvent(actSelected);
                                else rl.AddStepAction(actSelected);
                                actSelected.SetStep(rl);
                                rl.Expanded = true;
                                rl.RepositionStepChildren();
                            }
                            else if (actMouseOver.GetStep() != null && actSelected.GetStep() != null)
                            {
                                // Both bundles have steps. The dragged bundle is added to the
                                // target's step and pointed at it.
                                rl = actMouseOver.GetStep();
                                rl.SetPosition(actMouseOver.X, actMouseOver.Y);
                                if (actSelected.Type == "Event") rl.AddStepEvent(actSelected);
                                else rl.AddStepAction(actSelected);
                                actSelected.SetStep(rl);
                                rl.Expanded = true;
                                rl.RepositionStepChildren();
                            }
                        }
                        // Changes are flagged whenever a hover target existed at release, even if
                        // no merge case applied.
                        Globals.frm_Main.ChangesMade(true);
                        pnl_Main.Invalidate();
                    }
                }
            }

            catch (Exception er)
            {
                Globals.ThrowError(er, MethodInfo.GetCurrentMethod().Name);
            }
        }
        private void pnl_Main_SizeChanged(object sender, EventArgs e)
        {
            // The preview is a square a quarter of the control's width, right-aligned with a gap
            // of its top offset plus 20. For example, Width 612 and Top 3 give size 153 and Left
            // 612 - 153 - 3 - 20 = 436.
            pnl_DrawingPreview.Width = Width / 4;
            pnl_DrawingPreview.Height = pnl_DrawingPreview.Width;
            pnl_DrawingPreview.Left = Width - pnl_DrawingPreview.Width - pnl_DrawingPreview.Top - 20;
        }

        private void hScrollBar1_Scroll(object sender, ScrollEventArgs e)
        {
            if (obj_CurrentScheme == null) return;
            // Scroll Value tracks the view's left world edge, -PanX, so the change is subtracted
            // from PanX. For example, moving from 100 to 120 lowers PanX by 20 and the view shifts
            // 20 units right. Refresh repaints at once, which also resets the scroll bars.
            obj_CurrentScheme.PanX = obj_CurrentScheme.PanX + (e.OldValue - e.NewValue);
            Refresh();
        }

        private void vScrollBar1_Scroll(object sender, ScrollEventArgs e)
        {
            if (obj_CurrentScheme == null) return;
            // The vertical bar applies the same rule to PanY.
            obj_CurrentScheme.PanY = obj_CurrentScheme.PanY + (e.OldValue - e.NewValue);
            Refresh();
        }

        private void hideToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                // MouseDown has already swapped a bundle with a step for that step. For a step
                // with only actions or only events, every child is hidden. A step with both kinds
                // is left unchanged. After hiding, the selection is cleared.
                DORMENEXRule rl = (DORMENEXRule) obj_SelectedObject;
                DORMENEXBundle act;

                if (rl.GetStepActions().Count > 0 && rl.GetStepEvents().Count == 0)
                {
                    foreach (object Key in rl.GetStepActions())
                    {
                        act = (DORMENEXBundle)Key;
                        act.Visible = false;
                    }
                    obj_SelectedObject = null;
                    pnl_Main.Invalidate();
                }
                else if (rl.GetStepActions().Count == 0 && rl.GetStepEvents().Count > 0)
                {
                    foreach (object Key in rl.GetStepEvents())
                    {
                        act = (DORMENEXBundle)Key;
                        act.Visible = false;
                    }
                    obj_SelectedObject = null;
                    pnl_Main.Invalidate();
                }
            }

            catch (Exception er)
            {
                Globals.ThrowError(er, MethodInfo.GetCurrentMethod().Name);
            }
        }

        private void unhideToolStripMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                // Mirror of Hide, making every child of a one-sided step visible again and
                // clearing the selection.
                DORMENEXRule rl = (DORMENEXRule) obj_SelectedObject;
                DORMENEXBundle act;

                if (rl.GetStepActions().Count > 0 && rl.GetStepEvents().Count == 0)
                {
                    foreach (object Key in rl.GetStepActions())
                    {
                        act = (DORMENEXBundle)Key;
                        act.Visible = true;
                    }
                    obj_SelectedObject = null;
                    pnl_Main.Invalidate();
                }
                else if (rl.GetStepActions().Count == 0 && rl.GetStepEvents().Count > 0)
                {
                    foreach (object Key in rl.GetStepEvents())
                    {
                        act = (DORMENEXBundle)Key;
                        act.Visible = true;
                    }
                    obj_SelectedObject = null;
                    pnl_Main.Invalidate();
                }
            }

            catch (Exception er)
            {
                Globals.ThrowError(er, MethodInfo.GetCurrentMethod().Name);
            }
        }

        // Designer
        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// Context menu that MouseDown shows on right clicks over a rule or step, after choosing
        /// which items are visible.
        /// </summary>
        private ContextMenuStrip ctx_Menu;
        /// <summary>
        /// Thumbnail panel placed inside pnl_Main. It is sized by pnl_Main_SizeChanged and painted
        /// by pnl_DrawingPreview_Paint.
        /// </summary>
        private CustomPanel pnl_DrawingPreview;
        private ToolStripMenuItem btn_DeleteRule;
        private ToolStripMenuItem btn_RenameStep;
        private ToolStripMenuItem btn_ViewSubflow;
        private ToolStripMenuItem btn_CreateSubflow;
        private ToolStripMenuItem btn_CreateSubflowFromExisting;
        private ToolStripMenuItem btn_RemoveSubflow;
        private ToolStripMenuItem btn_SendEvent;
        /// <summary>
        /// The surface that holds all painting, mouse and drag-and-drop handling. The control
        /// itself only hosts it beside the two scroll-bar panels.
        /// </summary>
        private CustomPanel pnl_Main;
        private VScrollBar vScrollBar1;
        private HScrollBar hScrollBar1;
        private CustomPanel pnl_ScrollH;
        private CustomPanel pnl_ScrollV;
        private ToolStripMenuItem hideToolStripMenuItem;
        private ToolStripMenuItem unhideToolStripMenuItem;

        /// <summary>
        /// Disposes the designer container, which holds ctx_Menu, along with the base control's
        /// children.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer-style setup that creates the menu items, scroll bars and panels and wires their
        /// handlers. The "Assign to Existing Flow" item gets no click handler, because MouseDown
        /// fills its dropdown with items bound to UseSchemeClick. Both scroll bars move 5 per arrow
        /// click and 25 per page.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DrawingSpace));
            this.ctx_Menu = new ContextMenuStrip(this.components);
            this.btn_SendEvent = new ToolStripMenuItem();
            this.hideToolStripMenuItem = new ToolStripMenuItem();
            this.unhideToolStripMenuItem = new ToolStripMenuItem();
            this.btn_RenameStep = new ToolStripMenuItem();
            this.btn_ViewSubflow = new ToolStripMenuItem();
            this.btn_CreateSubflowFromExisting = new ToolStripMenuItem();
            this.btn_RemoveSubflow = new ToolStripMenuItem();
            this.btn_CreateSubflow = new ToolStripMenuItem();
            this.btn_DeleteRule = new ToolStripMenuItem();
            this.pnl_ScrollV = new CustomPanel();
            this.vScrollBar1 = new VScrollBar();
            this.pnl_DrawingPreview = new CustomPanel();
            this.pnl_ScrollH = new CustomPanel();
            this.hScrollBar1 = new HScrollBar();
            this.pnl_Main = new CustomPanel();
            this.ctx_Menu.SuspendLayout();
            this.pnl_ScrollV.SuspendLayout();
            this.pnl_ScrollH.SuspendLayout();
            this.pnl_Main.SuspendLayout();
            this.SuspendLayout();
            // 
            // ctx_Menu
            // 
            this.ctx_Menu.Items.AddRange(new ToolStripItem[] {
            this.btn_SendEvent,
            this.hideToolStripMenuItem,
            this.unhideToolStripMenuItem,
            this.btn_RenameStep,
            this.btn_ViewSubflow,
            this.btn_CreateSubflowFromExisting,
            this.btn_RemoveSubflow,
            this.btn_CreateSubflow,
            this.btn_DeleteRule});
            this.ctx_Menu.Name = "ctx_Menu";
            this.ctx_Menu.Size = new Size(213, 202);
            // 
            // btn_SendEvent
            // 
            this.btn_SendEvent.Image = ((Image)(resources.GetObject("btn_SendEvent.Image")));
            this.btn_SendEvent.Name = "btn_SendEvent";
            this.btn_SendEvent.Size = new Size(212, 22);
            this.btn_SendEvent.Text = "Send Simulated Event";
            this.btn_SendEvent.Click += new EventHandler(this.btn_SendEvent_Click);
            // 
            // hideToolStripMenuItem
            // 
            this.hideToolStripMenuItem.Image = Properties.Resources.element_down;
            this.hideToolStripMenuItem.Name = "hideToolStripMenuItem";
            this.hideToolStripMenuItem.Size = new Size(212, 22);
            this.hideToolStripMenuItem.Text = "Hide";
            this.hideToolStripMenuItem.Click += new EventHandler(this.hideToolStripMenuItem_Click);
            // 
            // unhideToolStripMenuItem
            // 
            this.unhideToolStripMenuItem.Image = Properties.Resources.element_view;
            this.unhideToolStripMenuItem.Name = "unhideToolStripMenuItem";
            this.unhideToolStripMenuItem.Size = new Size(212, 22);
            this.unhideToolStripMenuItem.Text = "Unhide";
            this.unhideToolStripMenuItem.Click += new EventHandler(this.unhideToolStripMenuItem_Click);
            // 
            // btn_RenameStep
            // 
            this.btn_RenameStep.Image = Properties.Resources.edit;
            this.btn_RenameStep.Name = "btn_RenameStep";
            this.btn_RenameStep.Size = new Size(212, 22);
            this.btn_RenameStep.Text = "Rename Step";
            this.btn_RenameStep.Click += new EventHandler(this.btn_RenameStep_Click);
            // 
            // btn_ViewSubflow
            // 
            this.btn_ViewSubflow.Image = Properties.Resources.branch_view;
            this.btn_ViewSubflow.Name = "btn_ViewSubflow";
            this.btn_ViewSubflow.Size = new Size(212, 22);
            this.btn_ViewSubflow.Text = "View Subflow";
            this.btn_ViewSubflow.Click += new EventHandler(this.btn_ViewSubflow_Click);
            // 
            // btn_CreateSubflowFromExisting
            // 
            this.btn_CreateSubflowFromExisting.Image = Properties.Resources.branch_element;
            this.btn_CreateSubflowFromExisting.Name = "btn_CreateSubflowFromExisting";
            this.btn_CreateSubflowFromExisting.Size = new Size(212, 22);
            this.btn_CreateSubflowFromExisting.Text = "Assign to Existing Flow";
            // 
            // btn_RemoveSubflow
            // 
            this.btn_RemoveSubflow.Image = Properties.Resources.branch_delete;
            this.btn_RemoveSubflow.Name = "btn_RemoveSubflow";
            this.btn_RemoveSubflow.Size = new Size(212, 22);
            this.btn_RemoveSubflow.Text = "Remove Subflow Assignment";
            this.btn_RemoveSubflow.Click += new EventHandler(this.btn_RemoveSubflow_Click);
            // 
            // btn_CreateSubflow
            // 
            this.btn_CreateSubflow.Image = Properties.Resources.branch_element_new;
            this.btn_CreateSubflow.Name = "btn_CreateSubflow";
            this.btn_CreateSubflow.Size = new Size(212, 22);
            this.btn_CreateSubflow.Text = "Assign to New Subflow";
            this.btn_CreateSubflow.Click += new EventHandler(this.btn_CreateSubflow_Click);
            // 
            // btn_DeleteRule
            // 
            this.btn_DeleteRule.Image = Properties.Resources.delete2;
            this.btn_DeleteRule.Name = "btn_DeleteRule";
            this.btn_DeleteRule.Size = new Size(212, 22);
            this.btn_DeleteRule.Text = "Delete Rule";
            this.btn_DeleteRule.Click += new EventHandler(this.btn_DeleteRule_Click);
            // 
            // pnl_ScrollV
            // 
            this.pnl_ScrollV.Controls.Add(this.vScrollBar1);
            this.pnl_ScrollV.Dock = DockStyle.Right;
            this.pnl_ScrollV.Location = new Point(593, 0);
            this.pnl_ScrollV.Name = "pnl_ScrollV";
            this.pnl_ScrollV.Size = new Size(19, 423);
            this.pnl_ScrollV.TabIndex = 6;
            // 
            // vScrollBar1
            // 
            this.vScrollBar1.Dock = DockStyle.Fill;
            this.vScrollBar1.LargeChange = 25;
            this.vScrollBar1.Location = new Point(0, 0);
            this.vScrollBar1.Name = "vScrollBar1";
            this.vScrollBar1.Size = new Size(19, 423);
            this.vScrollBar1.SmallChange = 5;
            this.vScrollBar1.TabIndex = 3;
            this.vScrollBar1.Scroll += new ScrollEventHandler(this.vScrollBar1_Scroll);
            // 
            // pnl_DrawingPreview
            // 
            this.pnl_DrawingPreview.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Right)));
            this.pnl_DrawingPreview.BackColor = Color.LightYellow;
            this.pnl_DrawingPreview.BorderStyle = BorderStyle.FixedSingle;
            this.pnl_DrawingPreview.Location = new Point(390, 3);
            this.pnl_DrawingPreview.Name = "pnl_DrawingPreview";
            this.pnl_DrawingPreview.Size = new Size(200, 200);
            this.pnl_DrawingPreview.TabIndex = 1;
            this.pnl_DrawingPreview.Visible = false;
            this.pnl_DrawingPreview.Paint += new PaintEventHandler(this.pnl_DrawingPreview_Paint);
            // 
            // pnl_ScrollH
            // 
            this.pnl_ScrollH.Controls.Add(this.hScrollBar1);
            this.pnl_ScrollH.Dock = DockStyle.Bottom;
            this.pnl_ScrollH.Location = new Point(0, 423);
            this.pnl_ScrollH.Name = "pnl_ScrollH";
            this.pnl_ScrollH.Padding = new Padding(0, 0, 19, 0);
            this.pnl_ScrollH.Size = new Size(612, 19);
            this.pnl_ScrollH.TabIndex = 5;
            // 
            // hScrollBar1
            // 
            this.hScrollBar1.Dock = DockStyle.Fill;
            this.hScrollBar1.LargeChange = 25;
            this.hScrollBar1.Location = new Point(0, 0);
            this.hScrollBar1.Name = "hScrollBar1";
            this.hScrollBar1.Size = new Size(593, 19);
            this.hScrollBar1.SmallChange = 5;
            this.hScrollBar1.TabIndex = 4;
            this.hScrollBar1.Scroll += new ScrollEventHandler(this.hScrollBar1_Scroll);
            // 
            // pnl_Main
            // 
            this.pnl_Main.AllowDrop = true;
            this.pnl_Main.BackColor = Color.Silver;
            this.pnl_Main.Controls.Add(this.pnl_DrawingPreview);
            this.pnl_Main.Dock = DockStyle.Fill;
            this.pnl_Main.Location = new Point(0, 0);
            this.pnl_Main.Name = "pnl_Main";
            this.pnl_Main.Size = new Size(612, 442);
            this.pnl_Main.TabIndex = 2;
            this.pnl_Main.DoubleClick += new EventHandler(this.pnl_Main_DoubleClick);
            this.pnl_Main.Paint += new PaintEventHandler(this.pnl_Main_Paint);
            this.pnl_Main.DragOver += new DragEventHandler(this.pnl_Main_DragOver);
            this.pnl_Main.MouseMove += new MouseEventHandler(this.pnl_Main_MouseMove);
            this.pnl_Main.DragDrop += new DragEventHandler(this.pnl_Main_DragDrop);
            this.pnl_Main.MouseDown += new MouseEventHandler(this.pnl_Main_MouseDown);
            this.pnl_Main.DragLeave += new EventHandler(this.pnl_Main_DragLeave);
            this.pnl_Main.MouseUp += new MouseEventHandler(this.pnl_Main_MouseUp);
            this.pnl_Main.DragEnter += new DragEventHandler(this.pnl_Main_DragEnter);
            this.pnl_Main.SizeChanged += new EventHandler(this.pnl_Main_SizeChanged);
            // 
            // DrawingSpace
            // 
            this.AllowDrop = true;
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = Color.Transparent;
            this.Controls.Add(this.pnl_Main);
            this.Controls.Add(this.pnl_ScrollV);
            this.Controls.Add(this.pnl_ScrollH);
            this.Name = "DrawingSpace";
            this.Size = new Size(612, 442);
            this.Load += new EventHandler(this.DrawingSpace_Load);
            this.ctx_Menu.ResumeLayout(false);
            this.pnl_ScrollV.ResumeLayout(false);
            this.pnl_ScrollH.ResumeLayout(false);
            this.pnl_Main.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
