namespace QuaroRix.Forms
{
    partial class SettingsForm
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
            this.lbl_RepositoryDSN = new System.Windows.Forms.Label();
            this.ddl_RepositoryDSN = new System.Windows.Forms.ComboBox();
            this.lbl_RepositoryUser = new System.Windows.Forms.Label();
            this.tbx_RepositoryUser = new System.Windows.Forms.TextBox();
            this.lbl_RepositoryPassword = new System.Windows.Forms.Label();
            this.tbx_RepositoryPassword = new System.Windows.Forms.TextBox();
            this.lbl_HistoryDSN = new System.Windows.Forms.Label();
            this.ddl_HistoryDSN = new System.Windows.Forms.ComboBox();
            this.lbl_HistoryUser = new System.Windows.Forms.Label();
            this.tbx_HistoryUser = new System.Windows.Forms.TextBox();
            this.lbl_HistoryPassword = new System.Windows.Forms.Label();
            this.tbx_HistoryPassword = new System.Windows.Forms.TextBox();
            this.lbl_ServerURL = new System.Windows.Forms.Label();
            this.tbx_ServerURL = new System.Windows.Forms.TextBox();
            this.btn_OK = new System.Windows.Forms.Button();
            this.btn_Cancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // lbl_RepositoryDSN
            // 
            this.lbl_RepositoryDSN.Location = new System.Drawing.Point(12, 18);
            this.lbl_RepositoryDSN.Name = "lbl_RepositoryDSN";
            this.lbl_RepositoryDSN.Size = new System.Drawing.Size(120, 18);
            this.lbl_RepositoryDSN.Text = "Repository DSN:";
            // 
            // ddl_RepositoryDSN
            // 
            this.ddl_RepositoryDSN.Location = new System.Drawing.Point(140, 15);
            this.ddl_RepositoryDSN.Name = "ddl_RepositoryDSN";
            this.ddl_RepositoryDSN.Size = new System.Drawing.Size(260, 21);
            this.ddl_RepositoryDSN.TabIndex = 0;
            // 
            // lbl_RepositoryUser
            // 
            this.lbl_RepositoryUser.Location = new System.Drawing.Point(12, 46);
            this.lbl_RepositoryUser.Name = "lbl_RepositoryUser";
            this.lbl_RepositoryUser.Size = new System.Drawing.Size(120, 18);
            this.lbl_RepositoryUser.Text = "Repository user:";
            // 
            // tbx_RepositoryUser
            // 
            this.tbx_RepositoryUser.Location = new System.Drawing.Point(140, 43);
            this.tbx_RepositoryUser.Name = "tbx_RepositoryUser";
            this.tbx_RepositoryUser.Size = new System.Drawing.Size(260, 21);
            this.tbx_RepositoryUser.TabIndex = 1;
            // 
            // lbl_RepositoryPassword
            // 
            this.lbl_RepositoryPassword.Location = new System.Drawing.Point(12, 74);
            this.lbl_RepositoryPassword.Name = "lbl_RepositoryPassword";
            this.lbl_RepositoryPassword.Size = new System.Drawing.Size(120, 18);
            this.lbl_RepositoryPassword.Text = "Repository password:";
            // 
            // tbx_RepositoryPassword
            // 
            this.tbx_RepositoryPassword.Location = new System.Drawing.Point(140, 71);
            this.tbx_RepositoryPassword.Name = "tbx_RepositoryPassword";
            this.tbx_RepositoryPassword.Size = new System.Drawing.Size(260, 21);
            this.tbx_RepositoryPassword.TabIndex = 2;
            this.tbx_RepositoryPassword.UseSystemPasswordChar = true;
            // 
            // lbl_HistoryDSN
            // 
            this.lbl_HistoryDSN.Location = new System.Drawing.Point(12, 102);
            this.lbl_HistoryDSN.Name = "lbl_HistoryDSN";
            this.lbl_HistoryDSN.Size = new System.Drawing.Size(120, 18);
            this.lbl_HistoryDSN.Text = "History DSN:";
            // 
            // ddl_HistoryDSN
            // 
            this.ddl_HistoryDSN.Location = new System.Drawing.Point(140, 99);
            this.ddl_HistoryDSN.Name = "ddl_HistoryDSN";
            this.ddl_HistoryDSN.Size = new System.Drawing.Size(260, 21);
            this.ddl_HistoryDSN.TabIndex = 3;
            // 
            // lbl_HistoryUser
            // 
            this.lbl_HistoryUser.Location = new System.Drawing.Point(12, 130);
            this.lbl_HistoryUser.Name = "lbl_HistoryUser";
            this.lbl_HistoryUser.Size = new System.Drawing.Size(120, 18);
            this.lbl_HistoryUser.Text = "History user:";
            // 
            // tbx_HistoryUser
            // 
            this.tbx_HistoryUser.Location = new System.Drawing.Point(140, 127);
            this.tbx_HistoryUser.Name = "tbx_HistoryUser";
            this.tbx_HistoryUser.Size = new System.Drawing.Size(260, 21);
            this.tbx_HistoryUser.TabIndex = 4;
            // 
            // lbl_HistoryPassword
            // 
            this.lbl_HistoryPassword.Location = new System.Drawing.Point(12, 158);
            this.lbl_HistoryPassword.Name = "lbl_HistoryPassword";
            this.lbl_HistoryPassword.Size = new System.Drawing.Size(120, 18);
            this.lbl_HistoryPassword.Text = "History password:";
            // 
            // tbx_HistoryPassword
            // 
            this.tbx_HistoryPassword.Location = new System.Drawing.Point(140, 155);
            this.tbx_HistoryPassword.Name = "tbx_HistoryPassword";
            this.tbx_HistoryPassword.Size = new System.Drawing.Size(260, 21);
            this.tbx_HistoryPassword.TabIndex = 5;
            this.tbx_HistoryPassword.UseSystemPasswordChar = true;
            // 
            // lbl_ServerURL
            // 
            this.lbl_ServerURL.Location = new System.Drawing.Point(12, 186);
            this.lbl_ServerURL.Name = "lbl_ServerURL";
            this.lbl_ServerURL.Size = new System.Drawing.Size(120, 18);
            this.lbl_ServerURL.Text = "Server URL:";
            // 
            // tbx_ServerURL
            // 
            this.tbx_ServerURL.Location = new System.Drawing.Point(140, 183);
            this.tbx_ServerURL.Name = "tbx_ServerURL";
            this.tbx_ServerURL.Size = new System.Drawing.Size(260, 21);
            this.tbx_ServerURL.TabIndex = 6;
            // 
            // btn_OK
            // 
            this.btn_OK.Location = new System.Drawing.Point(244, 219);
            this.btn_OK.Name = "btn_OK";
            this.btn_OK.Size = new System.Drawing.Size(75, 23);
            this.btn_OK.TabIndex = 7;
            this.btn_OK.Text = "OK";
            this.btn_OK.Click += new System.EventHandler(this.btn_OK_Click);
            // 
            // btn_Cancel
            // 
            this.btn_Cancel.Location = new System.Drawing.Point(325, 219);
            this.btn_Cancel.Name = "btn_Cancel";
            this.btn_Cancel.Size = new System.Drawing.Size(75, 23);
            this.btn_Cancel.TabIndex = 8;
            this.btn_Cancel.Text = "Cancel";
            this.btn_Cancel.Click += new System.EventHandler(this.btn_Cancel_Click);
            // 
            // SettingsForm
            // 
            this.AcceptButton = this.btn_OK;
            this.CancelButton = this.btn_Cancel;
            this.ClientSize = new System.Drawing.Size(414, 254);
            this.Controls.Add(this.lbl_RepositoryDSN);
            this.Controls.Add(this.ddl_RepositoryDSN);
            this.Controls.Add(this.lbl_RepositoryUser);
            this.Controls.Add(this.tbx_RepositoryUser);
            this.Controls.Add(this.lbl_RepositoryPassword);
            this.Controls.Add(this.tbx_RepositoryPassword);
            this.Controls.Add(this.lbl_HistoryDSN);
            this.Controls.Add(this.ddl_HistoryDSN);
            this.Controls.Add(this.lbl_HistoryUser);
            this.Controls.Add(this.tbx_HistoryUser);
            this.Controls.Add(this.lbl_HistoryPassword);
            this.Controls.Add(this.tbx_HistoryPassword);
            this.Controls.Add(this.lbl_ServerURL);
            this.Controls.Add(this.tbx_ServerURL);
            this.Controls.Add(this.btn_OK);
            this.Controls.Add(this.btn_Cancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SettingsForm";
            this.ShowInTaskbar = false;
            this.Text = "Settings";
            this.Load += new System.EventHandler(this.SettingsForm_Load);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Label lbl_RepositoryDSN;
        private System.Windows.Forms.ComboBox ddl_RepositoryDSN;
        private System.Windows.Forms.Label lbl_RepositoryUser;
        private System.Windows.Forms.TextBox tbx_RepositoryUser;
        private System.Windows.Forms.Label lbl_RepositoryPassword;
        private System.Windows.Forms.TextBox tbx_RepositoryPassword;
        private System.Windows.Forms.Label lbl_HistoryDSN;
        private System.Windows.Forms.ComboBox ddl_HistoryDSN;
        private System.Windows.Forms.Label lbl_HistoryUser;
        private System.Windows.Forms.TextBox tbx_HistoryUser;
        private System.Windows.Forms.Label lbl_HistoryPassword;
        private System.Windows.Forms.TextBox tbx_HistoryPassword;
        private System.Windows.Forms.Label lbl_ServerURL;
        private System.Windows.Forms.TextBox tbx_ServerURL;
        private System.Windows.Forms.Button btn_OK;
        private System.Windows.Forms.Button btn_Cancel;
    }
}
