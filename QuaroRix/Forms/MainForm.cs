/*
 * Holds the loaded project and a table of monitor schemes keyed by ID, and ties the menu, toolbar,
 * side lists and tabs to them. A project can come from a file import, from the repository or from
 * a monitor file; each route replaces obj_Project, and RefreshProject rebuilds the rule and flow
 * tiles and the event list sorted by name. The scheme and event lists each have a parallel ID
 * list, so a list index maps back to an object, and opening a scheme hooks its tab so the rule
 * tiles grey the rules that scheme already uses. Save and open round-trip one XML file, while
 * bln_ChangesMade and the title's star track unsaved work, and ConfirmDiscard guards opening and
 * closing. In run-time mode a timer keeps re-reading the streams, the shown scheme's statistics
 * and the chart.
 */
using System;
using System.Collections;
using System.Data;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using System.Xml;

using QuaroRix.DORMENEXControls;
using QuaroRix.DORMENEXObjects;
using QuaroRix.Properties;
using QuaroRix.Utilities;

namespace QuaroRix.Forms
{
    /// <summary>
    /// The monitor's main window: the project's rules, flows and events in the side panel, the open
    /// monitor schemes in the tab area, and the run-time statistics.
    /// </summary>
    public partial class MainForm : Form
    {
        /// <summary>
        /// Null until a project is imported, loaded from the repository or read from a monitor
        /// file; RefreshProject then shows empty panels and SendSimulatedEvent refuses to open.
        /// </summary>
        public DORMENEXProject obj_Project;
        /// <summary>
        /// Keyed by scheme ID, so Hashtable.Add throws ArgumentException on a duplicate ID;
        /// enumeration follows hash order, which sets the order of lst_Schemes and of the saved
        /// file.
        /// </summary>
        public Hashtable arr_MonitorSchemes = new Hashtable();

        /// <summary>
        /// Empty until a file is saved or opened; while empty, Save asks for a name and the title
        /// shows no file name.
        /// </summary>
        private string str_FileName = "";
        private bool bln_ChangesMade = false;
        /// <summary>
        /// Parallel to lst_Events: item i of the list has its event ID at index i, and
        /// RefreshProject clears and fills both together.
        /// </summary>
        private ArrayList arr_EventIDs = new ArrayList();
        /// <summary>
        /// Parallel to lst_Schemes, filled in the same loop as that list in RefreshSchemes.
        /// </summary>
        private ArrayList arr_SchemeIDs = new ArrayList();

        public MainForm()
        {
            InitializeComponent();
            // Set in the constructor, so it is in place before Load runs the loading steps below.
            Globals.frm_Main = this;
            // "All" is the first item and the default; RefreshStreams keeps it at index 0. The
            // SelectedIndexChanged handler is already wired here, but it does nothing while Run
            // Time is off.
            ddl_StreamID.Items.Add("All");
            ddl_StreamID.SelectedIndex = 0;
        }

        private void MainForm_Load(object sender, EventArgs e)
        {
            // The MRU list is loaded first because RefreshRecentFiles builds the menu from
            // FileSystem.arr_MRU.
            FileSystem.LoadMRU();
            RefreshRecentFiles();
            ApplyDatabaseSettings();
            // Gives the title its plain form: no file name and no star.
            ChangesMade(false);
        }

        #region Schemes and Tabs

        /// <summary>
        /// Marks (or clears) unsaved changes in the title bar.
        /// </summary>
        public void ChangesMade(bool bln_Changes)
        {
            bln_ChangesMade = bln_Changes;
            string str_Title = "DORMENEX Event Flow Monitor";
            // Example: a saved file "plant.xml" with changes gives "DORMENEX Event Flow Monitor -
            // plant.xml *".
            if (str_FileName != "")
                str_Title += " - " + Path.GetFileName(str_FileName);
            if (bln_Changes)
                str_Title += " *";
            Text = str_Title;
            // Callers report scheme edits through here, so the used-rule greying is re-checked
            // each time.
            RefreshRuleTiles();
        }

