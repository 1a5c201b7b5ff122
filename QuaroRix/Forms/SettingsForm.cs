/*
 * Fills both DSN dropdowns from the machine's system DSN list, then loads every field from the
 * stored application settings. OK passes the seven current values to the main form's SaveSettings
 * and closes with DialogResult.OK. Cancel closes with DialogResult.Cancel and saves nothing. The
 * form never writes the settings itself. An error while loading goes to Globals.ThrowError with
 * the handler's name.
 */
using System;
using System.Reflection;
using System.Windows.Forms;

using QuaroRix.Properties;
using QuaroRix.Utilities;

namespace QuaroRix.Forms
{
    /// <summary>
    /// The settings dialog: repository and history data sources (the system DSNs registered on
    /// this machine), their users and passwords, and the server URL that simulated events go to.
    /// </summary>
    public partial class SettingsForm : Form
    {
        public SettingsForm()
        {
            InitializeComponent();
        }

        private void SettingsForm_Load(object sender, EventArgs e)
        {
            try
            {
                ODBCDSN[] arr_DSNs = ODBCHelper.GetSystemDSNList();
                // A null list leaves both dropdowns empty, but the stored values below are still
                // shown.
                if (arr_DSNs != null)
                {
                    foreach (ODBCDSN obj_DSN in arr_DSNs)
                    {
                        // Both dropdowns get the same names, in the order the helper returns them.
                        ddl_RepositoryDSN.Items.Add(obj_DSN.GetDSNName());
                        ddl_HistoryDSN.Items.Add(obj_DSN.GetDSNName());
                    }
                }
                // Setting Text rather than picking an item lets a stored DSN that is not in the
                // list still appear, because the designer leaves these combo boxes editable.
                ddl_RepositoryDSN.Text = Settings.Default.RepositoryDSN;
                tbx_RepositoryUser.Text = Settings.Default.RepositoryUser;
                tbx_RepositoryPassword.Text = Settings.Default.RepositoryPassword;
                ddl_HistoryDSN.Text = Settings.Default.HistoryDSN;
                tbx_HistoryUser.Text = Settings.Default.HistoryUser;
                tbx_HistoryPassword.Text = Settings.Default.HistoryPassword;
                tbx_ServerURL.Text = Settings.Default.ServerURL;
            }
            catch (Exception ex)
            {
                Globals.ThrowError(ex, MethodBase.GetCurrentMethod().Name);
            }
        }

        private void btn_OK_Click(object sender, EventArgs e)
        {
            // Globals.frm_Main must already be set when OK is pressed. The texts are passed as
            // typed, including empty ones, and nothing here catches a failure.
            Globals.frm_Main.SaveSettings(ddl_RepositoryDSN.Text, tbx_RepositoryUser.Text, tbx_RepositoryPassword.Text,
                                          ddl_HistoryDSN.Text, tbx_HistoryUser.Text, tbx_HistoryPassword.Text, tbx_ServerURL.Text);
            // Setting DialogResult is what tells the ShowDialog caller to save or not.
            DialogResult = DialogResult.OK;
            Close();
        }

        private void btn_Cancel_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }
    }
}
