namespace QuaroRix.DORMENEXControls
{
    partial class EventFlowWindow
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.btn_ExpandAll = new System.Windows.Forms.ToolStripButton();
            this.btn_CollapseAll = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.btn_ZoomIn = new System.Windows.Forms.ToolStripButton();
            this.btn_ZoomOut = new System.Windows.Forms.ToolStripButton();
            this.btn_ZoomAll = new System.Windows.Forms.ToolStripButton();
            this.btn_Reset = new System.Windows.Forms.ToolStripButton();
            this.btn_Pan = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.btn_ShowGrid = new System.Windows.Forms.ToolStripButton();
            this.btn_SnapToGrid = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
            this.btn_ViewPreviewWindow = new System.Windows.Forms.ToolStripButton();
            this.chk_ShowHiddenObjects = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.btn_SaveSnapshot = new System.Windows.Forms.ToolStripButton();
            this.obj_DrawingSpace = new DrawingSpace();
            this.toolStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // toolStrip1
            // 
            this.toolStrip1.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.btn_ExpandAll,
            this.btn_CollapseAll,
            this.toolStripSeparator1,
            this.btn_ZoomIn,
            this.btn_ZoomOut,
            this.btn_ZoomAll,
            this.btn_Reset,
            this.btn_Pan,
            this.toolStripSeparator2,
            this.btn_ShowGrid,
            this.btn_SnapToGrid,
            this.toolStripSeparator4,
            this.btn_ViewPreviewWindow,
            this.chk_ShowHiddenObjects,
            this.toolStripSeparator3,
            this.btn_SaveSnapshot});
            this.toolStrip1.Location = new System.Drawing.Point(0, 0);
            this.toolStrip1.Name = "toolStrip1";
            this.toolStrip1.RenderMode = System.Windows.Forms.ToolStripRenderMode.System;
            this.toolStrip1.Size = new System.Drawing.Size(813, 25);
            this.toolStrip1.TabIndex = 3;
            this.toolStrip1.Paint += new System.Windows.Forms.PaintEventHandler(this.toolStrip1_Paint);
            // 
            // btn_ExpandAll
            // 
            this.btn_ExpandAll.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btn_ExpandAll.Image = global::QuaroRix.Properties.Resources.expand;
            this.btn_ExpandAll.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btn_ExpandAll.Name = "btn_ExpandAll";
            this.btn_ExpandAll.Size = new System.Drawing.Size(23, 22);
            this.btn_ExpandAll.Text = "Expand All Rules";
            this.btn_ExpandAll.Click += new System.EventHandler(this.btn_ExpandAll_Click);
            // 
            // btn_CollapseAll
            // 
            this.btn_CollapseAll.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btn_CollapseAll.Image = global::QuaroRix.Properties.Resources.collapse;
            this.btn_CollapseAll.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btn_CollapseAll.Name = "btn_CollapseAll";
            this.btn_CollapseAll.Size = new System.Drawing.Size(23, 22);
            this.btn_CollapseAll.Text = "Collapse All Rules";
            this.btn_CollapseAll.Click += new System.EventHandler(this.btn_CollapseAll_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            this.toolStripSeparator1.Size = new System.Drawing.Size(6, 25);
            // 
            // btn_ZoomIn
            // 
            this.btn_ZoomIn.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btn_ZoomIn.Image = global::QuaroRix.Properties.Resources.zoom_in;
            this.btn_ZoomIn.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btn_ZoomIn.Name = "btn_ZoomIn";
            this.btn_ZoomIn.Size = new System.Drawing.Size(23, 22);
            this.btn_ZoomIn.Text = "Zoom In";
            this.btn_ZoomIn.Click += new System.EventHandler(this.btn_ZoomIn_Click);
            // 
            // btn_ZoomOut
            // 
            this.btn_ZoomOut.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btn_ZoomOut.Image = global::QuaroRix.Properties.Resources.zoom_out;
            this.btn_ZoomOut.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btn_ZoomOut.Name = "btn_ZoomOut";
            this.btn_ZoomOut.Size = new System.Drawing.Size(23, 22);
            this.btn_ZoomOut.Text = "Zoom Out";
            this.btn_ZoomOut.Click += new System.EventHandler(this.btn_ZoomOut_Click);
            // 
            // btn_ZoomAll
            // 
            this.btn_ZoomAll.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btn_ZoomAll.Image = global::QuaroRix.Properties.Resources.selection_view;
            this.btn_ZoomAll.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btn_ZoomAll.Name = "btn_ZoomAll";
            this.btn_ZoomAll.Size = new System.Drawing.Size(23, 22);
            this.btn_ZoomAll.Text = "Zoom All";
            this.btn_ZoomAll.Click += new System.EventHandler(this.btn_ZoomAll_Click);
            // 
            // btn_Reset
            // 
            this.btn_Reset.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btn_Reset.Image = global::QuaroRix.Properties.Resources.view_1_1;
            this.btn_Reset.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btn_Reset.Name = "btn_Reset";
            this.btn_Reset.Size = new System.Drawing.Size(23, 22);
            this.btn_Reset.Text = "Reset Zoom";
            this.btn_Reset.Click += new System.EventHandler(this.btn_Reset_Click);
            // 
            // btn_Pan
            // 
            this.btn_Pan.CheckOnClick = true;
            this.btn_Pan.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btn_Pan.Image = global::QuaroRix.Properties.Resources.signpost;
            this.btn_Pan.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btn_Pan.Name = "btn_Pan";
            this.btn_Pan.Size = new System.Drawing.Size(23, 22);
            this.btn_Pan.Text = "Pan Drawing Space";
            this.btn_Pan.Click += new System.EventHandler(this.btn_Pan_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            this.toolStripSeparator2.Size = new System.Drawing.Size(6, 25);
            // 
            // btn_ShowGrid
            // 
            this.btn_ShowGrid.CheckOnClick = true;
            this.btn_ShowGrid.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btn_ShowGrid.Image = global::QuaroRix.Properties.Resources.table_sql;
            this.btn_ShowGrid.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btn_ShowGrid.Name = "btn_ShowGrid";
            this.btn_ShowGrid.Size = new System.Drawing.Size(23, 22);
            this.btn_ShowGrid.Text = "View Grid";
            this.btn_ShowGrid.Click += new System.EventHandler(this.btn_ShowGrid_Click);
            // 
            // btn_SnapToGrid
            // 
            this.btn_SnapToGrid.CheckOnClick = true;
            this.btn_SnapToGrid.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btn_SnapToGrid.Image = global::QuaroRix.Properties.Resources.table_sql_check;
            this.btn_SnapToGrid.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btn_SnapToGrid.Name = "btn_SnapToGrid";
            this.btn_SnapToGrid.Size = new System.Drawing.Size(23, 22);
            this.btn_SnapToGrid.Text = "Snap to Grid";
            this.btn_SnapToGrid.Click += new System.EventHandler(this.btn_SnapToGrid_Click);
            // 
            // toolStripSeparator4
            // 
            this.toolStripSeparator4.Name = "toolStripSeparator4";
            this.toolStripSeparator4.Size = new System.Drawing.Size(6, 25);
            // 
            // btn_ViewPreviewWindow
            // 
            this.btn_ViewPreviewWindow.CheckOnClick = true;
            this.btn_ViewPreviewWindow.Image = global::QuaroRix.Properties.Resources.window_view;
            this.btn_ViewPreviewWindow.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btn_ViewPreviewWindow.Name = "btn_ViewPreviewWindow";
            this.btn_ViewPreviewWindow.Size = new System.Drawing.Size(131, 22);
            this.btn_ViewPreviewWindow.Text = "View Preview Window";
            this.btn_ViewPreviewWindow.Click += new System.EventHandler(this.btn_Preview_Click);
            // 
            // chk_ShowHiddenObjects
            // 
            this.chk_ShowHiddenObjects.CheckOnClick = true;
            this.chk_ShowHiddenObjects.Image = global::QuaroRix.Properties.Resources.sunglasses;
            this.chk_ShowHiddenObjects.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.chk_ShowHiddenObjects.Name = "chk_ShowHiddenObjects";
            this.chk_ShowHiddenObjects.Size = new System.Drawing.Size(129, 22);
            this.chk_ShowHiddenObjects.Text = "Show Hidden Objects";
            this.chk_ShowHiddenObjects.Click += new System.EventHandler(this.chk_ShowHiddenObjects_Click);
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            this.toolStripSeparator3.Size = new System.Drawing.Size(6, 25);
            // 
            // btn_SaveSnapshot
            // 
            this.btn_SaveSnapshot.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.btn_SaveSnapshot.Image = global::QuaroRix.Properties.Resources.camera2;
            this.btn_SaveSnapshot.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.btn_SaveSnapshot.Name = "btn_SaveSnapshot";
            this.btn_SaveSnapshot.Size = new System.Drawing.Size(23, 22);
            this.btn_SaveSnapshot.Text = "Save Snapshot";
            this.btn_SaveSnapshot.Click += new System.EventHandler(this.btn_SaveSnapshot_Click);
            // 
            // obj_DrawingSpace
            // 
            this.obj_DrawingSpace.AllowDrop = true;
            this.obj_DrawingSpace.BackColor = System.Drawing.Color.DarkGray;
            this.obj_DrawingSpace.Dock = System.Windows.Forms.DockStyle.Fill;
            this.obj_DrawingSpace.Location = new System.Drawing.Point(0, 25);
            this.obj_DrawingSpace.Name = "obj_DrawingSpace";
            this.obj_DrawingSpace.Size = new System.Drawing.Size(813, 590);
            this.obj_DrawingSpace.TabIndex = 4;
            // 
            // EventFlowWindow
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.Controls.Add(this.obj_DrawingSpace);
            this.Controls.Add(this.toolStrip1);
            this.Name = "EventFlowWindow";
            this.Size = new System.Drawing.Size(813, 615);
            this.Load += new System.EventHandler(this.EventFlowWindow_Load);
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.ToolStrip toolStrip1;
        private System.Windows.Forms.ToolStripButton btn_ExpandAll;
        private System.Windows.Forms.ToolStripButton btn_CollapseAll;
        private System.Windows.Forms.ToolStripButton btn_ZoomIn;
        public DrawingSpace obj_DrawingSpace;
        private System.Windows.Forms.ToolStripButton btn_SaveSnapshot;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripButton btn_ZoomOut;
        private System.Windows.Forms.ToolStripButton btn_ZoomAll;
        private System.Windows.Forms.ToolStripButton btn_Reset;
        private System.Windows.Forms.ToolStripButton btn_ViewPreviewWindow;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripButton btn_Pan;
        private System.Windows.Forms.ToolStripButton chk_ShowHiddenObjects;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
        private System.Windows.Forms.ToolStripButton btn_SnapToGrid;
        private System.Windows.Forms.ToolStripButton btn_ShowGrid;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator4;

    }
}
