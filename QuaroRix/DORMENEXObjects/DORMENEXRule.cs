using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Globalization;
using System.Xml;
using QuaroRix.Utilities;
using QuaroRix.Properties;

namespace QuaroRix.DORMENEXObjects
{
    /// <summary>
    /// A rule (an event, its filters and its actions) or, with Type "Step", a step that joins the
    /// events and actions of several rules. X is the horizontal centre and Y the top of the rule.
    /// </summary>
    public class DORMENEXRule
    {
        /// <summary>
        /// A delay on a referenced bundle, in seconds.
        /// </summary>
        public struct DORMENEXTimedReference
        {
            public string ID;
            public string Type;
            public double Value;
        }

        #region Private Variables

        private string str_ID = "";
        private string str_Name = "";
        private string str_Type = "Rule";
        private string str_Folder = "";
        private string str_SubflowID = "";
        private int int_X = 0;
        private int int_Y = 0;
        private int int_Width = 200;
        private bool bln_Else = false;
        private bool bln_Expanded = true;

        private DORMENEXBundle obj_Event = null;
        private Hashtable arr_Actions = new Hashtable();
        private ArrayList arr_Filters = new ArrayList();
        private Hashtable arr_ReferenceObjects = new Hashtable();
        private Hashtable arr_TimedReferences = new Hashtable();
        private Hashtable arr_LastEvaluations = new Hashtable();
        private ArrayList arr_StepEvents = new ArrayList();
        private ArrayList arr_StepActions = new ArrayList();

        #endregion

        #region Properties

        public string ID
        {
            get { return str_ID; }
            set { str_ID = value; }
        }

        public string Name
        {
            get { return str_Name; }
            set { str_Name = value; }
        }

        public string Type
        {
            get { return str_Type; }
            set { str_Type = value; }
        }

        public string Folder
        {
            get { return str_Folder; }
            set { str_Folder = value; }
        }

        public bool Else
        {
            get { return bln_Else; }
            set { bln_Else = value; }
        }

        public int X
        {
            get { return int_X; }
            set { int_X = value; }
        }

        public int Y
        {
            get { return int_Y; }
            set { int_Y = value; }
        }

        public int Width
        {
            get { return int_Width; }
            set { int_Width = value; }
        }

        /// <summary>
        /// A rule's frame holds its name and one line per filter; a step's frame holds its actions
        /// on top, its events 40 below them and its name under those.
        /// </summary>
        public int Height
        {
            get
            {
                if (str_Type == "Step")
                    return 84;
                return 22 + 14 * arr_Filters.Count;
            }
        }

        public bool Expanded
        {
            get { return bln_Expanded; }
            set { bln_Expanded = value; }
        }

        /// <summary>
        /// The ID of the monitor scheme this step is assigned to, or "" when none.
        /// </summary>
        public string SubflowID
        {
            get { return str_SubflowID; }
            set { str_SubflowID = value; }
        }

        #endregion

        #region Public Functions

        public DORMENEXRule(string ID, string Name)
        {
            str_ID = ID;
            str_Name = Name;
        }

        public void SetEvent(DORMENEXBundle NewEvent)
        {
            obj_Event = NewEvent;
        }

        public DORMENEXBundle GetEvent()
        {
            return obj_Event;
        }

        /// <summary>
        /// Actions are keyed by a new GUID, because a rule may hold two bundles with one ID.
        /// </summary>
        public void AddAction(DORMENEXBundle NewAction)
        {
            arr_Actions.Add(Globals.GetNewGUID(), NewAction);
        }

        public Hashtable GetActions()
        {
            return arr_Actions;
        }

        public void AddFilter(DORMENEXFilter NewFilter)
        {
            arr_Filters.Add(NewFilter);
        }

        public void AddReferenceObject(DORMENEXBundle NewObject)
        {
            arr_ReferenceObjects[NewObject.ID] = NewObject;
        }

        public Hashtable GetReferenceObjects()
        {
            return arr_ReferenceObjects;
        }