        /// <summary>
        /// Shows the scheme in its tab, opening one when needed.
        /// </summary>
        public void AddTab(DORMENEXMonitorScheme obj_Scheme)
        {
            // The selected tab is read right after this call, so the shown scheme's tab has to be
            // the selected one when it returns.
            obj_MainTabs.AddEventFlowTab(obj_Scheme);
            TopTab obj_Tab = obj_MainTabs.GetSelectedTab();
            // Removing before adding keeps one subscription when an already open scheme is shown
            // again; otherwise each reopen would add another handler and repeat RefreshRuleTiles.
            obj_Tab.obj_Control.VisibleChanged -= new EventHandler(TabControl_VisibleChanged);
            obj_Tab.obj_Control.VisibleChanged += new EventHandler(TabControl_VisibleChanged);
            RefreshRuleTiles();
        }

        /// <summary>
        /// Creates a new monitor scheme, lists it, opens its tab when asked, and returns its ID.
        /// </summary>
        public string AddTab(string str_Name, bool bln_Open)
        {
            DORMENEXMonitorScheme obj_Scheme = new DORMENEXMonitorScheme(str_Name);
            obj_Scheme.Type = "Monitor Scheme";
            // Added before RefreshSchemes so the new scheme appears in the list.
            arr_MonitorSchemes.Add(obj_Scheme.ID, obj_Scheme);
            RefreshSchemes();
            if (bln_Open)
                AddTab(obj_Scheme);
            ChangesMade(true);
            return obj_Scheme.ID;
        }

        /// <summary>
        /// After the drawing space swapped its scheme for a dropped flow's clone, the selected tab
        /// takes that scheme's name and ID.
        /// </summary>
        public void ChangeTabs()
        {
            TopTab obj_Tab = obj_MainTabs.GetSelectedTab();
            DrawingSpace obj_Space = GetCurrentDrawingSpace();
            if (obj_Tab == null || obj_Space == null)
                return;
            // The tab table is keyed by ID, so the entry under the old key is removed before the
            // ID changes and the tab is re-added under the new key; otherwise a lookup by the new
            // ID would miss the tab.
            obj_MainTabs.arr_Tabs.Remove(obj_Tab.ID);
            obj_Tab.ID = obj_Space.obj_CurrentScheme.ID;
            obj_MainTabs.arr_Tabs.Add(obj_Tab, obj_Tab.ID, null, null);
            obj_MainTabs.RenameTab(obj_Tab.ID, obj_Space.obj_CurrentScheme.Name);
        }

        /// <summary>
        /// Lists the monitor schemes and greys the rules already in the shown scheme.
        /// </summary>
        public void RefreshSchemes()
        {
            lst_Schemes.Items.Clear();
            arr_SchemeIDs.Clear();
            foreach (DORMENEXMonitorScheme obj_Scheme in arr_MonitorSchemes.Values)
            {
                // Example entry: "Plant (Monitor Scheme)".
                lst_Schemes.Items.Add(obj_Scheme.Name + " (" + obj_Scheme.Type + ")");
                arr_SchemeIDs.Add(obj_Scheme.ID);
            }
            RefreshRuleTiles();
        }

        /// <summary>
        /// The drawing space of the selected tab, or null when no tab is open.
        /// </summary>
        public DrawingSpace GetCurrentDrawingSpace()
        {
            TopTab obj_Tab = obj_MainTabs.GetSelectedTab();
            if (obj_Tab == null)
                return null;
            // The cast requires the selected tab's control to be an EventFlowWindow; any other
            // control type throws InvalidCastException.
            return ((EventFlowWindow)obj_Tab.obj_Control).obj_DrawingSpace;
        }

        private void RefreshRuleTiles()
        {
            // A tab being opened has no scheme yet.
            DrawingSpace obj_Space = GetCurrentDrawingSpace();
            // The loop casts every control to IPPreview, so pnl_Rules may hold nothing else;
            // RefreshProject adds only such tiles.
            foreach (IPPreview obj_Tile in pnl_Rules.Controls)
            {
                bool bln_Used = obj_Space != null && obj_Space.obj_CurrentScheme != null && obj_Space.obj_CurrentScheme.GetRules().Contains(obj_Tile.obj_Rule.ID);
                // Only a tile whose flag actually changes is repainted. Example: when the shown
                // scheme's rules contain a tile's rule ID, that tile turns to used; with no tab
                // open, every tile turns to unused.
                if (obj_Tile.bln_RuleUsed != bln_Used)
                {
                    obj_Tile.bln_RuleUsed = bln_Used;
                    obj_Tile.Invalidate();
                }
            }
        }

