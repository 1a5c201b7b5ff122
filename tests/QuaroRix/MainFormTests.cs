/*
 * Drives the program's main window end to end: importing a project file, managing tabs, dropping
 * rules, flows and events onto drawing spaces, building steps and subflows with simulated mouse
 * drags, zooming and panning, saving and reopening monitor files, and sending events to the SOAP
 * service. Each test runs inside Ui.Run, builds a MainForm through Ui.NewMainForm, which imports
 * the sample project unless passed false, and disposes the form at the end. Non-public handlers
 * are invoked by name through Ui.Call and Ui.Mouse, and Ui.Dialogs records every dialog an action
 * raises, optionally answering it through a callback. Sharing SoapStandinFixture keeps the SOAP
 * server running for the tests that send events.
 */
using System;
using System.Collections;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading.Tasks;
using System.Windows.Forms;
using System.Xml;
using QuaroRix.DORMENEXControls;
using QuaroRix.DORMENEXObjects;
using QuaroRix.Forms;
using QuaroRix.Utilities;
using Xunit;

namespace QuaroRix.Tests
{
    /// <summary>The program's jobs, run through MainForm and the controls it joins.</summary>
    public class MainFormTests : IClassFixture<SoapStandinFixture>
    {
        /// <summary>
        /// Opens a new tab and returns the drawing space that has become current.
        /// </summary>
        static DrawingSpace NewScheme(MainForm frm, string name)
        {
            frm.AddTab(name, true);
            return frm.GetCurrentDrawingSpace();
        }

        /// <summary>
        /// The project's own rule object, as opposed to the copy a scheme holds after a drop.
        /// </summary>
        static DORMENEXRule ProjectRule(MainForm frm, string id) => (DORMENEXRule)frm.obj_Project.arr_Rules[id];

        [Fact]
        public void Start_OpensTheWindowWithAnEmptyTabArea()
        {
            Ui.Run(() =>
            {
                var frm = Ui.NewMainForm(false);
                Assert.True(frm.Visible);
                Assert.Equal("DORMENEX Event Flow Monitor", frm.Text);
                Assert.Equal(0, Ui.Find<MainTabs>(frm, "obj_MainTabs").arr_Tabs.Count);
                Assert.Null(frm.GetCurrentDrawingSpace());
                frm.Dispose();
            });
        }

        [Fact]
        public void ImportProjectFile_GivesOneTilePerRuleAndFlowAndListsTheEvents()
        {
            Ui.Run(() =>
            {
                var frm = Ui.NewMainForm();
                var rules = Ui.Find<Control>(frm, "pnl_Rules").Controls.Cast<IPPreview>().ToList();
                Assert.Equal(new[] { "Check Credit", "Confirm Order", "Log Credit Result", "Ship Paid Order" }, rules.Select(t => t.obj_Rule.Name));
                var flow = Ui.Find<Control>(frm, "pnl_Flows").Controls.Cast<IPPreview>().Single();
                Assert.Equal("Order Handling", flow.obj_Flow.Name);
                Assert.Equal(3, Ui.Find<ListBox>(frm, "lst_Events").Items.Count);
                // The trailing asterisk marks unsaved changes after an import; the save test
                // checks that saving removes it.
                Assert.EndsWith(" *", frm.Text);
                frm.Dispose();
            });
        }

        [Fact]
        public void ImportProjectFile_WithAssetsOfAnotherEngine_LoadsTheRest()
        {
            Ui.Run(() =>
            {
                // Check Credit's action and Ship Paid Order's filter belong to another engine, so
                // they are skipped: Log Credit Result's event loses its base action and Ship Paid
                // Order its filter.
                var doc = new XmlDocument();
                // The sample is changed in memory and saved to a temporary file, so the shared
                // sample file stays untouched.
                doc.Load(Ui.Sample);
                ((XmlElement)doc.SelectSingleNode("//action-bundle[@id='AB-CREDIT']")).SetAttribute("engine", "Other");
                ((XmlElement)doc.SelectSingleNode("//filter[@id='FL-CONFIRMED']")).SetAttribute("engine", "Other");
                string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".xml");
                doc.Save(file);
                var frm = Ui.NewMainForm(false);
                var said = Ui.Dialogs(() => frm.ImportProjectFile(file));
                File.Delete(file);

                // The two skipped assets produce a single message, which starts with GetRule:.
                Assert.StartsWith("GetRule:", said.Single());
                var rules = Ui.Find<Control>(frm, "pnl_Rules").Controls.Cast<IPPreview>();
                // Check Credit and Ship Paid Order drop out of the rule tiles, while the flow
                // still loads.
                Assert.Equal(new[] { "Confirm Order", "Log Credit Result" }, rules.Select(t => t.obj_Rule.Name));
                Assert.Equal("Order Handling", Ui.Find<Control>(frm, "pnl_Flows").Controls.Cast<IPPreview>().Single().obj_Flow.Name);
                frm.Dispose();
            });
        }

