/*
 * Provides a tab strip above a content panel, where each tab owns a control docked in pnl_Main and
 * only the selected tab's control is visible. Tabs live in arr_Tabs, whose order doubles as
 * selection order: the last item is the selected tab. AddTab, CloseTab and RefreshTabs assign each
 * tab's Left so tabs overlap by int_TabOverlap, with int_StartTab scrolling earlier tabs out of
 * view. pnl_Tabs_Paint marks which tabs fit, updates bln_IsOverlap and rebuilds the close and
 * arrow regions that the mouse handlers hit-test, so clicks and hover work from the geometry of
 * the previous paint.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Reflection;

using QuaroRix.DORMENEXObjects;
using QuaroRix.Utilities;

namespace QuaroRix.DORMENEXControls
{
    public class MainTabs : UserControl
    {
        private System.ComponentModel.IContainer components = null;
        private CustomPanel pnl_Tabs;
        private CustomPanel pnl_Main;
        /// <summary>
        /// 1-based Collection keyed by tab ID. Order matters: ChangeTabs moves the selected tab to
        /// the end, and painting in collection order draws it last, over its neighbours. Adding an
        /// ID that is already a key throws.
        /// </summary>
        public Microsoft.VisualBasic.Collection arr_Tabs = new Microsoft.VisualBasic.Collection();
        private TopTab obj_MouseOverTab;
        /// <summary>
        /// Pixels by which each tab starts before the right edge of the tab laid out before it.
        /// </summary>
        private int int_TabOverlap = 15;
        /// <summary>
        /// 1-based index of the first tab RefreshTabs lays out; tabs before it are parked at Left
        /// -10000. MoveLeft and MoveRight change it by one.
        /// </summary>
        private int int_StartTab = 1;
        /// <summary>
        /// Set when a tab's right edge reaches the last 27 pixels of the strip, where the arrow and
        /// close buttons sit; it gates MoveRight and the filled look of the right arrow.
        /// </summary>
        private bool bln_IsOverlap = false;
        /// <summary>
        /// Hit-test regions rebuilt at the end of every pnl_Tabs paint; they are null until the
        /// first paint, so button clicks do nothing before then. reg_MouseOverRegion holds a
        /// reference to whichever of the three the pointer is over.
        /// </summary>
        private Region reg_CloseButton, reg_MoveLeftButton, reg_MoveRightButton, reg_MouseOverRegion;
        #region " System Methods "

        public MainTabs()
        {
            InitializeComponent();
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
            this.pnl_Main = new QuaroRix.DORMENEXControls.CustomPanel();
            this.pnl_Tabs = new QuaroRix.DORMENEXControls.CustomPanel();
            this.SuspendLayout();
            // 
            // pnl_Main
            // 
            this.pnl_Main.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnl_Main.Location = new System.Drawing.Point(0, 25);
            this.pnl_Main.Name = "pnl_Main";
            this.pnl_Main.Padding = new System.Windows.Forms.Padding(1);
            this.pnl_Main.Size = new System.Drawing.Size(817, 522);
            this.pnl_Main.TabIndex = 1;
            this.pnl_Main.Paint += new System.Windows.Forms.PaintEventHandler(this.pnl_Main_Paint);
            // 
            // pnl_Tabs
            // 
            this.pnl_Tabs.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnl_Tabs.Location = new System.Drawing.Point(0, 0);
            this.pnl_Tabs.Name = "pnl_Tabs";
            this.pnl_Tabs.Size = new System.Drawing.Size(817, 25);
            this.pnl_Tabs.TabIndex = 0;
            this.pnl_Tabs.MouseLeave += new System.EventHandler(this.pnl_Tabs_MouseLeave);
            this.pnl_Tabs.Paint += new System.Windows.Forms.PaintEventHandler(this.pnl_Tabs_Paint);
            this.pnl_Tabs.MouseMove += new System.Windows.Forms.MouseEventHandler(this.pnl_Tabs_MouseMove);
            this.pnl_Tabs.MouseDown += new System.Windows.Forms.MouseEventHandler(this.pnl_Tabs_MouseDown);
            // 
            // MainTabs
            // 
            this.Controls.Add(this.pnl_Main);
            this.Controls.Add(this.pnl_Tabs);
            this.Name = "MainTabs";
            this.Size = new System.Drawing.Size(817, 547);
            this.Load += new System.EventHandler(this.MainTabs_Load);
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.MainTabs_Paint);
            this.ResumeLayout(false);
        }
        private void MainTabs_Load(object sender, EventArgs e)
        {
        }
        /// <summary>
        /// Draws the left, bottom and right edges only; the top is covered by the tab strip docked
        /// there.
        /// </summary>
        private void MainTabs_Paint(object sender, PaintEventArgs e)
        {
            Pen pen;
            pen = new Pen(Globals.ThemeColor);
            e.Graphics.DrawLine(pen, new Point(0, 0), new Point(0, this.Height - 1));
            e.Graphics.DrawLine(pen, new Point(0, this.Height - 1), new Point(this.Width - 1, this.Height - 1));
            e.Graphics.DrawLine(pen, new Point(this.Width - 1, this.Height - 1), new Point(this.Width - 1, 0));
            pen.Dispose();
        }
        #endregion
        #region " Clean Up"
        public void ClearTabs()
        {
            CloseAllTabs();
        }
        /// <summary>
        /// Rebuilds every tab's Left from scratch in collection order, starting at int_StartTab.
        /// With 100-pixel tabs and int_StartTab 2: tab 1 goes to -10000, tab 2 to 0, tab 3 to 85,
        /// tab 4 to 170. Since collection order is selection order, the selected tab lands last
        /// after a refresh.
        /// </summary>
        public void RefreshTabs()
        {
            int intCurLeft = 0;
            TopTab obj_Tab;
            try
            {
                for (int i = 1; i <= arr_Tabs.Count; i++)
                {
                    obj_Tab = (TopTab)arr_Tabs[i];
                    if (i >= int_StartTab)
                    {
                        obj_Tab.Left = intCurLeft;
                        intCurLeft = obj_Tab.Left + (obj_Tab.Width - int_TabOverlap);
                        obj_Tab.CreatePath(pnl_Tabs.Height - 1);

                        // bln_IsOverlap is only ever set here, not cleared; pnl_Tabs_Paint
                        // recomputes it and CloseTab clears it when no tabs remain.
                        if (obj_Tab.Left + obj_Tab.Width >= pnl_Tabs.Width - 27) bln_IsOverlap = true;
                    }
                    else
                    {
                        obj_Tab.Left = -10000;
                        obj_Tab.CreatePath(pnl_Tabs.Height - 1);
                    }
                }
                pnl_Tabs.Invalidate();
            }
            catch (Exception ex)
            {
                Globals.ThrowError(ex, MethodBase.GetCurrentMethod().Name);
            }
        }
        public void MoveLeft()
        {
            // Never goes below 1; RefreshTabs runs even when nothing changed, so positions are
            // rebuilt and the strip repainted.
            if (int_StartTab > 1) int_StartTab--;
            RefreshTabs();
        }
        public void MoveRight()
        {
            // Advances only while the last paint or refresh found an overflowing tab; nothing else
            // bounds int_StartTab.
            if (bln_IsOverlap) int_StartTab++;
            RefreshTabs();
        }
        public void AddEventFlowTab(DORMENEXMonitorScheme obj_Scheme)
        {
            // An ID that is already a key selects the existing tab instead of adding a second one
            // under the same key.
            if (arr_Tabs.Contains(obj_Scheme.ID))
            {
                ChangeTabs(obj_Scheme.ID);
            }
            else
            {
                TopTab obj_TopTab = AddTab(obj_Scheme.Name, new EventFlowWindow(),obj_Scheme.ID);
                EventFlowWindow obj_Control = (EventFlowWindow)obj_TopTab.obj_Control;
                // The scheme is assigned after AddTab has docked, added and selected the window.
                obj_Control.obj_DrawingSpace.obj_CurrentScheme = obj_Scheme;
            }
           
        }
        #endregion
        #region " Tabs "
        private TopTab AddTab(string str_Name, Control obj_Control, string str_ID)
        {
            TopTab obj_NewTab;
            TopTab obj_OldTab;
            int int_MaxLeft = 0;

            obj_NewTab = new TopTab(str_Name, Properties.Resources.branch);
            // With an empty str_ID the tab keeps whatever ID the TopTab constructor gave it.
            if (str_ID != "") obj_NewTab.ID = str_ID;

            // Finds the rightmost edge among existing tabs, including any parked at -10000; the
            // new tab starts int_TabOverlap before it. With tabs at 0 (width 100) and 85 (width
            // 120), the maximum is 205 and the new Left is 190; with no tabs it stays 0.
            for (int i = 1; i <= arr_Tabs.Count; i++)
            {
                obj_OldTab = (TopTab)arr_Tabs[i];
                int_MaxLeft = Math.Max(int_MaxLeft, (obj_OldTab.Left + obj_OldTab.Width));
            }

            obj_NewTab.obj_Control = obj_Control;
            obj_Control.Dock = DockStyle.Fill;
            pnl_Main.Controls.Add(obj_Control);
            if (int_MaxLeft > 0) int_MaxLeft = int_MaxLeft - int_TabOverlap;
            obj_NewTab.Left = int_MaxLeft;
            obj_NewTab.CreatePath(pnl_Tabs.Height - 1);
            
            // Keyed by ID so ChangeTabs, RenameTab and CloseTab(string) can find it by key.
            arr_Tabs.Add(obj_NewTab, obj_NewTab.ID, null, null );
            
            // Selecting puts the new tab at the end of the collection; RefreshTabs then lays all
            // tabs out again and MoveRight scrolls one tab if anything now overflows.
            ChangeTabs(obj_NewTab.ID);

            RefreshTabs();
            MoveRight();
            return obj_NewTab;
            
        }
        /// <summary>
        /// Closes the selected tab, which is the last item in arr_Tabs.
        /// </summary>
        public void CloseTopTab(bool bln_CheckForChanges)
        {
            if (arr_Tabs.Count > 0)
            {
                TopTab obj_Tab = (TopTab)arr_Tabs[arr_Tabs.Count ];
                CloseTab(obj_Tab, bln_CheckForChanges);
            }
        }
        public TopTab GetSelectedTab()
        {
            if (arr_Tabs.Count > 0)
            {
                TopTab obj_Tab = (TopTab)arr_Tabs[arr_Tabs.Count ];
                return obj_Tab;
            }
            else return null;
        }
        /// <summary>
        /// Closes from the first item until the collection is empty, stopping and returning false
        /// at the first tab whose close returns false.
        /// </summary>
        public bool CloseAllTabs()
        {
            while (arr_Tabs.Count > 0)
            {
                TopTab obj_Tab = (TopTab)arr_Tabs[ 1];
                if (!CloseTab(obj_Tab, true)) return false;
            }
            return true;
        }
        public void RenameTab(string str_ID, string str_NewName)
        {
            if (arr_Tabs.Contains(str_ID))
            {
                TopTab obj_Tab = (TopTab)arr_Tabs[str_ID];
                obj_Tab.Name = str_NewName;
                RefreshTabs();
                pnl_Tabs.Invalidate();
            }
        }
        public bool CloseTab(string str_ID)
        {
            if (arr_Tabs.Contains(str_ID))
            {
                TopTab obj_Tab = (TopTab)arr_Tabs[str_ID];
                return CloseTab(obj_Tab, true);
            }
            else return true;
        }
        public bool CloseTab(TopTab obj_Tab, bool bln_CheckForChanges)
        {
            // Captured before the tab is removed, because obj_Tab is reused in the loop below.
            // Tabs to the right move left by the closed tab's width minus the overlap: closing a
            // tab at Left 85 with width 120 shifts every tab with Left above 85 by 105.
            int int_Left = obj_Tab.Left;
            int int_Width = (obj_Tab.Width - int_TabOverlap);
           
            pnl_Main.Controls.Remove(obj_Tab.obj_Control);
            // The tab's control is taken out of pnl_Main and disposed, so it cannot be shown again
            // after closing.
            obj_Tab.obj_Control.Dispose();
            arr_Tabs.Remove(obj_Tab.ID);
            for (int i = 1; i <= arr_Tabs.Count ; i++)
            {
                obj_Tab = (TopTab)arr_Tabs[i];
                if (obj_Tab.Left > int_Left)
                {
                    obj_Tab.Left = obj_Tab.Left - int_Width;
                    obj_Tab.CreatePath(pnl_Tabs.Height - 1);
                }
            }

            if (arr_Tabs.Count > 0)
            {
                // The last remaining item, the tab selected before the closed one, becomes
                // selected.
                obj_Tab = (TopTab)arr_Tabs[arr_Tabs.Count];
                ChangeTabs(obj_Tab.ID);
            }
            else
            {
                // With no tabs left, the next tab is laid out from the first position again.
                int_StartTab = 1;
                bln_IsOverlap = false;
            }

            // Uses bln_IsOverlap from the last paint or refresh; when nothing overflows it scrolls
            // back one tab, and MoveLeft also re-lays out every tab through RefreshTabs.
            if (!bln_IsOverlap) MoveLeft();

            pnl_Main.Invalidate();
            pnl_Tabs.Invalidate();
            return true;
        }
        /// <summary>
        /// Hides every tab's control, moves the chosen tab to the end of arr_Tabs by removing and
        /// re-adding it under the same key, then shows its control. An ID that is not a key throws
        /// from the indexer. Positions are untouched; only the order that marks selection and draw
        /// order changes.
        /// </summary>
        public void ChangeTabs(string str_TabID)
        {
            TopTab obj_Tab;

            
            for (int i = 1; i <= arr_Tabs.Count ; i++)
            {
                obj_Tab = (TopTab)arr_Tabs[i];
                obj_Tab.obj_Control.Visible = false;
            }

            obj_Tab = (TopTab)arr_Tabs[str_TabID];
            arr_Tabs.Remove(str_TabID);
            arr_Tabs.Add(obj_Tab, obj_Tab.ID, null, null);

            obj_Tab.obj_Control.Visible = true;

            pnl_Tabs.Invalidate();
        }
        #endregion
        private void pnl_Tabs_MouseDown(object sender, MouseEventArgs e)
        {
            // Hover state is cleared so the next paint shows no button highlight. Each button is
            // tested against the regions from the last paint, independently of the others.
            reg_MouseOverRegion = null;
            if (reg_CloseButton != null)
            {
                if (reg_CloseButton.IsVisible(e.X, e.Y))
                {
                    CloseTopTab(true);
                    pnl_Main.Invalidate();
                }
            }

            if (reg_MoveLeftButton != null)
            {
                if (reg_MoveLeftButton.IsVisible(e.X, e.Y))
                {
                    MoveLeft();
                    pnl_Main.Invalidate();
                }
            }
            if (reg_MoveRightButton != null)
            {
                if (reg_MoveRightButton.IsVisible(e.X, e.Y))
                {
                    MoveRight();
                    pnl_Main.Invalidate();
                }
            }

            // obj_MouseOverTab comes from the last MouseMove, so a click over a tab selects it.
            if (obj_MouseOverTab != null)
            {
               ChangeTabs(obj_MouseOverTab.ID);
                pnl_Tabs.Invalidate();
            }
        }
        private void pnl_Tabs_MouseLeave(object sender, EventArgs e)
        {
            obj_MouseOverTab = null;
            reg_MouseOverRegion = null;
            pnl_Tabs.Invalidate();
        }
        private void pnl_Tabs_MouseMove(object sender, MouseEventArgs e)
        {
            bool bln_Found = false;
            TopTab obj_curTab;
            // Hover state is reset on every move and rebuilt: buttons first, then tabs only if no
            // button matched.
            obj_MouseOverTab = null;
            reg_MouseOverRegion = null;
            if (reg_CloseButton != null)
            {
                if (reg_CloseButton.IsVisible(e.X, e.Y))
                {
                    reg_MouseOverRegion = reg_CloseButton;
                    pnl_Tabs.Cursor = Cursors.Hand;
                    pnl_Tabs.Invalidate();
                    bln_Found = true;
                }
            }
            if (reg_MoveLeftButton != null)
            {
                if (reg_MoveLeftButton.IsVisible(e.X, e.Y))
                {
                    reg_MouseOverRegion = reg_MoveLeftButton;
                    pnl_Tabs.Cursor = Cursors.Hand;
                    pnl_Tabs.Invalidate();
                    bln_Found = true;
                }
            }
            if (reg_MoveRightButton != null)
            {
                if (reg_MoveRightButton.IsVisible(e.X, e.Y))
                {
                    reg_MouseOverRegion = reg_MoveRightButton;
                    pnl_Tabs.Cursor = Cursors.Hand;
                    pnl_Tabs.Invalidate();
                    bln_Found = true;
                }
            }

            if (!bln_Found)
            {
                // Only tabs the last paint marked Visible are tested, and the first match in
                // collection order wins.
                for (int i = 1; i <= arr_Tabs.Count; i++)
                {
                    obj_curTab = (TopTab)arr_Tabs[i];
                    if (obj_curTab.Visible)
                    {
                        if (obj_curTab.GetRegion().IsVisible(e.X, e.Y))
                        {
                            obj_MouseOverTab = obj_curTab;
                            pnl_Tabs.Invalidate();

                            pnl_Tabs.Cursor = Cursors.Hand;

                            bln_Found = true;
                            break;
                        }
                    }
                }
            }

            // Nothing under the pointer: repaint to drop any earlier highlight and restore the
            // arrow cursor.
            if (!bln_Found)
            {
                pnl_Tabs.Invalidate();
                pnl_Tabs.Cursor = Cursors.Arrow;
            }
        }
        private void pnl_Tabs_Paint(object sender, PaintEventArgs e)
        {
            TopTab obj_Tab;
            string str_TabType = "";
            Rectangle obj_Rec;
            System.Drawing.Drawing2D.GraphicsPath obj_LeftArrow = new System.Drawing.Drawing2D.GraphicsPath();
            System.Drawing.Drawing2D.GraphicsPath obj_RightArrow = new System.Drawing.Drawing2D.GraphicsPath();
            Pen l_Pen;
            Pen d_Pen = new Pen(Globals.ThemeColor);

            e.Graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
            e.Graphics.CompositingQuality = System.Drawing.Drawing2D.CompositingQuality.HighQuality;

            // The baseline under the tabs is white while tabs exist and theme-coloured when there
            // are none.
            if (arr_Tabs.Count == 0)
                e.Graphics.DrawLine(d_Pen, 0, pnl_Tabs.Height - 1, pnl_Tabs.Width - 1, pnl_Tabs.Height - 1);
            else
                e.Graphics.DrawLine(Pens.White, 0, pnl_Tabs.Height - 1, pnl_Tabs.Width - 1, pnl_Tabs.Height - 1);

            for (int i = 1; i <= arr_Tabs.Count; i++)
            {
                obj_Tab = (TopTab)arr_Tabs[i];

                // The last item is drawn as selected; hover styling applies only to the other
                // tabs.
                if (i == arr_Tabs.Count)
                    str_TabType = "Selected";
                else if (obj_Tab == obj_MouseOverTab)
                    str_TabType = "MouseOver";
                else
                    str_TabType = "";

                // Tabs whose right edge reaches the last 27 pixels are not drawn and are marked
                // hidden so MouseMove ignores them. bln_IsOverlap is overwritten on each pass, so
                // after the loop it reflects the last tab, the selected one.
                if (obj_Tab.Left + obj_Tab.Width < pnl_Tabs.Width - 27)
                {
                    obj_Tab.DrawTab(e.Graphics, str_TabType, pnl_Tabs.Width - 1, pnl_Tabs.Height - 1);
                    obj_Tab.Visible = true;
                    bln_IsOverlap = false;
                }
                else
                {
                    obj_Tab.Visible = false;
                    bln_IsOverlap = true;
                }

                // The theme baseline is redrawn after each unselected tab but not after the
                // selected one, which comes last.
                if (str_TabType != "Selected")
                    e.Graphics.DrawLine(d_Pen, 0, pnl_Tabs.Height - 1, pnl_Tabs.Width - 1, pnl_Tabs.Height - 1);
            }

            // The left arrow is a left-pointing triangle between x = Width-32 and Width-27, the
            // right arrow lies between Width-23 and Width-18, both spanning y 6 to 16; the close
            // box is 10x10 at x = Width-15, y = 6.
            obj_LeftArrow.AddLine(new Point(pnl_Tabs.Width - 32, 11), new Point(pnl_Tabs.Width - 27, 6));
            obj_LeftArrow.AddLine(new Point(pnl_Tabs.Width - 27, 6), new Point(pnl_Tabs.Width - 27, 16));
            obj_LeftArrow.CloseFigure();

            obj_RightArrow.AddLine(new Point(pnl_Tabs.Width - 23, 6), new Point(pnl_Tabs.Width - 23, 16));
            obj_RightArrow.AddLine(new Point(pnl_Tabs.Width - 23, 16), new Point(pnl_Tabs.Width - 18, 11));
            obj_RightArrow.CloseFigure();

            obj_Rec = new Rectangle(pnl_Tabs.Width - 15, 6, 10, 10);

            if (arr_Tabs.Count > 0) e.Graphics.FillRectangle(Brushes.White, obj_Rec);
            l_Pen = new Pen(Globals.ThemeColor);
            // With tabs open the close box gets a gradient and a white cross; with none it is
            // white with a theme-coloured cross.
            if (arr_Tabs.Count > 0)
            {
                using (Brush obj_Brush = new System.Drawing.Drawing2D.LinearGradientBrush(obj_Rec, Color.White, Globals.ThemeColor, 45f)) e.Graphics.FillRectangle(obj_Brush, obj_Rec);
                e.Graphics.DrawLine(Pens.White, obj_Rec.X + 2, obj_Rec.Y + 2, obj_Rec.X + obj_Rec.Width - 2, obj_Rec.Y + obj_Rec.Height - 2);
                e.Graphics.DrawLine(Pens.White, obj_Rec.X + 2, obj_Rec.Y + obj_Rec.Height - 2, obj_Rec.X + obj_Rec.Width - 2, obj_Rec.Y + 2);
            }
            else
            {
                e.Graphics.FillRectangle(Brushes.White, obj_Rec);
                e.Graphics.DrawLine(l_Pen, obj_Rec.X + 2, obj_Rec.Y + 2, obj_Rec.X + obj_Rec.Width - 2, obj_Rec.Y + obj_Rec.Height - 2);
                e.Graphics.DrawLine(l_Pen, obj_Rec.X + 2, obj_Rec.Y + obj_Rec.Height - 2, obj_Rec.X + obj_Rec.Width - 2, obj_Rec.Y + 2);
            }
            if(reg_MouseOverRegion != null && reg_CloseButton != null)
            {
                // The hover look inverts the gradient and adds a white border, and only while
                // there is a tab to close.
                if (reg_MouseOverRegion == reg_CloseButton && arr_Tabs.Count > 0)
                {
                    using (Brush obj_Brush = new System.Drawing.Drawing2D.LinearGradientBrush(obj_Rec, Globals.ThemeColor, Color.White, 45f)) e.Graphics.FillRectangle(obj_Brush, obj_Rec);
                    e.Graphics.DrawLine(Pens.White, obj_Rec.X + 2, obj_Rec.Y + 2, obj_Rec.X + obj_Rec.Width - 2, obj_Rec.Y + obj_Rec.Height - 2);
                    e.Graphics.DrawLine(Pens.White, obj_Rec.X + 2, obj_Rec.Y + obj_Rec.Height - 2, obj_Rec.X + obj_Rec.Width - 2, obj_Rec.Y + 2);
                    e.Graphics.DrawRectangle(Pens.White, obj_Rec);
                }
            }

            l_Pen.Dispose();
            l_Pen = new Pen(Globals.ThemeColor);
            // Each arrow gets the gradient only when its action is available, left when
            // int_StartTab is above 1 and right when bln_IsOverlap is set; otherwise it is filled
            // white. The white hover outline follows the same conditions.
            if (int_StartTab > 1)
                using (Brush obj_Brush = new System.Drawing.Drawing2D.LinearGradientBrush(obj_LeftArrow.GetBounds(), Color.White, Globals.ThemeColor, 45f)) e.Graphics.FillPath(obj_Brush, obj_LeftArrow);
            else
                e.Graphics.FillPath(Brushes.White, obj_LeftArrow);

            e.Graphics.DrawPath(l_Pen, obj_LeftArrow);
            if (reg_MouseOverRegion != null && reg_MoveLeftButton != null)
            {
                if (reg_MouseOverRegion == reg_MoveLeftButton && int_StartTab > 1)
                {
                    e.Graphics.DrawPath(Pens.White, obj_LeftArrow);
                }
            }

            if (bln_IsOverlap)
                using (Brush obj_Brush = new System.Drawing.Drawing2D.LinearGradientBrush(obj_RightArrow.GetBounds(), Color.White, Globals.ThemeColor, 45f)) e.Graphics.FillPath(obj_Brush, obj_RightArrow);
            else
                e.Graphics.FillPath(Brushes.White, obj_RightArrow);

            e.Graphics.DrawPath(l_Pen, obj_RightArrow);
            if (reg_MouseOverRegion != null && reg_MoveRightButton != null)
            {
                if (reg_MouseOverRegion == reg_MoveRightButton && bln_IsOverlap)
                {
                    e.Graphics.DrawPath(Pens.White, obj_RightArrow);
                }
            }
            // Regions are rebuilt from this paint's geometry so that hit tests follow resizes.
            // The old ones are only compared by reference after this, so they are released.
            if (reg_CloseButton != null) reg_CloseButton.Dispose();
            if (reg_MoveLeftButton != null) reg_MoveLeftButton.Dispose();
            if (reg_MoveRightButton != null) reg_MoveRightButton.Dispose();
            reg_CloseButton = new Region(obj_Rec);
            reg_MoveLeftButton = new Region(obj_LeftArrow);
            reg_MoveRightButton = new Region (obj_RightArrow);
            obj_LeftArrow.Dispose();
            obj_RightArrow.Dispose();
            d_Pen.Dispose();
            l_Pen.Dispose();
        }
        private void pnl_Main_Paint(object sender, PaintEventArgs e)
        {
            Pen pen = new Pen(Globals.ThemeColor);
            e.Graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
            e.Graphics.InterpolationMode = System.Drawing.Drawing2D.InterpolationMode.HighQualityBicubic;
            e.Graphics.CompositingQuality = System.Drawing.Drawing2D.CompositingQuality.HighQuality;
            if (arr_Tabs.Count > 0)
            {
                // With tabs open the panel is white with a border on every side but the top, which
                // meets the tab strip.
                e.Graphics.FillRectangle(Brushes.White, new Rectangle(0, 0, pnl_Main.Width, pnl_Main.Height));
                e.Graphics.DrawLine(pen, pnl_Main.Width - 1, 0, pnl_Main.Width - 1, pnl_Main.Height - 1);
                e.Graphics.DrawLine(pen, pnl_Main.Width - 1, pnl_Main.Height - 1, 0, pnl_Main.Height - 1);
                e.Graphics.DrawLine(pen, 0, pnl_Main.Height - 1, 0, 0);
            }
            else
            {
                // With no tabs, an image resource is drawn at two thirds of its size, positioned
                // from the whole control's size rather than pnl_Main's. A 300x150 image in an
                // 817x547 control gives x = 408 - 100 = 308, y = 273 - 50 = 223 and a size of
                // 200x100.
                Image canvas = Properties.Resources.Websphere_logo;
                Rectangle rec = new Rectangle(Convert.ToInt32(this.Bounds.Width / 2 - canvas.Width / 3), Convert.ToInt32(this.Bounds.Height / 2 - canvas.Height / 3), canvas.Width * 2 / 3, canvas.Height * 2 / 3);
                e.Graphics.DrawImage(canvas,
                rec);
                canvas.Dispose();
            }
            pen.Dispose();
        }
    }
}