        public void AddTimedReference(string ID, string Type, double Value)
        {
            DORMENEXTimedReference obj_Timed;
            obj_Timed.ID = ID;
            obj_Timed.Type = Type;
            obj_Timed.Value = Value;
            arr_TimedReferences[ID] = obj_Timed;
        }

        public void AddStepEvent(DORMENEXBundle NewEvent)
        {
            arr_StepEvents.Add(NewEvent);
        }

        public void AddStepAction(DORMENEXBundle NewAction)
        {
            arr_StepActions.Add(NewAction);
        }

        public ArrayList GetStepEvents()
        {
            return arr_StepEvents;
        }

        public ArrayList GetStepActions()
        {
            return arr_StepActions;
        }

        /// <summary>
        /// Lays the rule out inside the box: its event at the top centre, the rule 50 below it and
        /// its actions and reference objects spread across the box 40 below the rule's frame, every
        /// other one a row (30) lower, so that labels of neighbours do not overlap.
        /// </summary>
        public void InitializePositions(Rectangle rect_Box)
        {
            try
            {
                int_X = rect_Box.X + rect_Box.Width / 2;
                int_Y = rect_Box.Y + 50;
                if (obj_Event != null)
                    obj_Event.SetPosition(int_X, rect_Box.Y);

                ArrayList arr_Children = new ArrayList(arr_Actions.Values);
                arr_Children.AddRange(arr_ReferenceObjects.Values);
                for (int i = 0; i < arr_Children.Count; i++)
                {
                    DORMENEXBundle obj_Bundle = (DORMENEXBundle)arr_Children[i];
                    obj_Bundle.SetPosition(rect_Box.X + rect_Box.Width * (2 * i + 1) / (2 * arr_Children.Count), int_Y + Height + 40 + 30 * (i % 2));
                }
            }
            catch (Exception ex) { Globals.ThrowError(ex, System.Reflection.MethodBase.GetCurrentMethod().Name); }
        }

        /// <summary>
        /// A rule moves with its event, actions and reference objects, except those held by a
        /// step. A step moves and lays its children out again.
        /// </summary>
        public void SetPosition(int X, int Y)
        {
            if (str_Type == "Step")
            {
                int_X = X;
                int_Y = Y;
                RepositionStepChildren();
                return;
            }

            int int_DX = X - int_X;
            int int_DY = Y - int_Y;
            int_X = X;
            int_Y = Y;

            ArrayList arr_Children = new ArrayList(arr_Actions.Values);
            arr_Children.AddRange(arr_ReferenceObjects.Values);
            if (obj_Event != null)
                arr_Children.Add(obj_Event);
            foreach (DORMENEXBundle obj_Bundle in arr_Children)
            {
                if (obj_Bundle.GetStep() == null)
                    obj_Bundle.SetPosition(obj_Bundle.X + int_DX, obj_Bundle.Y + int_DY);
            }
        }

        /// <summary>
        /// Puts the step's actions on the step's position and its events 40 below, each row spread
        /// evenly across the step's width.
        /// </summary>
        public void RepositionStepChildren()
        {
            SpreadBundles(arr_StepActions, int_Y);
            SpreadBundles(arr_StepEvents, int_Y + 40);
        }

        private void SpreadBundles(ArrayList arr_Bundles, int int_RowY)
        {
            int int_Left = int_X - int_Width / 2;
            for (int i = 0; i < arr_Bundles.Count; i++)
            {
                DORMENEXBundle obj_Bundle = (DORMENEXBundle)arr_Bundles[i];
                obj_Bundle.SetPosition(int_Left + int_Width * (2 * i + 1) / (2 * arr_Bundles.Count), int_RowY);
            }
        }

        /// <summary>
        /// The frame used for hit tests and resizing: X - Width/2 to X + Width/2 when expanded (a
        /// step's frame starts 5 above its actions), the 16x16 icon at X, Y when collapsed.
        /// </summary>
        public Rectangle GetBorder()
        {
            if (!bln_Expanded)
                return new Rectangle(int_X - 8, int_Y, 16, 16);
            if (str_Type == "Step")
                return new Rectangle(int_X - int_Width / 2, int_Y - 5, int_Width, Height + 5);
            return new Rectangle(int_X - int_Width / 2, int_Y, int_Width, Height);
        }