        [Fact]
        public void TabStrip_ScrolledAndAllClosed_ShowsTheNextTabFirst()
        {
            Ui.Run(() =>
            {
                var frm = Ui.NewMainForm(false);
                var tabs = Ui.Find<MainTabs>(frm, "obj_MainTabs");
                // Twelve long tab names overflow the strip, so it scrolls and the earliest tabs
                // end up at a negative Left.
                for (int i = 0; i < 12; i++)
                    frm.AddTab("A scheme with a long name " + i, true);
                Assert.True(tabs.arr_Tabs.Cast<TopTab>().Any(t => t.Left < 0));
                // CloseAllTabs has to reset the strip's scroll offset for the next tab to start at
                // Left 0.
                tabs.CloseAllTabs();
                frm.AddTab("Next", true);
                Assert.Equal(0, tabs.GetSelectedTab().Left);
                frm.Dispose();
            });
        }

        [Fact]
        public void DroppedRule_JoinsTheSchemeAndItsTileIsGreyed()
        {
            Ui.Run(() =>
            {
                var frm = Ui.NewMainForm();
                var space = NewScheme(frm, "Shipping");
                Ui.Drop(space, ProjectRule(frm, "R-SHIP"));
                Assert.Equal(new[] { "R-SHIP" }, space.obj_CurrentScheme.GetRules().Keys.Cast<string>());
                // A drop stores a copy of the rule in the scheme, so the scheme's entry is a
                // different object from the project's.
                Assert.NotSame(ProjectRule(frm, "R-SHIP"), space.obj_CurrentScheme.GetRules()["R-SHIP"]);
                var tiles = Ui.Find<Control>(frm, "pnl_Rules").Controls.Cast<IPPreview>();
                // Only the tile of the rule that is now in the scheme is flagged as used.
                Assert.Equal(new[] { "R-SHIP" }, tiles.Where(t => t.bln_RuleUsed).Select(t => t.obj_Rule.ID));

                // The same rule dropped again is refused with a message.
                var said = Ui.Dialogs(() => Ui.Drop(space, ProjectRule(frm, "R-SHIP")));
                // The repeated drop only shows the message; the scheme keeps its single rule.
                Assert.Contains("Rule already exists in current flow.", said);
                Assert.Single(space.obj_CurrentScheme.GetRules());
                frm.Dispose();
            });
        }

        [Fact]
        public void DroppedFlow_TurnsTheEmptySchemeIntoThatReadOnlyEventFlow()
        {
            Ui.Run(() =>
            {
                var frm = Ui.NewMainForm();
                var space = NewScheme(frm, "Empty");
                // The id is read before the drop because the flow replaces both the scheme and its
                // id.
                string oldId = space.obj_CurrentScheme.ID;
                Ui.Drop(space, frm.obj_Project.arr_EventFlows["P-ORDER"]);

                var scheme = space.obj_CurrentScheme;
                Assert.Equal("Event Flow", scheme.Type);
                Assert.Equal(4, scheme.GetRules().Count);
                Assert.Equal(2, scheme.GetSteps().Count);
                // arr_MonitorSchemes is re-keyed: the old id is gone and the flow scheme is stored
                // under its own id, which the selected tab takes over too.
                Assert.False(frm.arr_MonitorSchemes.Contains(oldId));
                Assert.Same(scheme, frm.arr_MonitorSchemes[scheme.ID]);
                var tab = Ui.Find<MainTabs>(frm, "obj_MainTabs").GetSelectedTab();
                Assert.Equal("Order Handling", tab.Name);
                Assert.Equal(scheme.ID, tab.ID);

                // Nothing more can be dropped on an event flow.
                Ui.Drop(space, ProjectRule(frm, "R-SHIP"));
                // The rule count stays at 4, so the R-SHIP drop was ignored.
                Assert.Equal(4, scheme.GetRules().Count);
                frm.Dispose();
            });
        }

