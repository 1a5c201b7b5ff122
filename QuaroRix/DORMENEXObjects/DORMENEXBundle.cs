/*
 * Models one event or action node of a rule diagram, holding its identity, type, connector,
 * touchpoint, position, label layout, a list of connector objects and an optional owning step. An
 * instance is built either from an ID and name or from a bundle XML element; the XML path looks up
 * its step in a supplied table and registers itself with that step as an event or an action.
 * GetSaveXML writes the same attributes back out. DrawBundle paints the icon, the label and an
 * optional hit count, and returns the screen region they cover. Hit counts come from history
 * tables: CalculateHits stores a count from GetTotalNumberOfHits, which GetHits and DrawBundle
 * read later.
 */
using System;
using System.Data;
using System.Drawing;
using System.Collections;
using System.Windows.Forms;
using System.Xml;
using IxleVan;
using QuaroRix.Utilities;
using QuaroRix.Properties;

namespace QuaroRix.DORMENEXObjects
{
    public class DORMENEXBundle
    {
        #region Private Variables

        private string str_GUID = "";
        private string str_ID = "";
        private string str_Name = "";
        private string str_Touchpoint = "";
        private string str_Connector = "";
        private string str_Type = "";
        private string str_BaseAssetID = "";
        private string str_TextPosition = "";
        private int int_X = 0;
        private int int_Y = 0;
        /// <summary>
        /// Layout width in pixels for the name and touchpoint labels; the large default means
        /// labels rarely wrap unless a caller narrows it.
        /// </summary>
        private int int_TextWidth = 10000;
        /// <summary>
        /// Cached count set by CalculateHits. It stays zero until that runs, and Clone does not
        /// copy it.
        /// </summary>
        private int int_Hits = 0;
        private bool bln_IsDefaultAction = false;
        private bool bln_IsVisible = true;
        private bool bln_ReferenceObject = false;
        private bool bln_SplitLine = false;
        private bool bln_SyntheticEvent = false;

        /// <summary>
        /// Owning step, set by SetStep or by the XML constructor when step-id matches. When
        /// present, it forces the label to the right in DrawBundle and, for action bundles,
        /// supplies the hit total that is drawn.
        /// </summary>
        private DORMENEXRule obj_Step = null;
        /// <summary>
        /// Connector objects in insertion order. GetConnectorObjects hands out this same list, so
        /// changes made by callers affect the bundle.
        /// </summary>
        private ArrayList arr_Objects = null;

        #endregion

        #region Properties

        public string GUID
        {
            get { return str_GUID; }
            set { str_GUID = value; }
        }
                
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

        public string Touchpoint
        {
            get { return str_Touchpoint; }
            set { str_Touchpoint = value; }
        }

        public string Connector
        {
            get { return str_Connector; }
            set { str_Connector = value; }
        }

        public string BaseAssetID
        {
            get { return str_BaseAssetID; }
            set { str_BaseAssetID = value; }
        }

        public bool SplitLine
        {
            get { return bln_SplitLine; }
            set { bln_SplitLine = value; }
        }

        public bool SyntheticEvent
        {
            get { return bln_SyntheticEvent; }
            set { bln_SyntheticEvent = value; }
        }

        public bool ReferenceObject
        {
            get { return bln_ReferenceObject; }
            set { bln_ReferenceObject = value; }
        }

        public string TextPosition
        {
            get { return str_TextPosition; }
            set { str_TextPosition = value; }
        }

