namespace QuaroRix.Forms
{
    partial class SendEventForm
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SendEventForm));
            this.btn_Send = new System.Windows.Forms.Button();
            this.btn_Cancel = new System.Windows.Forms.Button();
            this.customPanel4 = new QuaroRix.DORMENEXControls.CustomPanel();
            this.customPanel3 = new QuaroRix.DORMENEXControls.CustomPanel();
            this.customPanel6 = new QuaroRix.DORMENEXControls.CustomPanel();
            this.ddl_Events = new System.Windows.Forms.ComboBox();
            this.customPanel5 = new QuaroRix.DORMENEXControls.CustomPanel();
            this.label1 = new System.Windows.Forms.Label();
            this.pnl_Event = new QuaroRix.DORMENEXControls.CustomFlowPanel();
            this.customPanel2 = new QuaroRix.DORMENEXControls.CustomPanel();
            this.customPanel1 = new QuaroRix.DORMENEXControls.CustomPanel();
            this.customPanel3.SuspendLayout();
            this.customPanel6.SuspendLayout();
            this.customPanel5.SuspendLayout();
            this.customPanel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // btn_Send
            // 
            this.btn_Send.Image = global::QuaroRix.Properties.Resources.media_play_green;
            this.btn_Send.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.btn_Send.Location = new System.Drawing.Point(244, 5);
            this.btn_Send.Name = "btn_Send";
            this.btn_Send.Size = new System.Drawing.Size(92, 23);
            this.btn_Send.TabIndex = 1;
            this.btn_Send.Text = "Send";
            this.btn_Send.UseVisualStyleBackColor = true;
            this.btn_Send.Click += new System.EventHandler(this.btn_Send_Click);
            // 
            // btn_Cancel
            // 
            this.btn_Cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btn_Cancel.Location = new System.Drawing.Point(342, 5);
            this.btn_Cancel.Name = "btn_Cancel";
            this.btn_Cancel.Size = new System.Drawing.Size(92, 23);
            this.btn_Cancel.TabIndex = 0;
            this.btn_Cancel.Text = "Cancel";
            this.btn_Cancel.UseVisualStyleBackColor = true;
            this.btn_Cancel.Click += new System.EventHandler(this.btn_Cancel_Click);
            // 
            // customPanel4
            // 
            this.customPanel4.BackColor = System.Drawing.Color.Transparent;
            this.customPanel4.Dock = System.Windows.Forms.DockStyle.Top;
            this.customPanel4.Location = new System.Drawing.Point(7, 38);
            this.customPanel4.Name = "customPanel4";
            this.customPanel4.Size = new System.Drawing.Size(434, 10);
            this.customPanel4.TabIndex = 4;
            // 
            // customPanel3
            // 
            this.customPanel3.BackColor = System.Drawing.Color.Transparent;
            this.customPanel3.Controls.Add(this.customPanel6);
            this.customPanel3.Controls.Add(this.customPanel5);
            this.customPanel3.Dock = System.Windows.Forms.DockStyle.Top;
            this.customPanel3.Location = new System.Drawing.Point(7, 7);
            this.customPanel3.Name = "customPanel3";
            this.customPanel3.Size = new System.Drawing.Size(434, 31);
            this.customPanel3.TabIndex = 3;
            // 
            // customPanel6
            // 
            this.customPanel6.BackColor = System.Drawing.Color.Transparent;
            this.customPanel6.Controls.Add(this.ddl_Events);
            this.customPanel6.Dock = System.Windows.Forms.DockStyle.Fill;
            this.customPanel6.Location = new System.Drawing.Point(121, 0);
            this.customPanel6.Name = "customPanel6";
            this.customPanel6.Padding = new System.Windows.Forms.Padding(5);
            this.customPanel6.Size = new System.Drawing.Size(313, 31);
            this.customPanel6.TabIndex = 1;
            // 
            // ddl_Events
            // 
            this.ddl_Events.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ddl_Events.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.ddl_Events.FormattingEnabled = true;
            this.ddl_Events.Location = new System.Drawing.Point(5, 5);
            this.ddl_Events.Name = "ddl_Events";
            this.ddl_Events.Size = new System.Drawing.Size(303, 21);
            this.ddl_Events.TabIndex = 0;
            this.ddl_Events.SelectedIndexChanged += new System.EventHandler(this.ddl_Events_SelectedIndexChanged);
            // 
            // customPanel5
            // 
            this.customPanel5.Controls.Add(this.label1);
            this.customPanel5.Dock = System.Windows.Forms.DockStyle.Left;
            this.customPanel5.Location = new System.Drawing.Point(0, 0);
            this.customPanel5.Name = "customPanel5";
            this.customPanel5.Padding = new System.Windows.Forms.Padding(5);
            this.customPanel5.Size = new System.Drawing.Size(121, 31);
            this.customPanel5.TabIndex = 0;
            // 
            // label1
            // 
            this.label1.BackColor = System.Drawing.Color.Transparent;
            this.label1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.label1.Font = new System.Drawing.Font("Microsoft Sans Serif", 9F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.label1.Location = new System.Drawing.Point(5, 5);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(111, 21);
            this.label1.TabIndex = 0;
            this.label1.Text = "Event to Fire:";
            this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            // 
            // pnl_Event
            // 
            this.pnl_Event.AutoScroll = true;
            this.pnl_Event.BackColor = System.Drawing.Color.White;
            this.pnl_Event.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pnl_Event.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnl_Event.Location = new System.Drawing.Point(7, 48);
            this.pnl_Event.Name = "pnl_Event";
            this.pnl_Event.Size = new System.Drawing.Size(434, 315);
            this.pnl_Event.TabIndex = 1;
            // 
            // customPanel2
            // 
            this.customPanel2.BackColor = System.Drawing.Color.Transparent;
            this.customPanel2.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.customPanel2.Location = new System.Drawing.Point(7, 363);
            this.customPanel2.Name = "customPanel2";
            this.customPanel2.Size = new System.Drawing.Size(434, 10);
            this.customPanel2.TabIndex = 2;
            // 
            // customPanel1
            // 
            this.customPanel1.BackColor = System.Drawing.Color.Transparent;
            this.customPanel1.Controls.Add(this.btn_Send);
            this.customPanel1.Controls.Add(this.btn_Cancel);
            this.customPanel1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.customPanel1.Location = new System.Drawing.Point(7, 373);
            this.customPanel1.Name = "customPanel1";
            this.customPanel1.Size = new System.Drawing.Size(434, 33);
            this.customPanel1.TabIndex = 0;
            // 
            // SendEventForm
            // 
            this.AcceptButton = this.btn_Send;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btn_Cancel;
            this.ClientSize = new System.Drawing.Size(448, 413);
            this.Controls.Add(this.pnl_Event);
            this.Controls.Add(this.customPanel4);
            this.Controls.Add(this.customPanel3);
            this.Controls.Add(this.customPanel2);
            this.Controls.Add(this.customPanel1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SendEventForm";
            this.Padding = new System.Windows.Forms.Padding(7);
            this.Text = "Send Event";
            this.Load += new System.EventHandler(this.SendEventForm_Load);
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.SendEventForm_Paint);
            this.customPanel3.ResumeLayout(false);
            this.customPanel6.ResumeLayout(false);
            this.customPanel5.ResumeLayout(false);
            this.customPanel1.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private QuaroRix.DORMENEXControls.CustomPanel customPanel1;
        private System.Windows.Forms.Button btn_Send;
        private System.Windows.Forms.Button btn_Cancel;
        private QuaroRix.DORMENEXControls.CustomFlowPanel pnl_Event;
        private QuaroRix.DORMENEXControls.CustomPanel customPanel2;
        private QuaroRix.DORMENEXControls.CustomPanel customPanel3;
        private QuaroRix.DORMENEXControls.CustomPanel customPanel6;
        private QuaroRix.DORMENEXControls.CustomPanel customPanel5;
        private QuaroRix.DORMENEXControls.CustomPanel customPanel4;
        private System.Windows.Forms.ComboBox ddl_Events;
        private System.Windows.Forms.Label label1;
    }
}