        [Fact]
        public void DroppedEvent_AddsAllItsRulesJoinedUnderOneEvent()
        {
            Ui.Run(() =>
            {
                var frm = Ui.NewMainForm();
                var space = NewScheme(frm, "Orders");
                // GetRulesOfEvent gives the rules whose event is EB-ORDER, and dropping them adds
                // them together.
                Ui.Drop(space, frm.GetRulesOfEvent("EB-ORDER"));
                var rules = space.obj_CurrentScheme.GetRules().Values.Cast<DORMENEXRule>().ToList();
                Assert.Equal(new[] { "R-CONFIRM", "R-CREDIT" }, rules.Select(r => r.ID).OrderBy(i => i));
                // Both rules refer to the same bundle object rather than to a copy each.
                Assert.Same(rules[0].GetEvent(), rules[1].GetEvent());
                Assert.Equal("EB-ORDER", rules[0].GetEvent().ID);
                frm.Dispose();
            });
        }

        /// <summary>R-CONFIRM on the left, R-SHIP on the right, both laid out at known places.</summary>
        static DrawingSpace TwoRules(MainForm frm, out DORMENEXRule confirm, out DORMENEXRule ship)
        {
            var space = NewScheme(frm, "Canvas");
            Ui.Drop(space, ProjectRule(frm, "R-CONFIRM"));
            Ui.Drop(space, ProjectRule(frm, "R-SHIP"));
            confirm = (DORMENEXRule)space.obj_CurrentScheme.GetRules()["R-CONFIRM"];
            ship = (DORMENEXRule)space.obj_CurrentScheme.GetRules()["R-SHIP"];
            // The two rectangles, 0 to 300 and 400 to 700 across, do not overlap, so every bundle
            // gets a distinct known position for the drags below to aim at.
            confirm.InitializePositions(new System.Drawing.Rectangle(0, 0, 300, 200));
            ship.InitializePositions(new System.Drawing.Rectangle(400, 0, 300, 200));
            return space;
        }

        /// <summary>Drags the bundle onto the target with the mouse, as a user builds a step.</summary>
        static void DragOnto(DrawingSpace space, DORMENEXBundle bundle, DORMENEXBundle target)
        {
            // The handlers run in the order a real drag produces: hover, press, move with the left
            // button held, and release over the target, each at the bundle's X and 8 below its Y.
            Ui.Mouse(space, "pnl_Main_MouseMove", MouseButtons.None, bundle.X, bundle.Y + 8);
            Ui.Mouse(space, "pnl_Main_MouseDown", MouseButtons.Left, bundle.X, bundle.Y + 8);
            Ui.Mouse(space, "pnl_Main_MouseMove", MouseButtons.Left, target.X, target.Y + 8);
            Ui.Mouse(space, "pnl_Main_MouseUp", MouseButtons.Left, target.X, target.Y + 8);
        }