        /// <summary>
        /// Hooked in AddTab to each tab's control, so a change in its visibility re-checks the
        /// tiles against the scheme now shown.
        /// </summary>
        private void TabControl_VisibleChanged(object sender, EventArgs e)
        {
            RefreshRuleTiles();
        }

        private void lst_Schemes_DoubleClick(object sender, EventArgs e)
        {
            // SelectedIndex is -1 when nothing is selected; otherwise arr_SchemeIDs turns the
            // index into the table key.
            if (lst_Schemes.SelectedIndex >= 0)
                AddTab((DORMENEXMonitorScheme)arr_MonitorSchemes[arr_SchemeIDs[lst_Schemes.SelectedIndex]]);
        }

        private void mnu_NewScheme_Click(object sender, EventArgs e)
        {
            InputBox frm = new InputBox();
            frm.StartPosition = FormStartPosition.CenterScreen;
            frm.Text = "New Monitor Scheme";
            frm.str_Text = "New Monitor Scheme";
            // Cancel or a blank or whitespace-only name creates nothing; a name that is accepted
            // is used untrimmed.
            if (frm.ShowDialog() == DialogResult.OK && frm.str_Text.Trim() != "")
                AddTab(frm.str_Text, true);
        }

        #endregion

        #region Project

        /// <summary>
        /// Imports a project file and shows its rules, flows and events.
        /// </summary>
        public void ImportProjectFile(string str_Path)
        {
            DORMENEXProject obj_New = new DORMENEXProject();
            // The new project is fully loaded before it replaces obj_Project, so if LoadFromFile
            // throws, the current project stays shown.
            obj_New.LoadFromFile(str_Path);
            obj_Project = obj_New;
            RefreshProject();
            // Counts as a change because the project is written into the monitor file on the next
            // save.
            ChangesMade(true);
        }

        /// <summary>
        /// Loads the project from the repository data source and shows it.
        /// </summary>
        public void LoadProjectFromRepository()
        {
            DORMENEXProject obj_New = new DORMENEXProject();
            // As with a file import, a failed load leaves the current project in place.
            obj_New.LoadFromDatabase();
            obj_Project = obj_New;
            RefreshProject();
            ChangesMade(true);
        }

        /// <summary>
        /// One tile per rule and per event flow, and the list of events, sorted by name.
        /// </summary>
        private void RefreshProject()
        {
            // Cleared before the null check, so a null project leaves the panels and the event
            // list empty.
            pnl_Rules.Controls.Clear();
            pnl_Flows.Controls.Clear();
            lst_Events.Items.Clear();
            arr_EventIDs.Clear();
            if (obj_Project == null)
                return;

            foreach (DORMENEXRule obj_Rule in SortByName(obj_Project.arr_Rules))
            {
                IPPreview obj_Tile = new IPPreview();
                obj_Tile.Size = new System.Drawing.Size(210, 150);
                obj_Tile.obj_Rule = obj_Rule;
                pnl_Rules.Controls.Add(obj_Tile);
            }
            foreach (DORMENEXEventFlow obj_Flow in SortByName(obj_Project.arr_EventFlows))
            {
                IPPreview obj_Tile = new IPPreview();
                obj_Tile.Size = new System.Drawing.Size(210, 150);
                obj_Tile.str_Type = "Event Flow";
                obj_Tile.obj_Flow = obj_Flow;
                pnl_Flows.Controls.Add(obj_Tile);
            }
            // A null event table just leaves the event list empty.
            if (obj_Project.arr_Events != null)
            {
                foreach (DORMENEXBundle obj_Event in SortByName(obj_Project.arr_Events))
                {
                    lst_Events.Items.Add(obj_Event.Name);
                    arr_EventIDs.Add(obj_Event.ID);
                }
            }
            RefreshRuleTiles();
        }

        private static ArrayList SortByName(Hashtable arr_Items)
        {
            // The values are copied into a new list, so sorting leaves the table untouched;
            // without the sort, the order would follow hash order.
            ArrayList arr_Sorted = new ArrayList(arr_Items.Values);
            arr_Sorted.Sort(new NameComparer());
            return arr_Sorted;
        }

        /// <summary>
        /// Reads a public Name property through reflection, so rules, flows and bundles sort with
        /// one comparer.
        /// </summary>
        private class NameComparer : IComparer
        {
            public int Compare(object x, object y)
            {
                // Culture-sensitive, so the order can differ between cultures; a null name sorts
                // before every string.
                return string.Compare(GetName(x), GetName(y), StringComparison.CurrentCulture);
            }

