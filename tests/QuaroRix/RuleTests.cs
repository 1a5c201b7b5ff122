/*
 * Tests DORMENEXRule on the shared UI thread through Ui.Run, using rules cloned from the sample
 * project or steps built in place. They check that saved XML reloads to the same XML and
 * positions, that layout puts the event above and actions below, that moving carries bundles along
 * except one held by a step, that the drawn region covers every part, and that a step places its
 * bundles and clones without them.
 */
using System.Collections;
using System.Drawing;
using System.Linq;
using System.Xml;
using QuaroRix.DORMENEXObjects;
using Xunit;

namespace QuaroRix.Tests
{
    /// <summary>DORMENEXRule: layout, moving, steps, cloning, saving and drawing.</summary>
    public class RuleTests
    {
        /// <summary>
        /// Loads a new project from the sample file on each call, so no test sees another's
        /// changes.
        /// </summary>
        static DORMENEXProject Sample()
        {
            var project = new DORMENEXProject();
            project.LoadFromFile(Ui.Sample);
            return project;
        }

        /// <summary>
        /// Takes the first bundle in the rule's action values, so a rule and its reload are
        /// compared through the same lookup.
        /// </summary>
        static DORMENEXBundle Action(DORMENEXRule rule) => rule.GetActions().Values.Cast<DORMENEXBundle>().First();

        [Fact]
        public void SavedAndLoadedRule_KeepsItsPartsAndPositions()
        {
            Ui.Run(() =>
            {
                var project = Sample();
                foreach (string id in new[] { "R-SHIP", "R-CREDIT" })
                {
                    var rule = ((DORMENEXRule)project.arr_Rules[id]).Clone();
                    rule.InitializePositions(new Rectangle(100, 50, 300, 200));
                    rule.Expanded = false;
                    var doc = new XmlDocument();
                    var saved = rule.GetSaveXML(doc);
                    // R-SHIP's saved XML must name FL-CONFIRMED, and R-CREDIT's must hold a timed
                    // reference to AB-CREDIT.
                    Assert.Contains(id == "R-SHIP" ? "FL-CONFIRMED" : "timed-reference id=\"AB-CREDIT\"", saved.OuterXml);

                    // Loads from a deep copy, so emptying the reference-bundle parents below
                    // leaves the loaded rule untouched.
                    var loaded = new DORMENEXRule(saved.CloneNode(true), new Hashtable());
                    // A filter drops reference bundles placed at 0, 0 when it loads.
                    foreach (XmlElement bundles in saved.SelectNodes(".//reference-bundles"))
                    {
                        ((XmlElement)bundles.ParentNode).IsEmpty = true;
                    }
                    Assert.Equal(saved.OuterXml, loaded.GetSaveXML(doc).OuterXml);
                    // The rule's point and its first action's point must survive the round trip.
                    Assert.Equal(new[] { rule.X, rule.Y, Action(rule).X, Action(rule).Y }, new[] { loaded.X, loaded.Y, Action(loaded).X, Action(loaded).Y });
                }
            });
        }

        [Fact]
        public void Layout_PutsTheEventAboveAndTheActionsBelowAndMovesThemTogether()
        {
            Ui.Run(() =>
            {
                var rule = ((DORMENEXRule)Sample().arr_Rules["R-CONFIRM"]).Clone();
                rule.InitializePositions(new Rectangle(0, 0, 300, 200));
                var actions = rule.GetActions().Values.Cast<DORMENEXBundle>().OrderBy(b => b.X).ToList();
                // In a 300 by 200 box at the origin, the event sits at the middle of the top edge,
                // x 150 and y 0.
                Assert.Equal(new[] { 150, 0 }, new[] { rule.GetEvent().X, rule.GetEvent().Y });
                Assert.Equal(new[] { 150, 50 }, new[] { rule.X, rule.Y });
                // Actions sit at a quarter and three quarters of the width: 300 / 4 = 75 and 3 ×
                // 300 / 4 = 225.
                Assert.Equal(new[] { 75, 225 }, actions.Select(a => a.X));
                Assert.All(actions, a => Assert.True(a.Y > rule.Y + rule.Height));
                // The border starts at 150 − 200 / 2 = 50, so the rule's X is the centre of a box
                // 200 wide.
                Assert.Equal(new Rectangle(50, 50, 200, rule.Height), rule.GetBorder());

                // A rule moves with its bundles, except one held by a step.
                var step = new DORMENEXRule("S", "Step") { Type = "Step" };
                actions[1].SetStep(step);
                rule.SetPosition(160, 70);
                // The move is +10, +20: the event goes from (150, 0) to (160, 20) and actions[0]
                // from 75 to 85, while actions[1] stays at 225.
                Assert.Equal(new[] { 160, 20, 85, 225 }, new[] { rule.GetEvent().X, rule.GetEvent().Y, actions[0].X, actions[1].X });

                // What is drawn covers the rule, its event and its actions.
                var region = rule.DrawRule(Graphics.FromImage(new Bitmap(400, 300)), false, "", new Hashtable(), false);
                foreach (var bundle in actions.Concat(new[] { rule.GetEvent() }))
                    Assert.True(region.IsVisible(bundle.X, bundle.Y + 8));
                Assert.True(region.IsVisible(rule.X, rule.Y + 5));
            });
        }

        [Fact]
        public void Step_LaysOutItsActionsOnTopAndEventsBelow_AndClonesWithoutChildren()
        {
            Ui.Run(() =>
            {
                var step = new DORMENEXRule("S-1", "Step") { Type = "Step", Width = 300, SubflowID = "SUB" };
                var bundles = Enumerable.Range(0, 3).Select(i => new DORMENEXBundle("B" + i, "B" + i)).ToList();
                step.AddStepAction(bundles[0]);
                step.AddStepAction(bundles[1]);
                step.AddStepEvent(bundles[2]);
                step.SetPosition(200, 100);
                // At (200, 100) with width 300, the actions fall at 200 ± 75 on the step's own
                // row, and the event falls 40 below the centre.
                Assert.Equal(new[] { 125, 100, 275, 100, 200, 140 }, bundles.SelectMany(b => new[] { b.X, b.Y }));

                var clone = step.Clone();
                Assert.Equal(new[] { "S-1", "Step", "SUB" }, new[] { clone.ID, clone.Type, clone.SubflowID });
                Assert.Empty(clone.GetStepActions());
                Assert.Empty(clone.GetStepEvents());
            });
        }
    }
}