        public Region GetRegion()
        {
            return new Region(GetBorder());
        }

        /// <summary>
        /// A rule copies itself with clones of its parts. A step copies itself alone: the scheme's
        /// clone attaches the bundles again, and a bundle's clone clones its step.
        /// </summary>
        public DORMENEXRule Clone()
        {
            DORMENEXRule NewRule = new DORMENEXRule(str_ID, str_Name);
            try
            {
                NewRule.Type = str_Type;
                NewRule.Folder = str_Folder;
                NewRule.Else = bln_Else;
                NewRule.X = int_X;
                NewRule.Y = int_Y;
                NewRule.Width = int_Width;
                NewRule.Expanded = bln_Expanded;
                NewRule.SubflowID = str_SubflowID;

                if (str_Type == "Step")
                    return NewRule;

                if (obj_Event != null)
                    NewRule.SetEvent(obj_Event.Clone());
                foreach (DORMENEXBundle obj_Action in arr_Actions.Values)
                    NewRule.AddAction(obj_Action.Clone());
                foreach (DORMENEXFilter obj_Filter in arr_Filters)
                    NewRule.AddFilter(obj_Filter.Clone());
                foreach (DORMENEXBundle obj_Reference in arr_ReferenceObjects.Values)
                    NewRule.AddReferenceObject(obj_Reference.Clone());
                foreach (DORMENEXTimedReference obj_Timed in arr_TimedReferences.Values)
                    NewRule.AddTimedReference(obj_Timed.ID, obj_Timed.Type, obj_Timed.Value);
            }
            catch (Exception ex) { Globals.ThrowError(ex, System.Reflection.MethodBase.GetCurrentMethod().Name); }
            return NewRule;
        }

        /// <summary>
        /// Reads from the history database the hits of the event, actions and reference objects
        /// and each filter's count and last evaluation. "All" counts every stream; for one stream
        /// the counts follow that stream's last event instance.
        /// </summary>
        public void RefreshStats(string str_StreamID)
        {
            try
            {
                if (str_Type == "Step" || obj_Event == null)
                    return;

                string str_EventInstance = "";
                if (str_StreamID != "All" && str_StreamID != "")
                    str_EventInstance = obj_Event.GetLastEventInstance(str_ID, str_StreamID);

                obj_Event.CalculateHits(str_StreamID, str_ID, str_EventInstance);
                foreach (DORMENEXBundle obj_Action in arr_Actions.Values)
                    obj_Action.CalculateHits(str_StreamID, str_ID, str_EventInstance);
                foreach (DORMENEXBundle obj_Reference in arr_ReferenceObjects.Values)
                    obj_Reference.CalculateHits(str_StreamID, str_ID, str_EventInstance);

                foreach (DORMENEXFilter obj_Filter in arr_Filters)
                {
                    obj_Filter.FilterCount = obj_Filter.GetTotalNumberOfHits(str_ID, str_EventInstance);
                    arr_LastEvaluations[obj_Filter.ID] = obj_Filter.GetLastEvaluation(str_ID, str_EventInstance);
                }
            }
            catch (Exception ex) { Globals.ThrowError(ex, System.Reflection.MethodBase.GetCurrentMethod().Name); }
        }

