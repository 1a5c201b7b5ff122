/*
 * Checks the program's database side against an ODBC data source named DORMENEX: DSN and driver
 * discovery, the settings dialog, loading the project from the repository, and statistics computed
 * from the history tables. Connected builds a MainForm and saves the same DSN for both the
 * repository and the history connections, so later Database calls reach one database. UI work runs
 * inside Ui.Run, and Ui.Dialogs collects the text or form type of each dialog an action raises so
 * that tests can assert on the messages. Sql adds or removes extra history rows through positional
 * parameters, and the tests that add rows delete them again.
 */
using System;
using System.Collections;
using System.Data.Odbc;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using QuaroRix.Charting;
using QuaroRix.DORMENEXObjects;
using QuaroRix.Forms;
using QuaroRix.Properties;
using QuaroRix.Utilities;
using Xunit;

namespace QuaroRix.Tests
{
    /// <summary>
    /// The settings, the repository and the run-time statistics against the database stand-in
    /// (stubs/db/setup.sh; counts from stubs/db/history.sql).
    /// </summary>
    public class DatabaseTests
    {
        const string Dsn = "DORMENEX";
        const string Driver = "DB2 stand-in (PostgreSQL Unicode)";

        /// <summary>
        /// bln_Import is passed straight to Ui.NewMainForm; the repository-loading and chart tests
        /// pass false.
        /// </summary>
        static MainForm Connected(bool bln_Import = true)
        {
            var frm = Ui.NewMainForm(bln_Import);
            // The first three values configure the repository connection and the next three the
            // history connection, as the NO-SUCH-DSN case below shows.
            frm.SaveSettings(Dsn, "dormenex", "dormenex", Dsn, "dormenex", "dormenex", Settings.Default.ServerURL);
            return frm;
        }

        /// <summary>Runs a statement on the stand-in with positional (?) values.</summary>
        static void Sql(string sql, params string[] values)
        {
            // A new connection per statement keeps each call independent, and the using block
            // closes it even when the statement throws.
            using (var cn = new OdbcConnection("Dsn=" + Dsn + ";Uid=dormenex;Pwd=dormenex"))
            {
                cn.Open();
                var cmd = new OdbcCommand(sql, cn);
                // ODBC parameters are positional: each value binds to the next ? in order, so the
                // name given here has no effect on binding.
                foreach (string value in values)
                    cmd.Parameters.AddWithValue("?", value);
                cmd.ExecuteNonQuery();
            }
        }