            private static string GetName(object obj)
            {
                // A type with no Name property makes GetProperty return null and throw here, and a
                // non-string Name fails the cast.
                return (string)obj.GetType().GetProperty("Name").GetValue(obj, null);
            }
        }

        /// <summary>
        /// Clones of the project's rules that start with this event, for dropping them joined under
        /// one event.
        /// </summary>
        public ArrayList GetRulesOfEvent(string str_EventID)
        {
            // Holds whatever Clone returns for each matching rule, in name order, and is empty
            // when no rule starts with the event. obj_Project must not be null; the only caller is
            // the event list, which is filled only when a project is present.
            ArrayList arr_Rules = new ArrayList();
            foreach (DORMENEXRule obj_Rule in SortByName(obj_Project.arr_Rules))
            {
                if (obj_Rule.GetEvent() != null && obj_Rule.GetEvent().ID == str_EventID)
                    arr_Rules.Add(obj_Rule.Clone());
            }
            return arr_Rules;
        }

        private void lst_Events_MouseDown(object sender, MouseEventArgs e)
        {
            // IndexFromPoint returns -1 for a point below the last item, so such a press starts no
            // drag.
            int int_Index = lst_Events.IndexFromPoint(e.Location);
            if (int_Index >= 0)
            {
                lst_Events.SelectedIndex = int_Index;
                // DoDragDrop returns only when the drag ends; the drop target receives the
                // ArrayList of rules.
                lst_Events.DoDragDrop(GetRulesOfEvent((string)arr_EventIDs[int_Index]), DragDropEffects.Copy);
            }
        }

        private void mnu_ImportProject_Click(object sender, EventArgs e)
        {
            OpenFileDialog obj_Dialog = new OpenFileDialog();
            obj_Dialog.Filter = "Project File (*.xml)|*.xml|All Files (*.*)|*.*";
            obj_Dialog.Title = "Import Project File";
            if (obj_Dialog.ShowDialog() == DialogResult.OK)
            {
                try
                {
                    // ImportProjectFile replaces the project only after a successful load, so an
                    // error reported here leaves the old project.
                    ImportProjectFile(obj_Dialog.FileName);
                }
                catch (Exception ex)
                {
                    Globals.ThrowError(ex, MethodBase.GetCurrentMethod().Name);
                }
            }
        }

        private void mnu_LoadRepository_Click(object sender, EventArgs e)
        {
            Cursor = Cursors.WaitCursor;
            LoadProjectFromRepository();
            Cursor = Cursors.Default;
        }

        #endregion

        #region Monitor Files

        /// <summary>
        /// Writes one XML file holding the project document and every monitor scheme.
        /// </summary>
        public void SaveMonitorFile(string str_Path)
        {
            // Layout: a dormenex-monitor root, a project-file element holding the project's own
            // root element (or nothing when there is no project), then a monitor-schemes element
            // with one node per scheme.
            XmlDocument xml_Save = new XmlDocument();
            XmlElement xml_Root = xml_Save.CreateElement("dormenex-monitor");
            xml_Save.AppendChild(xml_Root);

            XmlNode xml_Project = xml_Root.AppendChild(xml_Save.CreateElement("project-file"));
            if (obj_Project != null && obj_Project.GetDORMENEXProjectFile() != null)
                xml_Project.AppendChild(xml_Save.ImportNode(obj_Project.GetDORMENEXProjectFile().DocumentElement, true));

            XmlNode xml_Schemes = xml_Root.AppendChild(xml_Save.CreateElement("monitor-schemes"));
            foreach (DORMENEXMonitorScheme obj_Scheme in arr_MonitorSchemes.Values)
                xml_Schemes.AppendChild(obj_Scheme.GetSaveXML(xml_Save));

            xml_Save.Save(str_Path);
            // Runs only after Save succeeds, so a failed write keeps the old file name and the
            // changed state.
            str_FileName = str_Path;
            AddRecentFile(str_Path);
            ChangesMade(false);
        }