        /// <summary>
        /// Draws the rule or step and returns the region it covers. Hidden bundles are left out
        /// unless bln_ShowHidden is set.
        /// </summary>
        public Region DrawRule(Graphics gfx_Rule, bool bln_ShowStats, string str_StreamID, Hashtable arr_PendingBundles, bool bln_ShowHidden)
        {
            Region rgn_Rule = new Region(Rectangle.Empty);
            Font Font10 = new Font(Settings.Default.MainFont, 10, FontStyle.Regular, GraphicsUnit.Pixel);
            Font Bold10 = new Font(Settings.Default.MainFont, 10, FontStyle.Bold, GraphicsUnit.Pixel);
            Pen pen_Theme = new Pen(Globals.ThemeColor);

            try
            {
                Rectangle rect_Border = GetBorder();

                if (str_Type == "Step")
                {
                    // A one-sided step is drawn as its lone bundle, by the bundle's rule.
                    if (arr_StepEvents.Count == 0 || arr_StepActions.Count == 0)
                        return rgn_Rule;

                    if (bln_Expanded)
                    {
                        GraphicsPath gpth_Frame = Drawing.GetRoundedRectangle(rect_Border, 10);
                        gfx_Rule.FillPath(new SolidBrush(Color.FromArgb(60, Color.LightSteelBlue)), gpth_Frame);
                        gfx_Rule.DrawPath(pen_Theme, gpth_Frame);
                        gfx_Rule.DrawImage(Drawing.GetConnectorImage("", "Step", false), new Rectangle(rect_Border.X + 4, int_Y + 64, 16, 16));
                        gfx_Rule.DrawString(str_Name, Bold10, Brushes.Black, rect_Border.X + 22, int_Y + 66);
                        if (str_SubflowID != "")
                            gfx_Rule.DrawImage(Drawing.GetConnectorImage("", "Subflow", false), new Rectangle(rect_Border.Right - 20, int_Y + 64, 16, 16));
                    }
                    else
                    {
                        gfx_Rule.DrawImage(Drawing.GetConnectorImage("", "Step", false), rect_Border);
                        gfx_Rule.DrawString(str_Name, Bold10, Brushes.Black, int_X + 10, int_Y);
                    }
                    rgn_Rule.Union(rect_Border);
                    return rgn_Rule;
                }

                // The rule itself
                Point pt_RuleStart;
                if (bln_Expanded)
                {
                    GraphicsPath gpth_Frame = Drawing.GetRoundedRectangle(rect_Border, 10);
                    gfx_Rule.FillPath(Brushes.White, gpth_Frame);
                    gfx_Rule.DrawPath(pen_Theme, gpth_Frame);
                    gfx_Rule.DrawImage(Drawing.GetConnectorImage("", "Expanded Rule", false), new Rectangle(rect_Border.X + 4, int_Y + 3, 16, 16));
                    gfx_Rule.DrawString(str_Name, Bold10, Brushes.Black, rect_Border.X + 22, int_Y + 5);

                    for (int i = 0; i < arr_Filters.Count; i++)
                    {
                        DORMENEXFilter obj_Filter = (DORMENEXFilter)arr_Filters[i];
                        string str_Filter = obj_Filter.Name;
                        if (bln_ShowStats)
                        {
                            Drawing.DrawStats(gfx_Rule, rect_Border.X - 24, int_Y + 17 + 14 * i, obj_Filter.FilterCount.ToString());
                            if (arr_LastEvaluations.Contains(obj_Filter.ID) && (int)arr_LastEvaluations[obj_Filter.ID] >= 0)
                                str_Filter += " (last evaluation: " + arr_LastEvaluations[obj_Filter.ID] + ")";
                        }
                        gfx_Rule.DrawString(str_Filter, Font10, Brushes.DimGray, rect_Border.X + 22, int_Y + 20 + 14 * i);
                    }
                    pt_RuleStart = new Point(int_X, int_Y + Height + 2);
                }
                else
                {
                    gfx_Rule.DrawImage(Drawing.GetConnectorImage("", "Collapsed Rule", false), rect_Border);
                    gfx_Rule.DrawString(str_Name, Bold10, Brushes.Black, int_X + 10, int_Y);
                    pt_RuleStart = new Point(int_X, int_Y + 18);
                }
                rgn_Rule.Union(rect_Border);

                // The event, with a line to the rule
                if (obj_Event != null && (obj_Event.Visible || bln_ShowHidden))
                {
                    Drawing.DrawLine(gfx_Rule, obj_Event.GetStartPoint(), new Point(int_X, int_Y - 2), Color.Black, 2, false, false, obj_Event.SplitLine);
                    rgn_Rule.Union(obj_Event.DrawBundle(gfx_Rule, bln_ShowStats, str_ID));
                    DrawPending(gfx_Rule, obj_Event, arr_PendingBundles, Font10);
                }

                // The actions and reference objects, with lines from the rule
                int int_Color = 0;
                foreach (DORMENEXBundle obj_Action in arr_Actions.Values)
                {
                    if (obj_Action.Visible || bln_ShowHidden)
                    {
                        bool bln_Timed = arr_TimedReferences.Contains(obj_Action.ID);
                        Drawing.DrawLine(gfx_Rule, pt_RuleStart, obj_Action.GetEndPoint(bln_Timed), Drawing.GetColor(int_Color), 2, false, obj_Action.IsDefaultAction, obj_Action.SplitLine);
                        if (bln_Timed)
                        {
                            DORMENEXTimedReference obj_Timed = (DORMENEXTimedReference)arr_TimedReferences[obj_Action.ID];
                            gfx_Rule.DrawImage(Drawing.GetConnectorImage("", "Time Delay", false), new Rectangle(obj_Action.X - 8, obj_Action.Y - 17, 16, 16));
                            gfx_Rule.DrawString(Globals.GetTimeDelayString(obj_Timed.Value / 86400.0), Font10, Brushes.DarkRed, obj_Action.X + 10, obj_Action.Y - 15);
                        }
                        rgn_Rule.Union(obj_Action.DrawBundle(gfx_Rule, bln_ShowStats, str_ID));
                        DrawPending(gfx_Rule, obj_Action, arr_PendingBundles, Font10);
                    }
                    int_Color++;
                }
                foreach (DORMENEXBundle obj_Reference in arr_ReferenceObjects.Values)
                {
                    if (obj_Reference.Visible || bln_ShowHidden)
                    {
                        Drawing.DrawLine(gfx_Rule, pt_RuleStart, obj_Reference.GetEndPoint(false), Drawing.GetColor(int_Color), 1, true, false, obj_Reference.SplitLine);
                        rgn_Rule.Union(obj_Reference.DrawBundle(gfx_Rule, bln_ShowStats, str_ID));
                    }
                    int_Color++;
                }
            }
            catch (Exception ex) { Globals.ThrowError(ex, System.Reflection.MethodBase.GetCurrentMethod().Name); }
            return rgn_Rule;
        }