        [Fact]
        public void BundleDroppedOnAnother_BuildsAStep_ThatSplitsAndTakesANewSubflow()
        {
            Ui.Run(() =>
            {
                var frm = Ui.NewMainForm();
                var space = TwoRules(frm, out var confirm, out var ship);
                var mail = confirm.GetActions().Values.Cast<DORMENEXBundle>().Single(b => b.ID == "AB-MAIL");
                var payment = ship.GetEvent();

                // A loose reference action dropped on a loose action of another name builds nothing.
                var audit = confirm.GetActions().Values.Cast<DORMENEXBundle>().Single(b => b.ID == "AB-AUDIT");
                // R-SHIP's AB-MAIL reference dragged onto AB-AUDIT joins two actions with
                // different ids, so no step is made and AB-AUDIT stays unlinked.
                DragOnto(space, (DORMENEXBundle)ship.GetReferenceObjects()["AB-MAIL"], audit);
                Assert.Empty(space.obj_CurrentScheme.GetSteps());
                Assert.Null(audit.GetStep());

                // An action dropped onto the event of another rule builds a step that links the
                // two bundles.
                DragOnto(space, mail, payment);
                var step = space.obj_CurrentScheme.GetSteps().Values.Cast<DORMENEXRule>().Single();
                Assert.Equal("Step", step.Type);
                Assert.Equal(new[] { mail }, step.GetStepActions().Cast<DORMENEXBundle>());
                Assert.Equal(new[] { payment }, step.GetStepEvents().Cast<DORMENEXBundle>());
                Assert.Same(step, mail.GetStep());
                // The event is moved to sit 40 units below the step's top.
                Assert.Equal(step.Y + 40, payment.Y);

                // Assign to New Subflow: the name comes from the input box, the new scheme opens.
                space.obj_SelectedObject = step;
                // The subflow command works on the selected object; the callback types the name
                // into the input box and presses OK, and leaves any other dialog alone.
                var said = Ui.Dialogs(() => Ui.Call(space, "btn_CreateSubflow_Click", null, EventArgs.Empty), f =>
                {
                    if (!(f is InputBox)) return;
                    Ui.Find<TextBox>(f, "tbx_Input").Text = "Payment Subflow";
                    Ui.Click(f, "btn_OK");
                });
                Assert.Equal(new[] { "InputBox" }, said);
                // The new scheme is registered under the id stored on the step, and its drawing
                // space becomes current.
                var sub = (DORMENEXMonitorScheme)frm.arr_MonitorSchemes[step.SubflowID];
                Assert.Equal("Payment Subflow", sub.Name);
                Assert.Same(sub, frm.GetCurrentDrawingSpace().obj_CurrentScheme);

                // Split Step gives the bundles back.
                space.obj_SelectedObject = step;
                // Deleting a selected step splits it: the step is removed and both bundles lose
                // their link to it.
                space.DeleteSelectedRule();
                Assert.Empty(space.obj_CurrentScheme.GetSteps());
                Assert.Null(mail.GetStep());
                Assert.Null(payment.GetStep());
                frm.Dispose();
            });
        }