        /// <summary>
        /// Reads a file written by SaveMonitorFile: the project from a document of its own and each
        /// scheme from a detached copy of its node, since both loaders search with "//" paths.
        /// </summary>
        public void OpenMonitorFile(string str_Path)
        {
            XmlDocument xml_File = new XmlDocument();
            xml_File.Load(str_Path);
            // Checked before anything is cleared, so a file with the wrong root leaves the current
            // project and tabs as they were.
            if (xml_File.DocumentElement.Name != "dormenex-monitor")
                throw new Exception(str_Path + " is not a monitor file.");

            // From here on the state is replaced step by step; a later failure, such as a
            // duplicate scheme ID, leaves it partly replaced.
            obj_MainTabs.CloseAllTabs();
            obj_Project = null;
            // The trailing * takes the first element inside project-file, which is the project
            // root that SaveMonitorFile wrote.
            XmlNode xml_Project = xml_File.SelectSingleNode("/dormenex-monitor/project-file/*");
            if (xml_Project != null)
            {
                XmlDocument xml_ProjectFile = new XmlDocument();
                xml_ProjectFile.LoadXml(xml_Project.OuterXml);
                obj_Project = new DORMENEXProject();
                obj_Project.LoadFromProjectFile(xml_ProjectFile);
            }

            arr_MonitorSchemes = new Hashtable();
            // Only children named MonitorScheme are read; any other element is skipped.
            foreach (XmlNode xml_Scheme in xml_File.SelectNodes("/dormenex-monitor/monitor-schemes/MonitorScheme"))
            {
                DORMENEXMonitorScheme obj_Scheme = new DORMENEXMonitorScheme(xml_Scheme.CloneNode(true));
                arr_MonitorSchemes.Add(obj_Scheme.ID, obj_Scheme);
            }

            str_FileName = str_Path;
            RefreshProject();
            RefreshSchemes();
            AddRecentFile(str_Path);
            ChangesMade(false);
        }

        private void AddRecentFile(string str_Path)
        {
            // The list is updated, written out, and only then is the menu rebuilt from it.
            FileSystem.AddMRU(str_Path);
            FileSystem.SaveMRU();
            RefreshRecentFiles();
        }

        private void RefreshRecentFiles()
        {
            mnu_Recent.DropDownItems.Clear();
            foreach (string str_Path in FileSystem.arr_MRU)
                mnu_Recent.DropDownItems.Add(str_Path, null, new EventHandler(mnu_RecentFile_Click));
            mnu_Recent.Enabled = FileSystem.arr_MRU.Count > 0;
        }

        private void mnu_RecentFile_Click(object sender, EventArgs e)
        {
            OpenFile(((ToolStripItem)sender).Text);
        }

        private void OpenFile(string str_Path)
        {
            // Runs first, so Cancel in the save prompt leaves everything untouched.
            if (!ConfirmDiscard())
                return;
            try
            {
                OpenMonitorFile(str_Path);
            }
            catch (Exception ex)
            {
                Globals.ThrowError(ex, MethodBase.GetCurrentMethod().Name);
            }
        }

        private void mnu_Open_Click(object sender, EventArgs e)
        {
            OpenFileDialog obj_Dialog = new OpenFileDialog();
            obj_Dialog.Filter = "Monitor File (*.xml)|*.xml|All Files (*.*)|*.*";
            obj_Dialog.Title = "Open Monitor File";
            if (obj_Dialog.ShowDialog() == DialogResult.OK)
                OpenFile(obj_Dialog.FileName);
        }

        /// <summary>
        /// Saves to the current file, or asks for one. Returns false when the user cancelled.
        /// </summary>
        private bool SaveFile(bool bln_AskName)
        {
            // Asks when forced (Save As) or when no file name exists yet.
            if (bln_AskName || str_FileName == "")
            {
                SaveFileDialog obj_Dialog = new SaveFileDialog();
                obj_Dialog.DefaultExt = ".xml";
                obj_Dialog.Filter = "Monitor File (*.xml)|*.xml";
                obj_Dialog.Title = "Save Monitor File";
                if (obj_Dialog.ShowDialog() != DialogResult.OK)
                    return false;
                // Kept even if the save below then fails.
                str_FileName = obj_Dialog.FileName;
            }
            try
            {
                SaveMonitorFile(str_FileName);
                return true;
            }
            catch (Exception ex)
            {
                Globals.ThrowError(ex, MethodBase.GetCurrentMethod().Name);
                // False on a cancel or a failure, so ConfirmDiscard keeps the window open instead
                // of losing the changes.
                return false;
            }
        }

        private void mnu_Save_Click(object sender, EventArgs e)
        {
            SaveFile(false);
        }