        /// <summary>
        /// Writes, under the bundle, the time left until each pending timed event or action of this
        /// rule and bundle fires.
        /// </summary>
        private void DrawPending(Graphics gfx_Rule, DORMENEXBundle obj_Bundle, Hashtable arr_PendingBundles, Font fnt_Text)
        {
            if (arr_PendingBundles == null)
                return;
            int int_Line = 0;
            foreach (DORMENEXPendingBundle obj_Pending in arr_PendingBundles.Values)
            {
                if (obj_Pending.RuleID == str_ID && obj_Pending.BundleID == obj_Bundle.ID)
                {
                    string str_Left = Globals.GetTimeDelayString((obj_Pending.FireTime - DateTime.Now).TotalDays);
                    gfx_Rule.DrawString("Fires in " + (str_Left == "" ? "0 Seconds" : str_Left), fnt_Text, Brushes.Red, obj_Bundle.X + 10, obj_Bundle.Y + 26 + 12 * int_Line);
                    int_Line++;
                }
            }
        }

        /// <summary>
        /// Reads what GetSaveXML writes. Bundles that belong to a step attach themselves to it
        /// through arr_Steps, so a scheme loads its steps before its rules.
        /// </summary>
        public DORMENEXRule(XmlNode xml_Rule, Hashtable arr_Steps)
        {
            try
            {
                str_ID = xml_Rule.Attributes["id"].Value;
                str_Name = xml_Rule.Attributes["name"].Value;
                str_Type = xml_Rule.Attributes["type"].Value;
                str_Folder = xml_Rule.Attributes["folder"].Value;
                bln_Else = Convert.ToBoolean(xml_Rule.Attributes["else"].Value);
                int_X = Convert.ToInt32(xml_Rule.Attributes["x"].Value);
                int_Y = Convert.ToInt32(xml_Rule.Attributes["y"].Value);
                int_Width = Convert.ToInt32(xml_Rule.Attributes["width"].Value);
                bln_Expanded = Convert.ToBoolean(xml_Rule.Attributes["expanded"].Value);
                str_SubflowID = xml_Rule.Attributes["subflow-id"].Value;

                XmlNode xml_Node = xml_Rule.SelectSingleNode("event/bundle");
                if (xml_Node != null)
                    obj_Event = new DORMENEXBundle(xml_Node, arr_Steps);
                foreach (XmlNode xml in xml_Rule.SelectNodes("actions/bundle"))
                    AddAction(new DORMENEXBundle(xml, arr_Steps));
                // A filter reads its parts with "//" paths, so it gets a detached copy of its node.
                foreach (XmlNode xml in xml_Rule.SelectNodes("filters/filter"))
                    AddFilter(new DORMENEXFilter(xml.CloneNode(true), arr_Steps));
                foreach (XmlNode xml in xml_Rule.SelectNodes("reference-objects/bundle"))
                    AddReferenceObject(new DORMENEXBundle(xml, arr_Steps));
                foreach (XmlNode xml in xml_Rule.SelectNodes("timed-references/timed-reference"))
                    AddTimedReference(xml.Attributes["id"].Value, xml.Attributes["type"].Value, Convert.ToDouble(xml.Attributes["value"].Value, CultureInfo.InvariantCulture));
            }
            catch (Exception ex) { Globals.ThrowError(ex, System.Reflection.MethodBase.GetCurrentMethod().Name); }
        }