        [Fact]
        public void OdbcHelper_FindsTheStandInDsnAndItsDriver()
        {
            Assert.Contains(ODBCHelper.GetSystemDSNList(), d => d.GetDSNName() == Dsn);
            Assert.Contains(ODBCHelper.GetODBCDrivers(), d => d.GetODBCDriverName() == Driver);
            Assert.Equal(Driver, ODBCHelper.GetSystemDSN(Dsn).GetDSNDriverName());
            Assert.Null(ODBCHelper.GetSystemDSN("NO-SUCH-DSN"));
            // A registry path that does not exist gives null rather than an exception.
            Assert.Null(ODBCHelper.OpenComplexSubKey(Microsoft.Win32.Registry.LocalMachine, @"SOFTWARE\NO-SUCH-KEY\ODBC\", false));
        }

        [Fact]
        public void SettingsDialog_ListsTheDsnsAndSavesWhatItConnectsWith()
        {
            Ui.Run(() =>
            {
                var frm = Ui.NewMainForm(false);
                // Empty settings leave the program unconfigured, so the next repository query
                // prompts before running.
                frm.SaveSettings("", "", "", "", "", "", Settings.Default.ServerURL);
                ComboBox listed = null;
                // A query with no DSN set says so and opens the dialog, where the DSN is chosen.
                var said = Ui.Dialogs(() => Database.GetRepositoryDataset("select count(*) from maestro_asset"), f =>
                {
                    // The callback sees every dialog the query raises; it ignores the message box
                    // and acts only on the settings form.
                    if (!(f is SettingsForm)) return;
                    listed = Ui.Find<ComboBox>(f, "ddl_RepositoryDSN");
                    Assert.Contains(Dsn, listed.Items.Cast<string>());
                    listed.Text = Dsn;
                    Ui.Find<ComboBox>(f, "ddl_HistoryDSN").Text = Dsn;
                    foreach (var name in new[] { "tbx_RepositoryUser", "tbx_RepositoryPassword", "tbx_HistoryUser", "tbx_HistoryPassword" })
                        Ui.Find<TextBox>(f, name).Text = "dormenex";
                    // OK saves the chosen values, after which the pending query goes on with them.
                    Ui.Click(f, "btn_OK");
                });
                // said lists the dialogs in the order they appeared: the message box text first,
                // then the settings form's type name.
                Assert.Equal("Database settings not set.", said[0]);
                Assert.Equal("SettingsForm", said[1]);
                Assert.NotNull(listed);
                Assert.Equal(Dsn, Settings.Default.HistoryDSN);
                // str_DriverName is filled from the DSN just saved, so it must equal the driver
                // that DSN is registered with.
                Assert.Equal(Driver, Database.str_DriverName);
                // Convert.ToInt32 accepts whatever numeric type the driver returns for count(*).
                Assert.Equal(20, Convert.ToInt32(Database.GetRepositoryDataset("select count(*) from maestro_asset").Tables[0].Rows[0][0]));

                // A history DSN that is not registered is reported and the rest goes on.
                said = Ui.Dialogs(() => frm.SaveSettings(Dsn, "dormenex", "dormenex", "NO-SUCH-DSN", "", "", Settings.Default.ServerURL));
                // Single also requires that this message was the only dialog raised.
                Assert.Contains("\"NO-SUCH-DSN\" is not a registered system DSN", said.Single());
                frm.Dispose();
            });
        }

        [Fact]
        public void LoadFromDatabase_GivesTheSameProjectAsTheFile()
        {
            Ui.Run(() =>
            {
                var frm = Connected(false);
                frm.LoadProjectFromRepository();
                var file = new DORMENEXProject();
                file.LoadFromFile(Ui.Sample);
                var db = frm.obj_Project;

                // Reduces a rule to text that ignores hashtable order: its event id, then its
                // action ids each with the default flag appended and sorted, then its sorted
                // reference keys; for example, event E with a default action A and another action
                // B gives E>ATrue,BFalse| followed by the keys.
                Func<DORMENEXRule, string> describe = r => r.GetEvent().ID + ">" + string.Join(",", r.GetActions().Values.Cast<DORMENEXBundle>().Select(b => b.ID + b.IsDefaultAction).OrderBy(s => s))
                    + "|" + string.Join(",", r.GetReferenceObjects().Keys.Cast<string>().OrderBy(s => s));
                // Hashtable key order is unspecified, so both key lists are sorted before they are
                // compared.
                Assert.Equal(file.arr_Rules.Keys.Cast<string>().OrderBy(k => k), db.arr_Rules.Keys.Cast<string>().OrderBy(k => k));
                foreach (string id in file.arr_Rules.Keys)
                    Assert.Equal(describe((DORMENEXRule)file.arr_Rules[id]), describe((DORMENEXRule)db.arr_Rules[id]));
                Assert.Equal(file.arr_Filters.Keys.Cast<string>(), db.arr_Filters.Keys.Cast<string>());
                var flow = (DORMENEXEventFlow)db.arr_EventFlows["P-ORDER"];
                Assert.Equal(2, flow.GetSteps().Count);
                // Four tiles in the rules panel show that the visible list was rebuilt from the
                // repository as well.
                Assert.Equal(4, Ui.Find<Control>(frm, "pnl_Rules").Controls.Count);
                frm.Dispose();
            });
        }

        [Fact]
        public void RunTime_ListsStreamsAndStoresHitsForAllAndForOneStream()
        {
            Ui.Run(() =>
            {
                var frm = Connected();
                frm.AddTab("Run", true);
                var space = frm.GetCurrentDrawingSpace();
                // Dropping the rule sets of both events puts R-CONFIRM and R-SHIP into the same
                // scheme, so one run-time load covers both.
                Ui.Drop(space, frm.GetRulesOfEvent("EB-ORDER"));
                Ui.Drop(space, frm.GetRulesOfEvent("EB-PAYMENT"));
                var confirm = (DORMENEXRule)space.obj_CurrentScheme.GetRules()["R-CONFIRM"];
                var actions = confirm.GetActions().Values.Cast<DORMENEXBundle>().ToDictionary(b => b.ID);
                var ship = (DORMENEXRule)space.obj_CurrentScheme.GetRules()["R-SHIP"];
                // Ui.Field reads non-public fields by name; these objects are updated in place
                // whenever statistics reload, so the same references stay valid after the stream
                // changes below.
                var filter = Ui.Field<ArrayList>(ship, "arr_Filters").Cast<DORMENEXFilter>().Single();
                var lastEvaluations = Ui.Field<Hashtable>(ship, "arr_LastEvaluations");
                var references = ship.GetReferenceObjects();

                // The history queries run in their DB2 form on the stand-in, with no error box.
                Assert.Empty(Ui.Dialogs(() => frm.ShowRunTime(true)));
                // ShowRunTime(true) has checked the run-time button, filled the stream list with
                // All plus each stream found in the history, and loaded the hit counts over all
                // streams.
                Assert.True(frm.btn_RunTime.Checked);
                Assert.Equal(new[] { "All", "STREAM-A", "STREAM-B" }, frm.ddl_StreamID.Items.Cast<string>());
                Assert.Equal(5, confirm.GetEvent().GetHits());
                Assert.Equal(3, actions["AB-MAIL"].GetHits());
                Assert.Equal(2, actions["AB-AUDIT"].GetHits());
                // In order: the filter's pass count, the newest evaluation of FL-CONFIRMED, the
                // AB-MAIL hits and the EB-ORDER hits, both read through R-SHIP's reference
                // objects.
                Assert.Equal(new[] { 4, 0, 3, 5 }, new[] { filter.FilterCount, (int)lastEvaluations["FL-CONFIRMED"], ((DORMENEXBundle)references["AB-MAIL"]).GetHits(), ((DORMENEXBundle)references["EB-ORDER"]).GetHits() });

                // One stream follows its last event instance (EI-A07 took the default action,
                // EI-A08 failed the filter).
                Assert.Empty(Ui.Dialogs(() => frm.ddl_StreamID.SelectedItem = "STREAM-A"));
                // Selecting a stream reloads every count at once, with no separate refresh call.
                Assert.Equal(1, confirm.GetEvent().GetHits());
                Assert.Equal(0, actions["AB-MAIL"].GetHits());
                Assert.Equal(1, actions["AB-AUDIT"].GetHits());
                Assert.Equal(new[] { 1, 0, 2, 0 }, new[] { filter.FilterCount, (int)lastEvaluations["FL-CONFIRMED"], ((DORMENEXBundle)references["AB-MAIL"]).GetHits(), ((DORMENEXBundle)references["EB-ORDER"]).GetHits() });
                Assert.Empty(Ui.Dialogs(() => frm.ddl_StreamID.SelectedItem = "STREAM-B"));
                // STREAM-B's newest evaluation of FL-CONFIRMED reads 1 where STREAM-A's read 0,
                // and run-time mode is still on.
                Assert.Equal(1, (int)lastEvaluations["FL-CONFIRMED"]);
                Assert.True(frm.btn_RunTime.Checked);
                // STREAM-A is selected again because the pending-event check below expects its
                // data.
                frm.ddl_StreamID.SelectedItem = "STREAM-A";

                // The pending timed event of STREAM-A is read while painting.
                space.Refresh();
                // Refresh paints synchronously and DoEvents drains the remaining messages, so the
                // painting pass that reads the pending bundles has finished before the checks.
                Application.DoEvents();
                Assert.True(space.bln_ShowStats);
                var pending = space.obj_CurrentScheme.GetPendingBundles().Values.Cast<DORMENEXPendingBundle>().Single();
                Assert.Equal(new[] { "R-CREDIT", "EB-ORDER" }, new[] { pending.RuleID, pending.BundleID });
                Assert.True(pending.FireTime > DateTime.Now);

                // A failing history query turns run-time mode off.
                var said = Ui.Dialogs(() => Database.GetHistoryDataset("select * from no_such_table"));
                // The failing query raises exactly one error dialog and also unchecks the run-time
                // button.
                Assert.Single(said);
                Assert.False(frm.btn_RunTime.Checked);
                frm.Dispose();
            });
        }

        [Fact]
        public void FilterLastEvaluation_IsTheNewestEvaluation()
        {
            Ui.Run(() =>
            {
                var frm = Connected();
                var filter = (DORMENEXFilter)frm.obj_Project.arr_Filters["FL-CONFIRMED"];
                Assert.Equal(0, filter.GetLastEvaluation("R-SHIP", ""));
                Assert.Equal(1, filter.GetLastEvaluation("R-SHIP", "EI-A05"));
                Assert.Equal(-1, filter.GetLastEvaluation("R-CONFIRM", ""));
                frm.Dispose();
            });
        }

        [Fact]
        public void HitCounts_TakeOnlyTheRulesOwnRows_AndAnyNumberOfThem()
        {
            Ui.Run(() =>
            {
                var frm = Connected();
                var order = (DORMENEXBundle)frm.obj_Project.arr_Events["EB-ORDER"];
                var filter = (DORMENEXFilter)frm.obj_Project.arr_Filters["FL-CONFIRMED"];
                string busy = "EB-" + Guid.NewGuid().ToString("N");
                // The timestamp is passed as text in yyyy-MM-dd HH:mm:ss form, for the database to
                // convert into its timestamp column.
                string before = DateTime.Now.AddHours(-2).ToString("yyyy-MM-dd HH:mm:ss");
                // An order that only Confirm Order evaluated, another rule run on a paid order whose
                // filter passed, and an event with more than 32767 instances.
                try
                {
                    Sql("insert into history_event values ('EI-T1', 'EB-ORDER', 'STREAM-T', ?)", before);
                    Sql("insert into history_rule values ('EI-T1', 'R-CONFIRM', 'STREAM-T', ?)", before);
                    Sql("insert into history_rule values ('EI-A05', 'R-OTHER', 'STREAM-A', ?)", before);
                    // Each of the 32768 generated rows gets busy followed by its number as its id;
                    // the cast gives the parameter a text type for the || concatenation. 32768 is
                    // one past the 16-bit signed maximum of 32767, so the expected count needs a
                    // wider integer.
                    Sql("insert into history_event select cast(? as varchar) || g, ?, 'STREAM-T', ? from generate_series(1, 32768) g", busy, busy, before);
                    Sql("insert into history_rule select cast(? as varchar) || g, 'R-BUSY', 'STREAM-T', ? from generate_series(1, 32768) g", busy, before);
                    var counts = new int[4];
                    // The counts are taken inside Ui.Dialogs so that any error box a query raises
                    // is captured and asserted absent.
                    var said = Ui.Dialogs(() => counts = new[] { order.GetTotalNumberOfHits("R-CONFIRM", "", ""), order.GetTotalNumberOfHits("R-CREDIT", "", ""),
                        filter.GetTotalNumberOfHits("R-SHIP", ""), new DORMENEXBundle(busy, "Busy") { Type = "Event" }.GetTotalNumberOfHits("R-BUSY", "", "") });
                    Assert.Empty(said);
                    // R-CONFIRM's 6 is the earlier 5 plus the added EI-T1 row; R-CREDIT stays at 5
                    // even though EI-T1 is an EB-ORDER instance; FL-CONFIRMED through R-SHIP stays
                    // at 4 despite R-OTHER's row on EI-A05; and all 32768 busy instances are
                    // counted.
                    Assert.Equal(new[] { 6, 5, 4, 32768 }, counts);
                }
                finally
                {
                    // The finally block deletes only the added rows, matched by their ids and rule
                    // ids, and it runs even when an assertion fails.
                    Sql("delete from history_rule where event_instance_id = 'EI-T1' or rule_id in ('R-OTHER', 'R-BUSY')");
                    Sql("delete from history_event where instance_id = 'EI-T1' or event_id = ?", busy);
                }
                frm.Dispose();
            });
        }

        [Fact]
        public void GetLineData_CountsTheEventsOfEachIntervalOfThePastMinute()
        {
            Ui.Run(() =>
            {
                var frm = Connected(false);
                string id = "EB-" + Guid.NewGuid().ToString("N");
                // Events 1, 2, 40 and 120 seconds old; the last one lies outside the 60-second
                // window.
                foreach (int ago in new[] { 1, 2, 40, 120 })
                    Sql("insert into history_event (instance_id, event_id, stream_id, done_time) values (?, ?, 'STREAM-T', ?)",
                        Guid.NewGuid().ToString(), id, DateTime.Now.AddSeconds(-ago).ToString("yyyy-MM-dd HH:mm:ss.fff"));
                // With 20 intervals over 60 seconds each interval spans 3 seconds: the
                // 40-second-old event is 20 seconds after the window start, and 20 / 3 rounds down
                // to interval 6, while the 1- and 2-second-old events fall in interval 19, the
                // last 3 seconds.
                var points = new ChartDataItem(id, "Test", "Event", Color.Red).GetLineData(20, 60).Cast<PointF>().ToList();
                // The rows are deleted before the assertions, so a failed assertion does not leave
                // them behind.
                Sql("delete from history_event where event_id = ?", id);
                Assert.Equal(20, points.Count);
                Assert.Equal(Enumerable.Range(0, 20).Select(i => (float)i), points.Select(p => p.X));
                Assert.Equal(2, points[19].Y);
                Assert.Equal(1, points[6].Y);
                Assert.Equal(3, points.Sum(p => p.Y));
                frm.Dispose();
            });
        }
    }
}