        private void mnu_SaveAs_Click(object sender, EventArgs e)
        {
            SaveFile(true);
        }

        /// <summary>
        /// With unsaved changes, asks whether to save them; false means stay.
        /// </summary>
        private bool ConfirmDiscard()
        {
            if (!bln_ChangesMade)
                return true;
            // Yes saves and proceeds only if the save succeeds, No proceeds without saving, and
            // Cancel stays.
            DialogResult obj_Result = MessageBox.Show("Save changes to the current monitor file?", "DORMENEX Event Flow Monitor", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
            if (obj_Result == DialogResult.Cancel)
                return false;
            if (obj_Result == DialogResult.Yes)
                return SaveFile(false);
            return true;
        }

        private void MainForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Exit goes through Close, so it passes this same check.
            if (!ConfirmDiscard())
                e.Cancel = true;
        }

        private void mnu_Exit_Click(object sender, EventArgs e)
        {
            Close();
        }

        #endregion

        #region Settings

        /// <summary>
        /// Opens the settings dialog.
        /// </summary>
        public void ShowSettingsForm()
        {
            SettingsForm frm = new SettingsForm();
            frm.StartPosition = FormStartPosition.CenterScreen;
            frm.ShowDialog();
        }

        /// <summary>
        /// Saves the database and server settings and hands them to the database layer.
        /// </summary>
        public void SaveSettings(string str_RepositoryDSN, string str_RepositoryUser, string str_RepositoryPassword,
                                 string str_HistoryDSN, string str_HistoryUser, string str_HistoryPassword, string str_ServerURL)
        {
            // All seven values are set, then persisted together by Save, then applied at once
            // without a restart.
            Settings.Default.RepositoryDSN = str_RepositoryDSN;
            Settings.Default.RepositoryUser = str_RepositoryUser;
            Settings.Default.RepositoryPassword = str_RepositoryPassword;
            Settings.Default.HistoryDSN = str_HistoryDSN;
            Settings.Default.HistoryUser = str_HistoryUser;
            Settings.Default.HistoryPassword = str_HistoryPassword;
            Settings.Default.ServerURL = str_ServerURL;
            Settings.Default.Save();
            ApplyDatabaseSettings();
        }