        /// <summary>
        /// Creates the rule or step node for a saved monitor scheme. A step saves no children: its
        /// bundles are saved by their rules with the step's ID.
        /// </summary>
        public XmlNode GetSaveXML(XmlDocument xml_Save)
        {
            XmlElement xml_Rule = xml_Save.CreateElement("rule");
            try
            {
                xml_Rule.SetAttribute("id", str_ID);
                xml_Rule.SetAttribute("name", str_Name);
                xml_Rule.SetAttribute("type", str_Type);
                xml_Rule.SetAttribute("folder", str_Folder);
                xml_Rule.SetAttribute("else", bln_Else.ToString());
                xml_Rule.SetAttribute("x", int_X.ToString());
                xml_Rule.SetAttribute("y", int_Y.ToString());
                xml_Rule.SetAttribute("width", int_Width.ToString());
                xml_Rule.SetAttribute("expanded", bln_Expanded.ToString());
                xml_Rule.SetAttribute("subflow-id", str_SubflowID);

                if (str_Type == "Step")
                    return xml_Rule;

                XmlNode xml_List = xml_Rule.AppendChild(xml_Save.CreateElement("event"));
                if (obj_Event != null)
                    xml_List.AppendChild(obj_Event.GetSaveXML(xml_Save));

                xml_List = xml_Rule.AppendChild(xml_Save.CreateElement("actions"));
                foreach (DORMENEXBundle obj_Action in arr_Actions.Values)
                    xml_List.AppendChild(obj_Action.GetSaveXML(xml_Save));

                xml_List = xml_Rule.AppendChild(xml_Save.CreateElement("filters"));
                foreach (DORMENEXFilter obj_Filter in arr_Filters)
                    xml_List.AppendChild(obj_Filter.GetSaveXML(xml_Save));

                xml_List = xml_Rule.AppendChild(xml_Save.CreateElement("reference-objects"));
                foreach (DORMENEXBundle obj_Reference in arr_ReferenceObjects.Values)
                    xml_List.AppendChild(obj_Reference.GetSaveXML(xml_Save));

                xml_List = xml_Rule.AppendChild(xml_Save.CreateElement("timed-references"));
                foreach (DORMENEXTimedReference obj_Timed in arr_TimedReferences.Values)
                {
                    XmlElement xml_Timed = xml_Save.CreateElement("timed-reference");
                    xml_Timed.SetAttribute("id", obj_Timed.ID);
                    xml_Timed.SetAttribute("type", obj_Timed.Type);
                    xml_Timed.SetAttribute("value", obj_Timed.Value.ToString(CultureInfo.InvariantCulture));
                    xml_List.AppendChild(xml_Timed);
                }
            }
            catch (Exception ex) { Globals.ThrowError(ex, System.Reflection.MethodBase.GetCurrentMethod().Name); }
            return xml_Rule;
        }

        #endregion
    }
}
