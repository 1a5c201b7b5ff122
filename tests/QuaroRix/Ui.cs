using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using QuaroRix.DORMENEXControls;
using QuaroRix.Forms;
using Xunit;

namespace QuaroRix.Tests
{
    /// <summary>
    /// Runs test code on one UI thread, as the program runs, answers the dialogs it opens, and
    /// reaches the private handlers that the framework would call.
    /// </summary>
    public static class Ui
    {
        static readonly BlockingCollection<Action> queue = new BlockingCollection<Action>();

        static Ui()
        {
            var thread = new Thread(() => { foreach (var work in queue.GetConsumingEnumerable()) work(); });
            thread.SetApartmentState(ApartmentState.STA);
            thread.IsBackground = true;
            thread.Start();
        }

        public static string Sample => Path.Combine(SoapStandinFixture.Root, "stubs", "db", "sample_project.xml");

        public static void Run(Action test)
        {
            Exception failure = null;
            using (var done = new ManualResetEventSlim())
            {
                queue.Add(() => { try { test(); } catch (Exception e) { failure = e; } finally { done.Set(); } });
                done.Wait();
            }
            if (failure != null)
                throw new Exception(failure.Message, failure);
        }

        /// <summary>
        /// A shown main window, with the stand-ins' settings (whatever an earlier run saved) and the
        /// sample project imported.
        /// </summary>
        public static MainForm NewMainForm(bool bln_Import = true)
        {
            var settings = QuaroRix.Properties.Settings.Default;
            settings.RepositoryDSN = settings.HistoryDSN = "DORMENEX";
            settings.RepositoryUser = settings.RepositoryPassword = settings.HistoryUser = settings.HistoryPassword = "dormenex";
            settings.ServerURL = (string)settings.Properties["ServerURL"].DefaultValue;
            var frm = new MainForm();
            Assert.Empty(Dialogs(() => { frm.Show(); Application.DoEvents(); }));
            if (bln_Import)
                frm.ImportProjectFile(Sample);
            return frm;
        }

        /// <summary>
        /// Runs the action; each modal window it opens is described in the list returned, handed to
        /// answer (which may click its buttons), and closed when still open.
        /// </summary>
        public static List<string> Dialogs(Action action, Action<Form> answer = null)
        {
            var seen = new List<string>();
            var handled = new HashSet<Form>();
            var timer = new System.Windows.Forms.Timer { Interval = 150 };
            timer.Tick += (s, e) =>
            {
                foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f.Modal && handled.Add(f)).ToArray())
                {
                    var text = f.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic);
                    seen.Add(text != null ? (string)text.GetValue(f) : f.GetType().Name);
                    answer?.Invoke(f);
                    if (f.Visible)
                        f.Close();
                }
            };
            timer.Start();
            try { action(); }
            finally { timer.Stop(); timer.Dispose(); }
            return seen;
        }

        public static T Find<T>(Control parent, string name) where T : Control
        {
            return (T)parent.Controls.Find(name, true).Single();
        }

        public static void Click(Form form, string button)
        {
            Find<Button>(form, button).PerformClick();
        }

        public static object Call(object target, string method, params object[] args)
        {
            return target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).Invoke(target, args);
        }

        public static T Field<T>(object target, string field)
        {
            return (T)target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public).GetValue(target);
        }

        /// <summary>Drags the data over the canvas and drops it, through the canvas' own handlers.</summary>
        public static void Drop(DrawingSpace space, object data)
        {
            var panel = Field<Control>(space, "pnl_Main");
            var args = new DragEventArgs(new DataObject(data), 0, 300, 300, DragDropEffects.Copy, DragDropEffects.None);
            Call(space, "pnl_Main_DragEnter", panel, args);
            Call(space, "pnl_Main_DragOver", panel, args);
            Call(space, "pnl_Main_DragDrop", panel, args);
        }

        /// <summary>A mouse event on the canvas at world point (x, y), with pan 0 and scale 1.</summary>
        public static void Mouse(DrawingSpace space, string handler, MouseButtons button, int x, int y)
        {
            Call(space, handler, Field<Control>(space, "pnl_Main"), new MouseEventArgs(button, 1, x, y, 0));
        }
    }
}