        [Fact]
        public void ZoomAndSnapshot_ChangeTheViewAndWriteAJpeg()
        {
            Ui.Run(() =>
            {
                var frm = Ui.NewMainForm();
                var space = TwoRules(frm, out _, out _);
                // The drawing space sits directly inside an EventFlowWindow, which owns the zoom
                // and snapshot commands.
                var window = (EventFlowWindow)space.Parent;
                var scheme = space.obj_CurrentScheme;
                window.ZoomIn();
                Assert.True(scheme.Scale > 1);
                window.ResetZoom();
                // ResetZoom between the zooms makes each check start from scale 1.
                window.ZoomOut();
                Assert.True(scheme.Scale < 1);
                window.ResetZoom();
                Assert.Equal(1, scheme.Scale);
                Assert.Equal(0, scheme.PanX);

                // At scale 2 and pan -100 the view starts at world X 100; with Pan on, a left drag
                // of 100 pixels on the empty canvas pans by 50.
                scheme.Scale = 2;
                scheme.PanX = -100;
                var canvas = Ui.Field<Control>(space, "pnl_Main");
                // Painting computes rect_CurrentViewBounds, so the canvas is refreshed and the
                // messages drained before the field is read.
                canvas.Refresh();
                Application.DoEvents();
                // Screen X is (world X + PanX) * Scale, so screen 0 maps to world 0 / 2 - (-100) =
                // 100.
                Assert.Equal(100, Ui.Field<RectangleF>(space, "rect_CurrentViewBounds").X);
                space.bln_Pan = true;
                // Y 1000 lies well below both rules, laid out between 0 and 200, so the press
                // lands on empty canvas.
                Ui.Mouse(space, "pnl_Main_MouseMove", MouseButtons.None, 5, 1000);
                Ui.Mouse(space, "pnl_Main_MouseDown", MouseButtons.Left, 5, 1000);
                Ui.Mouse(space, "pnl_Main_MouseMove", MouseButtons.Left, 105, 1000);
                // A 100-pixel drag at scale 2 moves the pan by 100 / 2 = 50, taking it from -100
                // to -50.
                Assert.Equal(-50, scheme.PanX);
                space.bln_Pan = false;
                window.ResetZoom();

                string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".jpg");
                // GetCurrentFlowImage renders the scheme and SaveSnapshot writes it to the file;
                // 0xFF 0xD8 is the JPEG start-of-image marker.
                window.SaveSnapshot(space.GetCurrentFlowImage(), file);
                byte[] bytes = File.ReadAllBytes(file);
                Assert.Equal(new byte[] { 0xFF, 0xD8 }, bytes.Take(2));
                File.Delete(file);
                frm.Dispose();
            });
        }

        [Fact]
        public void ZoomAll_ShowsAllTheSchemeDrawsInsideTheCanvas()
        {
            Ui.Run(() =>
            {
                var frm = Ui.NewMainForm();
                var space = NewScheme(frm, "Empty");
                Ui.Drop(space, frm.obj_Project.arr_EventFlows["P-ORDER"]);
                ((EventFlowWindow)space.Parent).ZoomAll();

                var scheme = space.obj_CurrentScheme;
                // The canvas a user sees ends where the scroll bars begin.
                var canvas = new Size(Ui.Field<Control>(space, "pnl_ScrollV").Left, Ui.Field<Control>(space, "pnl_ScrollH").Top);
                // A 1x1 bitmap provides a Graphics to measure with, and the bounds of what
                // PaintDrawingSpace returns give the drawn extent in world units.
                var gfx = Graphics.FromImage(new Bitmap(1, 1));
                var drawn = scheme.PaintDrawingSpace(gfx, false, "", new RectangleF(), false).GetBounds(gfx);
                // Maps the drawn world rectangle to the screen with (world + pan) * scale, the
                // transform the zoom test checks, and then requires it to fit the visible canvas.
                var onScreen = RectangleF.FromLTRB((float)((drawn.Left + scheme.PanX) * scheme.Scale), (float)((drawn.Top + scheme.PanY) * scheme.Scale),
                    (float)((drawn.Right + scheme.PanX) * scheme.Scale), (float)((drawn.Bottom + scheme.PanY) * scheme.Scale));
                Assert.True(new RectangleF(0, 0, canvas.Width, canvas.Height).Contains(onScreen), onScreen + " in " + canvas);
                frm.Dispose();
            });
        }

        [Fact]
        public void SaveAndOpen_BringBackSchemesPositionsStepsAndSubflows()
        {
            Ui.Run(() =>
            {
                string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".xml");
                var frm = Ui.NewMainForm();
                var space = TwoRules(frm, out var confirm, out var ship);
                var mail = confirm.GetActions().Values.Cast<DORMENEXBundle>().Single(b => b.ID == "AB-MAIL");
                // Builds a step from Confirm Order's AB-MAIL and Ship Paid Order's event, as the
                // step test does.
                DragOnto(space, mail, ship.GetEvent());
                var step = space.obj_CurrentScheme.GetSteps().Values.Cast<DORMENEXRule>().Single();
                string subId = frm.AddTab("Sub", false);
                // The step is linked by hand to the new tab's scheme id, so the save must preserve
                // that link.
                step.SubflowID = subId;
                // Hiding R-SHIP's only action checks that bundle visibility is saved as well.
                ship.GetActions().Values.Cast<DORMENEXBundle>().Single().Visible = false;
                string schemeId = space.obj_CurrentScheme.ID;
                // Saving clears the unsaved mark from the title and puts the file first in the
                // recent-files list.
                frm.SaveMonitorFile(file);
                Assert.DoesNotContain("*", frm.Text);
                Assert.Equal(file, FileSystem.arr_MRU[0]);
                frm.Dispose();

                // A second form opened without an import proves that everything checked below
                // comes from the saved file.
                var again = Ui.NewMainForm(false);
                again.OpenMonitorFile(file);
                Assert.Equal(4, again.obj_Project.arr_Rules.Count);
                var scheme = (DORMENEXMonitorScheme)again.arr_MonitorSchemes[schemeId];
                Assert.True(again.arr_MonitorSchemes.Contains(subId));
                var ship2 = (DORMENEXRule)scheme.GetRules()["R-SHIP"];
                // The positions of the rule and its event must come back exactly as
                // InitializePositions laid them out.
                Assert.Equal(new[] { ship.X, ship.Y, ship.GetEvent().X, ship.GetEvent().Y }, new[] { ship2.X, ship2.Y, ship2.GetEvent().X, ship2.GetEvent().Y });
                Assert.False(ship2.GetActions().Values.Cast<DORMENEXBundle>().Single().Visible);
                var step2 = (DORMENEXRule)scheme.GetSteps()[step.ID];
                Assert.Equal(subId, step2.SubflowID);
                Assert.Equal("AB-MAIL", step2.GetStepActions().Cast<DORMENEXBundle>().Single().ID);
                // The step's event is the very object that R-SHIP uses as its event in the
                // reopened scheme, not a separate copy.
                Assert.Same(ship2.GetEvent(), step2.GetStepEvents().Cast<DORMENEXBundle>().Single());
                Assert.Equal(file, FileSystem.arr_MRU[0]);
                // The recent-files list is also written to mru.txt in the program's startup
                // folder.
                Assert.Contains(file, File.ReadAllText(Path.Combine(Application.StartupPath, "mru.txt")));
                again.Dispose();
                File.Delete(file);
            });
        }

        [Fact]
        public void OpenFile_RefusesAFileThatIsNotAMonitorFile_AndKeepsWhatIsOpen()
        {
            Ui.Run(() =>
            {
                var frm = Ui.NewMainForm();
                var space = NewScheme(frm, "Kept");
                var recent = FileSystem.arr_MRU.Cast<string>().ToList();
                // Opening first asks whether to save; the callback clicks the button whose text,
                // with the & mnemonic removed, is No, and does nothing on dialogs that have no
                // such button.
                var said = Ui.Dialogs(() => Ui.Call(frm, "OpenFile", Ui.Sample),
                    f => f.Controls.OfType<Button>().FirstOrDefault(b => b.Text.Replace("&", "") == "No")?.PerformClick());
                Assert.Equal("Save changes to the current monitor file?", said[0]);
                // The sample is a project file rather than a monitor file, so after the refusal
                // the open schemes, the current space and the recent-files list are all unchanged.
                Assert.Contains("is not a monitor file", said[1]);
                Assert.Same(space.obj_CurrentScheme, frm.arr_MonitorSchemes[space.obj_CurrentScheme.ID]);
                Assert.Same(space, frm.GetCurrentDrawingSpace());
                Assert.Equal(recent, FileSystem.arr_MRU.Cast<string>());
                frm.Dispose();
            });
        }

        [Fact]
        public void Closing_WithUnsavedChanges_AsksWhetherToSave()
        {
            Ui.Run(() =>
            {
                var frm = Ui.NewMainForm();
                // Close raises the save prompt, and the callback clicks the named answer; Single
                // requires exactly one matching button.
                Action<string> closeAnswering = answer => Ui.Dialogs(() => frm.Close(),
                    f => f.Controls.OfType<Button>().Single(b => b.Text.Replace("&", "") == answer).PerformClick());
                // Cancel keeps the window open, while No closes it without saving.
                closeAnswering("Cancel");
                Assert.True(frm.Visible);
                closeAnswering("No");
                Assert.False(frm.Visible);
                frm.Dispose();
            });
        }

        /// <summary>The send form of Payment Received, shown.</summary>
        static SendEventForm PaymentEventForm(MainForm frm)
        {
            var form = new SendEventForm();
            form.obj_CurrentBundle = (DORMENEXBundle)frm.obj_Project.arr_Events["EB-PAYMENT"];
            // The form is shown and its messages drained, so its field controls exist before the
            // tests look them up.
            form.Show();
            Application.DoEvents();
            return form;
        }

        [Fact]
        public void SendEventForm_SendsThePacketWithTheTypedFields()
        {
            Ui.Run(() =>
            {
                var frm = Ui.NewMainForm();
                var form = PaymentEventForm(frm);
                var boxes = Ui.Find<Control>(form, "pnl_Event").Controls.Cast<CustomGroupBox>().ToList();
                Assert.Equal("PaymentDetails", boxes.Single().Text);
                var texts = boxes[0].Controls.OfType<TextBox>().ToList();
                Assert.Equal(2, texts.Count);                  // OrderId (Integer) and Method (String)
                texts[1].Text = "Card";                         // OrderId stays empty

                // The send runs inside Ui.Dialogs so that the success message is captured instead
                // of blocking.
                var said = Ui.Dialogs(() => Ui.Call(form, "btn_Send_Click", null, EventArgs.Empty));
                Assert.Equal(new[] { "Event sent successfully." }, said);

                // The sent packet is read back from the queue named Payment Gateway, where the
                // SOAP service queued it.
                string packet = new IxleVan.SOAP.SOAPInterface(SoapTests.SoapUrl).queryActionEvent("Payment Gateway");
                var parsed = new IxleVan.WelroLiaPacket.Packet();
                // The packet is parsed back, and only its first event and that event's first
                // object are examined.
                parsed.fromstring(packet);
                var events = parsed.getMessagePacketIterator();
                Assert.True(events.MoveNext());
                var ev = (IxleVan.WelroLiaPacket.EventPacket)events.Current;
                Assert.Equal("Payment Received", ev.getName());
                var objects = ev.getEventObjectList();
                Assert.True(objects.MoveNext());
                var fields = ((IxleVan.WelroLiaPacket.EventPacketObject)objects.Current).getFieldIterator();
                var names = new ArrayList();
                while (fields.MoveNext())
                    names.Add(((IxleVan.WelroLiaPacket.PacketField)fields.Current).getName() + "=" + ((IxleVan.WelroLiaPacket.PacketField)fields.Current).getValue());
                Assert.Contains("Method=Card", names.Cast<string>());
                // The empty integer field is left out of the packet, while Captured, which has no
                // text box, is sent as False.
                Assert.DoesNotContain(names.Cast<string>(), n => n.StartsWith("OrderId"));
                Assert.Contains(names.Cast<string>(), n => n.StartsWith("Captured=False"));
                frm.Dispose();
            });
        }

        [Fact]
        public void SendEventForm_WhenOnlyTheSecondTryGoesThrough_SaysSent()
        {
            // A relay in front of the SOAP stand-in that fails the first call and passes the next.
            string standIn = (string)QuaroRix.Properties.Settings.Default.Properties["ServerURL"].DefaultValue;
            // Binding to port 0 lets the system pick a free port, which is released at once so
            // that HttpListener can claim it for the relay.
            var free = new System.Net.Sockets.TcpListener(IPAddress.Loopback, 0);
            free.Start();
            string url = "http://127.0.0.1:" + ((IPEndPoint)free.LocalEndpoint).Port + "/";
            free.Stop();
            var relay = new HttpListener();
            relay.Prefixes.Add(url);
            relay.Start();
            int calls = 0;
            Task.Run(() =>
            {
                // The first request gets status 503 and no body, so the client sees the call fail.
                var first = relay.GetContext();
                calls++;
                first.Response.StatusCode = 503;
                first.Response.Close();
                // The second request's body is forwarded unchanged to the service with SOAP
                // headers, and the reply is copied back as the relay's response.
                var second = relay.GetContext();
                calls++;
                string body = new StreamReader(second.Request.InputStream).ReadToEnd();
                using (var client = new WebClient())
                {
                    client.Headers["Content-Type"] = "text/xml; charset=utf-8";
                    client.Headers["SOAPAction"] = "\"\"";
                    byte[] reply = client.UploadData(standIn, Encoding.UTF8.GetBytes(body));
                    second.Response.ContentType = "text/xml; charset=utf-8";
                    second.Response.OutputStream.Write(reply, 0, reply.Length);
                }
                second.Response.Close();
            });
            Ui.Run(() =>
            {
                var frm = Ui.NewMainForm();
                var form = PaymentEventForm(frm);
                // The setting changes after the form exists, so the send picks up ServerURL when
                // it runs.
                QuaroRix.Properties.Settings.Default.ServerURL = url;
                var said = Ui.Dialogs(() => Ui.Call(form, "btn_Send_Click", null, EventArgs.Empty));
                // The URL is restored at once so that the remaining calls and tests reach the
                // service directly.
                QuaroRix.Properties.Settings.Default.ServerURL = standIn;
                relay.Stop();
                // Two requests at the relay show that the form retried after the failed first
                // call.
                Assert.Equal(2, calls);
                Assert.Equal(new[] { "Event sent successfully." }, said);
                Assert.Contains("Payment Received", new IxleVan.SOAP.SOAPInterface(standIn).queryActionEvent("Payment Gateway"));
                frm.Dispose();
            });
        }

        [Fact]
        public void SendSimulatedEvent_WithNoProject_SaysSo()
        {
            Ui.Run(() =>
            {
                var frm = Ui.NewMainForm(false);
                // Built without an import, the form has no project, so the only result is one
                // message saying so.
                var said = Ui.Dialogs(() => frm.SendSimulatedEvent());
                Assert.Single(said);
                Assert.StartsWith("No project is loaded", said[0]);
                frm.Dispose();
            });
        }
    }
}