        public bool Visible
        {
            get { return bln_IsVisible; }
            set { bln_IsVisible = value; }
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

        public int TextWidth
        {
            get { return int_TextWidth; }
            set { int_TextWidth = value; }
        }

        public bool IsDefaultAction
        {
            get { return bln_IsDefaultAction; }
            set { bln_IsDefaultAction = value; }
        }

        #endregion

        #region Public Functions

        public DORMENEXBundle(string ID, string Name)
        {
            // Clone goes through this constructor too, so a copy gets a new GUID rather than its
            // source's.
            str_GUID = Globals.GetNewGUID();
            str_ID = ID;
            str_Name = Name;
            // Labels default to the right of the icon.
            str_TextPosition = "Right";

            arr_Objects = new ArrayList();
        }

        public void SetPosition(int X, int Y)
        {
            this.int_X = X;
            this.int_Y = Y;
        }

        public void SetStep(DORMENEXRule NewStep)
        {
            this.obj_Step = NewStep;
        }

        public void AddConnectorObject(DORMENEXConnectorObject NewObject)
        {
            arr_Objects.Add(NewObject);
        }

        public ArrayList GetConnectorObjects()
        {
            return arr_Objects;
        }

        /// <summary>
        /// The icon spans Y to Y + 16, so links start 2 pixels under it: with Y = 50 the start
        /// point is (X, 68).
        /// </summary>
        public Point GetStartPoint()
        {
            return new Point(int_X, int_Y + 18);
        }

        /// <summary>
        /// Links end above the icon, 2 pixels up normally or 18 pixels up with an action delay:
        /// with Y = 50 that gives Y 48 or 32.
        /// </summary>
        public Point GetEndPoint(bool bln_ActionDelay)
        {
            if (bln_ActionDelay)
                return new Point(int_X, int_Y - 18);
            else
                return new Point(int_X, int_Y - 2);
        }

        /// <summary>
        /// The icon box is 16 by 16, centered horizontally on X, with its top at Y: X = 100 and Y =
        /// 50 give (92, 50, 16, 16).
        /// </summary>
        public Rectangle GetBorder()
        {
            return new Rectangle(int_X - 8, int_Y, 16, 16);
        }

        /// <summary>
        /// Same box as GetBorder but as a Region; DrawBundle starts from it and adds the label
        /// area.
        /// </summary>
        public Region GetRegion()
        {
            return new Region(new Rectangle(int_X - 8, int_Y, 16, 16));
        }

        public DORMENEXRule GetStep()
        {
            return obj_Step;
        }

        public int GetHits()
        {
            return int_Hits;
        }

        /// <summary>
        /// Copies layout, type and flags, and deep copies each connector object and the step
        /// through their own Clone methods. GUID, hit count, text width and SplitLine are not
        /// copied, so the copy has a new GUID, zero hits, the default width and SplitLine false.
        /// The cloned step is only attached with SetStep; it is not registered through AddStepEvent
        /// or AddStepAction.
        /// </summary>
        public DORMENEXBundle Clone()
        {
            DORMENEXBundle NewBundle = new DORMENEXBundle(this.str_ID, this.str_Name);
            try
            {

                NewBundle.Connector = this.str_Connector;
                NewBundle.Type = this.str_Type;
                NewBundle.Touchpoint = this.str_Touchpoint;
                NewBundle.SetPosition(this.int_X, this.int_Y);
                NewBundle.TextPosition = this.str_TextPosition;
                NewBundle.IsDefaultAction = this.bln_IsDefaultAction;
                NewBundle.ReferenceObject = this.bln_ReferenceObject;
                NewBundle.SyntheticEvent = this.bln_SyntheticEvent;
                NewBundle.BaseAssetID = this.str_BaseAssetID;
                NewBundle.Visible = this.bln_IsVisible;

                DORMENEXConnectorObject Object;
                for (int i = 0; i < arr_Objects.Count; i++)
                {
                    Object = (DORMENEXConnectorObject)arr_Objects[i];
                    NewBundle.AddConnectorObject(Object.Clone());
                }

                if (obj_Step != null)
                    NewBundle.SetStep(obj_Step.Clone());

            }
            catch (Exception ex) { Globals.ThrowError(ex, System.Reflection.MethodBase.GetCurrentMethod().Name); }
            return NewBundle;
        }

        /// <summary>
        /// "All" is passed on as an empty stream ID, which GetTotalNumberOfHits reads as no stream
        /// filter. The result is cached for GetHits and DrawBundle.
        /// </summary>
        public void CalculateHits(string str_StreamID, string str_RuleID, string str_EventInstance)
        {
            if (str_StreamID == "All")
                this.int_Hits = GetTotalNumberOfHits(str_RuleID, str_EventInstance, "");
            else
                this.int_Hits = GetTotalNumberOfHits(str_RuleID, str_EventInstance, str_StreamID);
        }

        /// <summary>
        /// Paints the icon, an optional hit count and the labels, then returns the icon region
        /// joined with the label bounds.
        /// </summary>
        public Region DrawBundle(Graphics gfx_Bundle, bool bln_ShowStats, string str_RuleID)
        {

            Font Font10 = new Font(Settings.Default.MainFont, 10, FontStyle.Regular, GraphicsUnit.Pixel);
            Font Italic10 = new Font(Settings.Default.MainFont, 10, FontStyle.Italic, GraphicsUnit.Pixel);
            StringFormat objFormat = new StringFormat();
            // Created before the try, so a region is still returned if drawing fails and
            // ThrowError returns.
            Region rgn_Bundle = GetRegion();

            try
            {
                objFormat.Alignment = StringAlignment.Center;

                // The icon is chosen from connector, type and synthetic flag, and drawn into the
                // same 16-pixel box as GetBorder.
                gfx_Bundle.DrawImage(Drawing.GetConnectorImage(str_Connector, str_Type, bln_SyntheticEvent), new Rectangle(int_X - 8, int_Y, 16, 16));

                SizeF strSize;
                string str = str_Name;

                if (bln_ShowStats)
                {
                    // This local hides the field. An action bundle with a step shows the sum of
                    // the cached hits of every action of that step instead of its own count.
                    int int_Hits;
                    if (str_Type == "Action" && obj_Step != null)
                    {
                        
                        int_Hits = 0;
                        // Each entry of GetStepActions is cast to DORMENEXBundle and only its
                        // cached value is read, so CalculateHits must have run on those actions
                        // for the total to be nonzero.
                        for (int i = 0; i < obj_Step.GetStepActions().Count; i++)
                             int_Hits += ((DORMENEXBundle)obj_Step.GetStepActions()[i]).GetHits();
                        
                    }
                    else
                    {
                        int_Hits = this.int_Hits;
                    }
                    
                    // The count is drawn to the left of and above the icon, at X - 30, Y - 8.
                    Drawing.DrawStats(gfx_Bundle, int_X - 30, int_Y - 8, int_Hits.ToString());
                }
                // This writes the field, not a local, so a bundle with a step keeps "Right"
                // afterwards and GetSaveXML saves "Right".
                if (obj_Step != null)
                    str_TextPosition = "Right";

                if (str_TextPosition == "Bottom")
                {

                    // The layout rectangle is TextWidth wide and centered on X, with centered
                    // alignment. With X = 100 and the default width of 10000 it spans -4900 to
                    // 5100, so the name centers under the icon starting at Y + 18.
                    gfx_Bundle.DrawString(str, Font10, Brushes.Blue, new Rectangle(int_X - int_TextWidth / 2, int_Y + 18, int_TextWidth, 100), objFormat);
                    strSize = gfx_Bundle.MeasureString(str, Font10, int_TextWidth);
                    // The touchpoint goes 2 pixels below the measured name, which started at Y +
                    // 18.
                    gfx_Bundle.DrawString(str_Touchpoint, Italic10, Brushes.SlateGray, new Rectangle(int_X - int_TextWidth / 2, (int)(int_Y + strSize.Height + 20), int_TextWidth, 100), objFormat);

                }
                else if (str_TextPosition == "Right")
                {
                    // Only this layout marks hidden bundles, and the suffix also counts in the
                    // measured label bounds.
                    if (bln_IsVisible == false)
                        str += "(Hidden)";

                    gfx_Bundle.DrawString(str, Font10, Brushes.Blue, new Rectangle(int_X + 10, int_Y, int_TextWidth, 100));
                    strSize = gfx_Bundle.MeasureString(str, Font10, int_TextWidth);
                    gfx_Bundle.DrawString(str_Touchpoint, Italic10, Brushes.SlateGray, new Rectangle(int_X + 10, (int)(int_Y + strSize.Height), int_TextWidth, 100));
                }
                else
                {
                    // Any other text position value is drawn like Right, but without the hidden
                    // marker.
                    gfx_Bundle.DrawString(str, Font10, Brushes.Blue, new Rectangle(int_X + 10, int_Y, int_TextWidth, 100));
                    strSize = gfx_Bundle.MeasureString(str, Font10, int_TextWidth);
                    gfx_Bundle.DrawString(str_Touchpoint, Italic10, Brushes.SlateGray, new Rectangle(int_X + 10, (int)(int_Y + strSize.Height), int_TextWidth, 100));
                }

                // The region holds the label too, so a scheme's bounds cover all that is drawn.
                SizeF sz_Label = gfx_Bundle.MeasureString(str + "\n" + str_Touchpoint, Font10, int_TextWidth);
                // Bottom bounds are centered on X, start at Y + 18 and add 2 pixels of height;
                // other positions start 10 pixels right of X at Y. The measurement joins name and
                // touchpoint with a newline and uses the regular font for both lines.
                rgn_Bundle.Union(str_TextPosition == "Bottom" ? new RectangleF(int_X - sz_Label.Width / 2, int_Y + 18, sz_Label.Width, sz_Label.Height + 2) : new RectangleF(int_X + 10, int_Y, sz_Label.Width, sz_Label.Height));
            }
            catch (Exception ex) { Globals.ThrowError(ex, System.Reflection.MethodBase.GetCurrentMethod().Name); }
            finally
            {
                // Fonts and format are disposed whether or not drawing succeeded; the returned
                // region is left to the caller.
                Font10.Dispose();
                Italic10.Dispose();
                objFormat.Dispose();
            }
            return rgn_Bundle;
        }

        /// <summary>
        /// Builds a count query from type and flags, runs it on the history database and returns
        /// the first column of the first row. An empty stream ID or event instance drops that
        /// filter. Each filter fragment ends in "and" so it can precede the final ID condition:
        /// stream S1 adds " he.stream_id = 'S1' and ".
        /// </summary>
        public int GetTotalNumberOfHits(string str_RuleID, string str_EventInstance, string str_StreamID)
        {
            DataSet objData;
            string SQL = "";
            string sqlEventInstance = "";
            string sqlStreamID = "";
            // Stays empty unless the ordinary event query binds the rule ID to its "?"
            // placeholder.
            string[] arr_Parameters = new string[0];

            try
            {
                if (str_StreamID != "")
                    sqlStreamID = " he.stream_id = '" + EscapeSql(str_StreamID) + "' and ";

                if (str_Type == "Action")
                {
                    if (str_EventInstance != "")
                        sqlEventInstance = " he.event_instance_id = '" + EscapeSql(str_EventInstance) + "' and ";

                    // A reference action counts every history_action row for its action ID,
                    // filtered only by stream; rule and event instance are ignored.
                    if (bln_ReferenceObject)
                    {
                        SQL = "select count(*) from history_action he where " + sqlStreamID + " he.action_id = '" + EscapeSql(str_ID) + "'";
                    }
                    else
                    {
                        // An ordinary action needs matching rule IDs in both history_action and
                        // history_rule, joined on event instance, with the optional instance and
                        // stream filters.
                        SQL = "select count(*) from history_action he, history_rule hr where hr.event_instance_id = he.event_instance_id and he.rule_id = '" + EscapeSql(str_RuleID) + "' and hr.rule_id = '" + EscapeSql(str_RuleID) + "' and " + sqlEventInstance + sqlStreamID + " he.action_id = '" + EscapeSql(str_ID) + "'";
                    }

                }
                else
                {
                    // Events filter on he.instance_id rather than event_instance_id. Synthetic
                    // events use neither this instance filter nor a rule filter, so they count
                    // across all rules within the stream filter.
                    if (str_EventInstance != "")
                        sqlEventInstance = " he.instance_id = '" + EscapeSql(str_EventInstance) + "' and ";

                    // Reference objects are counted across every rule: the join to history_rule
                    // only requires that some rule row exists for the instance, and no rule_id
                    // filter is applied. An ordinary event counts only the instances of its rule.
                    if (bln_ReferenceObject)
                        SQL = "select count(distinct instance_id) from history_event he, history_rule hr where hr.event_instance_id = he.instance_id and " + sqlEventInstance + sqlStreamID + " he.event_id = '" + EscapeSql(str_ID) + "'";
                    else
                        if (bln_SyntheticEvent)
                        SQL = "select count(distinct instance_id) from history_event he, history_rule hr where hr.event_instance_id = he.instance_id and " + sqlStreamID + " he.event_id = '" + EscapeSql(str_ID) + "'";
                    else
                    {
                        // Only this query passes the rule ID as a bound parameter; the other
                        // queries that filter on the rule embed it as an escaped literal.
                        SQL = "select count(distinct instance_id) from history_event he, history_rule hr where hr.event_instance_id = he.instance_id and hr.rule_id = ? and " + sqlEventInstance + sqlStreamID + " he.event_id = '" + EscapeSql(str_ID) + "'";
                        arr_Parameters = new string[] { str_RuleID };
                    }

                }

                
                objData = Database.GetHistoryDataset(SQL, arr_Parameters);
                // A result with no table or no row counts as zero hits; otherwise the value goes
                // through Convert.ToInt32.
                if (objData.Tables.Count > 0)
                {
                    if (objData.Tables[0].Rows.Count > 0)
                    {
                        return Convert.ToInt32(objData.Tables[0].Rows[0].ItemArray[0]);
                    }
                    else
                    {
                        return 0;
                    }
                }
                else
                {
                    return 0;
                }
            }
            catch (Exception ex) 
            { 
                // Any failure, including a bad query or a failed conversion, yields zero once
                // ThrowError returns.
                Globals.ThrowError(ex, System.Reflection.MethodBase.GetCurrentMethod().Name);
                return 0;
            }
        }

        /// <summary>
        /// Returns the instance ID of the newest matching history_event row for this bundle's ID
        /// under the rule, or an empty string when none match or on error. Here the stream filter
        /// is on history_rule's stream_id, not on history_event's as in the counts.
        /// </summary>
        public string GetLastEventInstance(string str_RuleID, string str_StreamID)
        {
            string strQuery = "";
            DataSet objDataSet;

            try
            {
                if (str_StreamID == "")
                    strQuery = "select instance_id from history_rule hr, history_event he where hr.event_instance_id = he.instance_id and event_id = '" + EscapeSql(this.str_ID) + "' and hr.rule_id = '" + EscapeSql(str_RuleID) + "' order by he.done_time desc";
                else
                    strQuery = "select instance_id from history_rule hr, history_event he where hr.event_instance_id = he.instance_id and event_id = '" + EscapeSql(this.str_ID) + "' and hr.rule_id = '" + EscapeSql(str_RuleID) + "' and hr.stream_id = '" + EscapeSql(str_StreamID) + "' order by he.done_time desc";

                objDataSet = Database.GetHistoryDataset(strQuery);

                // Only the first row is read; ordering by done_time descending makes it the
                // latest.
                if (objDataSet.Tables[0].Rows.Count > 0)
                    return objDataSet.Tables[0].Rows[0].ItemArray[0].ToString();
                else
                    return "";
            }
            catch (Exception ex)
            {
                Globals.ThrowError(ex, System.Reflection.MethodBase.GetCurrentMethod().Name);
                return "";
            }
        }

        /// <summary>
        /// Reads a bundle element. Every attribute except visible is required: a missing one makes
        /// Attributes[...] null and throws, leaving fields already read set and the rest at their
        /// defaults. Coordinates go through Convert.ToInt16, so values outside -32768 to 32767 also
        /// throw.
        /// </summary>
        public DORMENEXBundle(XmlNode xml_Bundle, Hashtable arr_Steps)
        {
            string str_StepID;
            DORMENEXConnectorObject xml_Object;

            arr_Objects = new ArrayList();

            try
            {
                str_ID = xml_Bundle.Attributes["id"].Value;
                str_Name = xml_Bundle.Attributes["name"].Value;
                str_Type = xml_Bundle.Attributes["type"].Value;
                str_Connector = xml_Bundle.Attributes["connector"].Value;
                str_Touchpoint = xml_Bundle.Attributes["touchpoint"].Value;
                str_BaseAssetID = xml_Bundle.Attributes["base-asset-id"].Value;
                int_X = Convert.ToInt16(xml_Bundle.Attributes["x"].Value);
                int_Y = Convert.ToInt16(xml_Bundle.Attributes["y"].Value);
                str_TextPosition = xml_Bundle.Attributes["text-position"].Value;
                bln_IsDefaultAction = Convert.ToBoolean(xml_Bundle.Attributes["is-default-action"].Value);
                bln_ReferenceObject = Convert.ToBoolean(xml_Bundle.Attributes["is-reference-object"].Value);
                bln_SyntheticEvent = Convert.ToBoolean(xml_Bundle.Attributes["is-synthetic-event"].Value);

                // The visible attribute is optional and defaults to true.
                if (xml_Bundle.Attributes["visible"] != null)
                    bln_IsVisible = Convert.ToBoolean(xml_Bundle.Attributes["visible"].Value);

                // Each child of connector-objects becomes a connector object built from a deep
                // copy of that node.
                foreach (XmlNode xml in xml_Bundle.SelectSingleNode("connector-objects").ChildNodes)
                {
                    xml_Object = new DORMENEXConnectorObject(xml.CloneNode(true));
                    arr_Objects.Add(xml_Object);
                }

                // A step ID missing from arr_Steps leaves the bundle without a step. A step that
                // is found receives this bundle as an event when type is "Event", and as an action
                // for any other type.
                str_StepID = xml_Bundle.Attributes["step-id"].Value;
                if (arr_Steps.Contains(str_StepID))
                {
                    obj_Step = (DORMENEXRule)arr_Steps[str_StepID];
                    if (str_Type == "Event")
                        obj_Step.AddStepEvent(this);
                    else
                        obj_Step.AddStepAction(this);
                }
            }
            catch (Exception ex) { Globals.ThrowError(ex, System.Reflection.MethodBase.GetCurrentMethod().Name); }
        }

        /// <summary>
        /// Writes the same attributes the XML constructor reads, with booleans as True or False
        /// from bool.ToString, which Convert.ToBoolean reads back. GUID, text width and SplitLine
        /// are not saved.
        /// </summary>
        public XmlNode GetSaveXML(XmlDocument xml_Save)
        {
            XmlNode xml_Bundle = xml_Save.CreateElement("bundle");

            try
            {
                XmlNode xml_ConnectorObjects;

                // Add Attributes
                XmlAttribute xml_Attribute = xml_Save.CreateAttribute("id");
                xml_Attribute.Value = str_ID;
                xml_Bundle.Attributes.Append(xml_Attribute);

                xml_Attribute = xml_Save.CreateAttribute("name");
                xml_Attribute.Value = str_Name;
                xml_Bundle.Attributes.Append(xml_Attribute);

                xml_Attribute = xml_Save.CreateAttribute("type");
                xml_Attribute.Value = str_Type;
                xml_Bundle.Attributes.Append(xml_Attribute);

                xml_Attribute = xml_Save.CreateAttribute("connector");
                xml_Attribute.Value = str_Connector;
                xml_Bundle.Attributes.Append(xml_Attribute);

                xml_Attribute = xml_Save.CreateAttribute("touchpoint");
                xml_Attribute.Value = str_Touchpoint;
                xml_Bundle.Attributes.Append(xml_Attribute);

                xml_Attribute = xml_Save.CreateAttribute("base-asset-id");
                xml_Attribute.Value = str_BaseAssetID;
                xml_Bundle.Attributes.Append(xml_Attribute);

                xml_Attribute = xml_Save.CreateAttribute("x");
                xml_Attribute.Value = int_X.ToString();
                xml_Bundle.Attributes.Append(xml_Attribute);

                xml_Attribute = xml_Save.CreateAttribute("y");
                xml_Attribute.Value = int_Y.ToString();
                xml_Bundle.Attributes.Append(xml_Attribute);

                xml_Attribute = xml_Save.CreateAttribute("text-position");
                xml_Attribute.Value = str_TextPosition;
                xml_Bundle.Attributes.Append(xml_Attribute);

                xml_Attribute = xml_Save.CreateAttribute("is-default-action");
                xml_Attribute.Value = bln_IsDefaultAction.ToString();
                xml_Bundle.Attributes.Append(xml_Attribute);

                xml_Attribute = xml_Save.CreateAttribute("is-reference-object");
                xml_Attribute.Value = bln_ReferenceObject.ToString();
                xml_Bundle.Attributes.Append(xml_Attribute);

                xml_Attribute = xml_Save.CreateAttribute("is-synthetic-event");
                xml_Attribute.Value = bln_SyntheticEvent.ToString();
                xml_Bundle.Attributes.Append(xml_Attribute);

                xml_Attribute = xml_Save.CreateAttribute("visible");
                xml_Attribute.Value = bln_IsVisible.ToString();
                xml_Bundle.Attributes.Append(xml_Attribute);

                // Add connectors
                xml_ConnectorObjects = xml_Save.CreateElement("connector-objects");
                xml_Bundle.AppendChild(xml_ConnectorObjects);

                DORMENEXConnectorObject objConnector;
                for (int i = 0; i < arr_Objects.Count; i++)
                {
                    objConnector = (DORMENEXConnectorObject)arr_Objects[i];
                    // Connector objects are written in list order, which is the order the XML
                    // constructor rebuilds them in.
                    xml_Bundle.SelectSingleNode("//connector-objects").AppendChild(objConnector.GetSaveXML(xml_Save));
                }

                // Save step ID
                xml_Attribute = xml_Save.CreateAttribute("step-id");
                // The step-id attribute is always written. Without a step its value is empty, and
                // loading finds a step for it only if arr_Steps has an empty key.
                if (obj_Step != null)
                    xml_Attribute.Value = obj_Step.ID;

                xml_Bundle.Attributes.Append(xml_Attribute);
            }
            catch (Exception ex) { Globals.ThrowError(ex, System.Reflection.MethodBase.GetCurrentMethod().Name); }
            return xml_Bundle;
        }

        #endregion

        /// <summary>
        /// Doubles each single quote so a value can sit inside a quoted SQL literal: it's becomes
        /// it''s. Null becomes an empty string.
        /// </summary>
        private static string EscapeSql(string str_Value)
        {
            if (str_Value == null)
                return "";
            return str_Value.Replace("'", "''");
        }
    }
}