        /// <summary>
        /// Hands the saved settings to the database layer. A history data source that is not
        /// registered is reported, and the rest goes on; an empty one is set too, so a history
        /// query asks for the settings.
        /// </summary>
        public void ApplyDatabaseSettings()
        {
            // Outside the try, so a repository error goes to the caller, MainForm_Load or
            // SaveSettings.
            Database.SetRepositoryConnection(Settings.Default.RepositoryDSN, Settings.Default.RepositoryUser, Settings.Default.RepositoryPassword);
            try
            {
                Database.SetHistoryConnection(Settings.Default.HistoryDSN, Settings.Default.HistoryUser, Settings.Default.HistoryPassword);
            }
            catch (Exception)
            {
                if (Settings.Default.HistoryDSN != "")
                    MessageBox.Show("The history data source \"" + Settings.Default.HistoryDSN + "\" is not a registered system DSN.", "DORMENEX Event Flow Monitor", MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
        }

        private void mnu_Settings_Click(object sender, EventArgs e)
        {
            ShowSettingsForm();
        }

        #endregion

        #region Run Time

        /// <summary>
        /// Turns run-time mode on or off: the statistics timer, the chart and the canvas colours.
        /// </summary>
        public void ShowRunTime(bool bln_Show)
        {
            // Set here too because this method is also called from outside the button's own click.
            btn_RunTime.Checked = bln_Show;
            obj_Chart.Visible = bln_Show;
            tmr_RunTime.Enabled = bln_Show;
            // Turning on refreshes at once instead of waiting for the first tick; turning off
            // repaints the canvas so the run-time colours go away.
            if (bln_Show)
                RefreshRunTime();
            else
                RefreshCanvas();
        }

        /// <summary>
        /// Reads the stream list, the shown scheme's statistics for the chosen stream and the
        /// event activity, then repaints.
        /// </summary>
        public void RefreshRunTime()
        {
            // The stream list is refreshed even while Run Time is off.
            RefreshStreams();
            if (!btn_RunTime.Checked)
                return;
            DrawingSpace obj_Space = GetCurrentDrawingSpace();
            if (obj_Space != null && obj_Space.obj_CurrentScheme != null)
                obj_Space.obj_CurrentScheme.RefreshStats(ddl_StreamID.SelectedItem.ToString());
            if (!btn_RunTime.Checked)
                return;
            obj_Chart.RefreshChart(obj_Project);
            RefreshCanvas();
        }

        private void RefreshStreams()
        {
            DataSet ds_Streams = Database.GetHistoryDataset("select distinct stream_id from history_event order by stream_id");
            // With no table returned, the current list stays as it is.
            if (ds_Streams.Tables.Count == 0)
                return;

            ArrayList arr_Streams = new ArrayList();
            arr_Streams.Add("All");
            foreach (DataRow obj_Row in ds_Streams.Tables[0].Rows)
            {
                // Null stream IDs are skipped.
                if (obj_Row[0] != DBNull.Value)
                    arr_Streams.Add(obj_Row[0].ToString());
            }

            // Only a changed list is rebuilt, so an open drop-down keeps its place.
            bool bln_Same = arr_Streams.Count == ddl_StreamID.Items.Count;
            for (int i = 0; bln_Same && i < arr_Streams.Count; i++)
                bln_Same = arr_Streams[i].Equals(ddl_StreamID.Items[i]);
            if (bln_Same)
                return;

            // Example: the list is All, A, B with B selected and the query now returns A, B, C;
            // the counts 3 and 4 differ, so the list is rebuilt and B stays selected at index 2. A
            // vanished stream gives IndexOf -1, which Math.Max turns into 0, "All".
            object obj_Selected = ddl_StreamID.SelectedItem;
            // Detached because Clear and the new SelectedIndex would raise SelectedIndexChanged,
            // which calls RefreshRunTime and so RefreshStreams again inside this rebuild.
            ddl_StreamID.SelectedIndexChanged -= new EventHandler(ddl_StreamID_SelectedIndexChanged);
            ddl_StreamID.Items.Clear();
            ddl_StreamID.Items.AddRange(arr_Streams.ToArray());
            ddl_StreamID.SelectedIndex = Math.Max(0, arr_Streams.IndexOf(obj_Selected));
            ddl_StreamID.SelectedIndexChanged += new EventHandler(ddl_StreamID_SelectedIndexChanged);
        }

        private void RefreshCanvas()
        {
            DrawingSpace obj_Space = GetCurrentDrawingSpace();
            if (obj_Space != null)
                obj_Space.Refresh();
        }

        private void btn_RunTime_Click(object sender, EventArgs e)
        {
            // With CheckOnClick, Checked is already toggled when Click is raised, so it holds the
            // new state.
            ShowRunTime(btn_RunTime.Checked);
        }

        private void tmr_RunTime_Tick(object sender, EventArgs e)
        {
            // Ticks every 5000 ms, set in the designer, and only while ShowRunTime has the timer
            // enabled.
            RefreshRunTime();
        }

        private void ddl_StreamID_SelectedIndexChanged(object sender, EventArgs e)
        {
            // A stream change while Run Time is off only changes the selection; it is used on the
            // next refresh.
            if (btn_RunTime.Checked)
                RefreshRunTime();
        }

        /// <summary>
        /// Opens the send-event dialog on the event of the selected step or event bundle.
        /// </summary>
        public void SendSimulatedEvent()
        {
            if (obj_Project == null || obj_Project.arr_Events == null)
            {
                MessageBox.Show("No project is loaded: import a project file or load the project from the repository first.");
                return;
            }

            SendEventForm frm = new SendEventForm();
            DrawingSpace obj_Space = GetCurrentDrawingSpace();
            if (obj_Space != null)
            {
                // A selected step presets the first of its step events, a selected bundle presets
                // itself only when its Type is "Event", and anything else opens the dialog with no
                // bundle set.
                DORMENEXRule obj_Step = obj_Space.obj_SelectedObject as DORMENEXRule;
                DORMENEXBundle obj_Bundle = obj_Space.obj_SelectedObject as DORMENEXBundle;
                if (obj_Step != null && obj_Step.GetStepEvents().Count > 0)
                    frm.obj_CurrentBundle = (DORMENEXBundle)obj_Step.GetStepEvents()[0];
                else if (obj_Bundle != null && obj_Bundle.Type == "Event")
                    frm.obj_CurrentBundle = obj_Bundle;
            }
            frm.StartPosition = FormStartPosition.CenterScreen;
            frm.ShowDialog();
        }

        #endregion
    }
}
