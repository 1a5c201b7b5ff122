namespace QuaroRix.Forms
{
    partial class MainForm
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

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.mnu_Main = new System.Windows.Forms.MenuStrip();
            this.mnu_File = new System.Windows.Forms.ToolStripMenuItem();
            this.mnu_NewScheme = new System.Windows.Forms.ToolStripMenuItem();
            this.mnu_Open = new System.Windows.Forms.ToolStripMenuItem();
            this.mnu_Save = new System.Windows.Forms.ToolStripMenuItem();
            this.mnu_SaveAs = new System.Windows.Forms.ToolStripMenuItem();
            this.mnu_Recent = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.mnu_ImportProject = new System.Windows.Forms.ToolStripMenuItem();
            this.mnu_LoadRepository = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.mnu_Settings = new System.Windows.Forms.ToolStripMenuItem();
            this.mnu_Exit = new System.Windows.Forms.ToolStripMenuItem();
            this.tls_Main = new System.Windows.Forms.ToolStrip();
            this.btn_NewScheme = new System.Windows.Forms.ToolStripButton();
            this.btn_Open = new System.Windows.Forms.ToolStripButton();
            this.btn_Save = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.btn_RunTime = new System.Windows.Forms.ToolStripButton();
            this.lbl_Stream = new System.Windows.Forms.ToolStripLabel();
            this.ddl_StreamID = new System.Windows.Forms.ToolStripComboBox();
            this.spl_Main = new System.Windows.Forms.SplitContainer();
            this.tab_Side = new System.Windows.Forms.TabControl();
            this.tab_Rules = new System.Windows.Forms.TabPage();
            this.pnl_Rules = new QuaroRix.DORMENEXControls.CustomFlowPanel();
            this.tab_Flows = new System.Windows.Forms.TabPage();
            this.pnl_Flows = new QuaroRix.DORMENEXControls.CustomFlowPanel();
            this.tab_Events = new System.Windows.Forms.TabPage();
            this.lst_Events = new System.Windows.Forms.ListBox();
            this.tab_Schemes = new System.Windows.Forms.TabPage();
            this.lst_Schemes = new System.Windows.Forms.ListBox();
            this.obj_Chart = new QuaroRix.Charting.ChartWindow();
            this.obj_MainTabs = new QuaroRix.DORMENEXControls.MainTabs();
            this.tmr_RunTime = new System.Windows.Forms.Timer(this.components);
            this.mnu_Main.SuspendLayout();
            this.tls_Main.SuspendLayout();
            this.spl_Main.Panel1.SuspendLayout();
            this.spl_Main.Panel2.SuspendLayout();
            this.spl_Main.SuspendLayout();
            this.tab_Side.SuspendLayout();
            this.tab_Rules.SuspendLayout();
            this.tab_Flows.SuspendLayout();
            this.tab_Events.SuspendLayout();
            this.tab_Schemes.SuspendLayout();
            this.SuspendLayout();
            // 
            // mnu_Main
            // 
            this.mnu_Main.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnu_File});
            this.mnu_Main.Location = new System.Drawing.Point(0, 0);
            this.mnu_Main.Name = "mnu_Main";
            this.mnu_Main.Size = new System.Drawing.Size(1024, 24);
            this.mnu_Main.TabIndex = 0;
            // 
            // mnu_File
            // 
            this.mnu_File.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mnu_NewScheme,
            this.mnu_Open,
            this.mnu_Save,
            this.mnu_SaveAs,
            this.mnu_Recent,
            this.toolStripSeparator1,
            this.mnu_ImportProject,
            this.mnu_LoadRepository,
            this.toolStripSeparator2,
            this.mnu_Settings,
            this.mnu_Exit});
            this.mnu_File.Name = "mnu_File";
            this.mnu_File.Text = "&File";
            // 
            // mnu_NewScheme
            // 
            this.mnu_NewScheme.Image = global::QuaroRix.Properties.Resources.branch_view;
            this.mnu_NewScheme.Name = "mnu_NewScheme";
            this.mnu_NewScheme.Text = "&New Monitor Scheme...";
            this.mnu_NewScheme.Click += new System.EventHandler(this.mnu_NewScheme_Click);
            // 
            // mnu_Open
            // 
            this.mnu_Open.Name = "mnu_Open";
            this.mnu_Open.Text = "&Open...";
            this.mnu_Open.Click += new System.EventHandler(this.mnu_Open_Click);
            // 
            // mnu_Save
            // 
            this.mnu_Save.Name = "mnu_Save";
            this.mnu_Save.Text = "&Save";
            this.mnu_Save.Click += new System.EventHandler(this.mnu_Save_Click);
            // 
            // mnu_SaveAs
            // 
            this.mnu_SaveAs.Name = "mnu_SaveAs";
            this.mnu_SaveAs.Text = "Save &As...";
            this.mnu_SaveAs.Click += new System.EventHandler(this.mnu_SaveAs_Click);
            // 
            // mnu_Recent
            // 
            this.mnu_Recent.Name = "mnu_Recent";
            this.mnu_Recent.Text = "&Recent Files";
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            // 
            // mnu_ImportProject
            // 
            this.mnu_ImportProject.Name = "mnu_ImportProject";
            this.mnu_ImportProject.Text = "&Import Project File...";
            this.mnu_ImportProject.Click += new System.EventHandler(this.mnu_ImportProject_Click);
            // 
            // mnu_LoadRepository
            // 
            this.mnu_LoadRepository.Name = "mnu_LoadRepository";
            this.mnu_LoadRepository.Text = "&Load Project from Repository";
            this.mnu_LoadRepository.Click += new System.EventHandler(this.mnu_LoadRepository_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            // 
            // mnu_Settings
            // 
            this.mnu_Settings.Name = "mnu_Settings";
            this.mnu_Settings.Text = "Se&ttings...";
            this.mnu_Settings.Click += new System.EventHandler(this.mnu_Settings_Click);
            // 
            // mnu_Exit
            // 
            this.mnu_Exit.Name = "mnu_Exit";
            this.mnu_Exit.Text = "E&xit";
            this.mnu_Exit.Click += new System.EventHandler(this.mnu_Exit_Click);
            // 
            // tls_Main
            // 
            this.tls_Main.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.tls_Main.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.btn_NewScheme,
            this.btn_Open,
            this.btn_Save,
            this.toolStripSeparator3,
            this.btn_RunTime,
            this.lbl_Stream,
            this.ddl_StreamID});
            this.tls_Main.Location = new System.Drawing.Point(0, 24);
            this.tls_Main.Name = "tls_Main";
            this.tls_Main.Size = new System.Drawing.Size(1024, 25);
            this.tls_Main.TabIndex = 1;
            // 
            // btn_NewScheme
            // 
            this.btn_NewScheme.Image = global::QuaroRix.Properties.Resources.branch_view;
            this.btn_NewScheme.Name = "btn_NewScheme";
            this.btn_NewScheme.Text = "New Monitor Scheme";
            this.btn_NewScheme.Click += new System.EventHandler(this.mnu_NewScheme_Click);
            // 
            // btn_Open
            // 
            this.btn_Open.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.btn_Open.Name = "btn_Open";
            this.btn_Open.Text = "Open";
            this.btn_Open.Click += new System.EventHandler(this.mnu_Open_Click);
            // 
            // btn_Save
            // 
            this.btn_Save.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.btn_Save.Name = "btn_Save";
            this.btn_Save.Text = "Save";
            this.btn_Save.Click += new System.EventHandler(this.mnu_Save_Click);
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            // 
            // btn_RunTime
            // 
            this.btn_RunTime.CheckOnClick = true;
            this.btn_RunTime.Image = global::QuaroRix.Properties.Resources.stopwatch;
            this.btn_RunTime.Name = "btn_RunTime";
            this.btn_RunTime.Text = "Run Time";
            this.btn_RunTime.Click += new System.EventHandler(this.btn_RunTime_Click);
            // 
            // lbl_Stream
            // 
            this.lbl_Stream.Name = "lbl_Stream";
            this.lbl_Stream.Text = "Stream:";
            // 
            // ddl_StreamID
            // 
            this.ddl_StreamID.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.ddl_StreamID.Name = "ddl_StreamID";
            this.ddl_StreamID.Size = new System.Drawing.Size(160, 25);
            this.ddl_StreamID.SelectedIndexChanged += new System.EventHandler(this.ddl_StreamID_SelectedIndexChanged);
            // 
            // spl_Main
            // 
            this.spl_Main.Dock = System.Windows.Forms.DockStyle.Fill;
            this.spl_Main.Location = new System.Drawing.Point(0, 49);
            this.spl_Main.Name = "spl_Main";
            this.spl_Main.Panel1.Controls.Add(this.tab_Side);
            this.spl_Main.Panel1.Controls.Add(this.obj_Chart);
            this.spl_Main.Panel2.Controls.Add(this.obj_MainTabs);
            this.spl_Main.Size = new System.Drawing.Size(1024, 671);
            this.spl_Main.SplitterDistance = 250;
            this.spl_Main.TabIndex = 2;
            // 
            // tab_Side
            // 
            this.tab_Side.Controls.Add(this.tab_Rules);
            this.tab_Side.Controls.Add(this.tab_Flows);
            this.tab_Side.Controls.Add(this.tab_Events);
            this.tab_Side.Controls.Add(this.tab_Schemes);
            this.tab_Side.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tab_Side.Name = "tab_Side";
            this.tab_Side.SelectedIndex = 0;
            this.tab_Side.TabIndex = 0;
            // 
            // tab_Rules
            // 
            this.tab_Rules.Controls.Add(this.pnl_Rules);
            this.tab_Rules.Name = "tab_Rules";
            this.tab_Rules.Text = "Rules";
            // 
            // pnl_Rules
            // 
            this.pnl_Rules.AutoScroll = true;
            this.pnl_Rules.BackColor = System.Drawing.Color.White;
            this.pnl_Rules.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnl_Rules.Name = "pnl_Rules";
            // 
            // tab_Flows
            // 
            this.tab_Flows.Controls.Add(this.pnl_Flows);
            this.tab_Flows.Name = "tab_Flows";
            this.tab_Flows.Text = "Event Flows";
            // 
            // pnl_Flows
            // 
            this.pnl_Flows.AutoScroll = true;
            this.pnl_Flows.BackColor = System.Drawing.Color.White;
            this.pnl_Flows.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnl_Flows.Name = "pnl_Flows";
            // 
            // tab_Events
            // 
            this.tab_Events.Controls.Add(this.lst_Events);
            this.tab_Events.Name = "tab_Events";
            this.tab_Events.Text = "Events";
            // 
            // lst_Events
            // 
            this.lst_Events.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lst_Events.Name = "lst_Events";
            this.lst_Events.MouseDown += new System.Windows.Forms.MouseEventHandler(this.lst_Events_MouseDown);
            // 
            // tab_Schemes
            // 
            this.tab_Schemes.Controls.Add(this.lst_Schemes);
            this.tab_Schemes.Name = "tab_Schemes";
            this.tab_Schemes.Text = "Schemes";
            // 
            // lst_Schemes
            // 
            this.lst_Schemes.Dock = System.Windows.Forms.DockStyle.Fill;
            this.lst_Schemes.Name = "lst_Schemes";
            this.lst_Schemes.DoubleClick += new System.EventHandler(this.lst_Schemes_DoubleClick);
            // 
            // obj_Chart
            // 
            this.obj_Chart.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.obj_Chart.Name = "obj_Chart";
            this.obj_Chart.Size = new System.Drawing.Size(250, 200);
            this.obj_Chart.Visible = false;
            // 
            // obj_MainTabs
            // 
            this.obj_MainTabs.Dock = System.Windows.Forms.DockStyle.Fill;
            this.obj_MainTabs.Name = "obj_MainTabs";
            this.obj_MainTabs.TabIndex = 0;
            // 
            // tmr_RunTime
            // 
            this.tmr_RunTime.Interval = 5000;
            this.tmr_RunTime.Tick += new System.EventHandler(this.tmr_RunTime_Tick);
            // 
            // MainForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(1024, 720);
            this.Controls.Add(this.spl_Main);
            this.Controls.Add(this.tls_Main);
            this.Controls.Add(this.mnu_Main);
            this.MainMenuStrip = this.mnu_Main;
            this.Name = "MainForm";
            this.Text = "DORMENEX Event Flow Monitor";
            this.Load += new System.EventHandler(this.MainForm_Load);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.MainForm_FormClosing);
            this.mnu_Main.ResumeLayout(false);
            this.mnu_Main.PerformLayout();
            this.tls_Main.ResumeLayout(false);
            this.tls_Main.PerformLayout();
            this.spl_Main.Panel1.ResumeLayout(false);
            this.spl_Main.Panel2.ResumeLayout(false);
            this.spl_Main.ResumeLayout(false);
            this.tab_Side.ResumeLayout(false);
            this.tab_Rules.ResumeLayout(false);
            this.tab_Flows.ResumeLayout(false);
            this.tab_Events.ResumeLayout(false);
            this.tab_Schemes.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.MenuStrip mnu_Main;
        private System.Windows.Forms.ToolStripMenuItem mnu_File;
        private System.Windows.Forms.ToolStripMenuItem mnu_NewScheme;
        private System.Windows.Forms.ToolStripMenuItem mnu_Open;
        private System.Windows.Forms.ToolStripMenuItem mnu_Save;
        private System.Windows.Forms.ToolStripMenuItem mnu_SaveAs;
        private System.Windows.Forms.ToolStripMenuItem mnu_Recent;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripMenuItem mnu_ImportProject;
        private System.Windows.Forms.ToolStripMenuItem mnu_LoadRepository;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripMenuItem mnu_Settings;
        private System.Windows.Forms.ToolStripMenuItem mnu_Exit;
        private System.Windows.Forms.ToolStrip tls_Main;
        private System.Windows.Forms.ToolStripButton btn_NewScheme;
        private System.Windows.Forms.ToolStripButton btn_Open;
        private System.Windows.Forms.ToolStripButton btn_Save;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
        public System.Windows.Forms.ToolStripButton btn_RunTime;
        private System.Windows.Forms.ToolStripLabel lbl_Stream;
        public System.Windows.Forms.ToolStripComboBox ddl_StreamID;
        private System.Windows.Forms.SplitContainer spl_Main;
        private System.Windows.Forms.TabControl tab_Side;
        private System.Windows.Forms.TabPage tab_Rules;
        private QuaroRix.DORMENEXControls.CustomFlowPanel pnl_Rules;
        private System.Windows.Forms.TabPage tab_Flows;
        private QuaroRix.DORMENEXControls.CustomFlowPanel pnl_Flows;
        private System.Windows.Forms.TabPage tab_Events;
        private System.Windows.Forms.ListBox lst_Events;
        private System.Windows.Forms.TabPage tab_Schemes;
        private System.Windows.Forms.ListBox lst_Schemes;
        private QuaroRix.Charting.ChartWindow obj_Chart;
        private QuaroRix.DORMENEXControls.MainTabs obj_MainTabs;
        private System.Windows.Forms.Timer tmr_RunTime;
    }
}
