using System;
using System.Collections;
using System.Data;
using QuaroRix.Utilities;
using System.Xml;
using System.Reflection;

namespace QuaroRix.DORMENEXObjects
{
    /// <summary>
    /// Class representing a Filter as decribed in the DORMENEX Database.
    /// </summary>
    public class DORMENEXFilter
    {
        private string str_ID;
        private string str_Name;
        private string str_Type;
        private string str_Folder;
        private bool bln_ThisReferenceBundle = false;
        Hashtable arr_ReferenceBundles;
        int int_FilterCount = 0;


        /// <summary>
        /// The Filter ID.
        /// </summary>
        public string ID
        {
            get
            {
                return str_ID;
            }
            set
            {
                str_ID = value;
            }
        }

        /// <summary>
        /// The Filter Name.
        /// </summary>
        public string Name
        {
            get
            {
                return str_Name;
            }
            set
            {
                str_Name = value;
            }
        }

        /// <summary>
        /// The Filter Type.
        /// </summary>
        public string Type
        {
            get
            {
                return str_Type;
            }
            set
            {
                str_Type = value;
            }
        }

        /// <summary>
        /// The Filter Folder.
        /// </summary>
        public string Folder
        {
            get
            {
                return str_Folder;
            }
            set
            {
                str_Folder = value;
            }
        }

        /// <summary>
        /// Is this a reference bundle to itself.
        /// </summary>
        public bool SelfReferenceBundle
        {
            get
            {
                return bln_ThisReferenceBundle;
            }
            set
            {
                bln_ThisReferenceBundle = value;
            }
        }

        /// <summary>
        /// Number of hits for this filter, held here for display; nothing in this class updates it.
        /// </summary>
        public int FilterCount
        {
            get
            {
                return int_FilterCount;
            }
            set
            {
                int_FilterCount = value;
            }
        }

        /// <summary>
        /// Constructs a new DORMENEXFilter
        /// </summary>
        /// <param name="ID">The Filter ID.</param>
        /// <param name="Name">The Filter name.</param>
        public DORMENEXFilter(string ID, string Name)
        {
            str_ID = ID;
            str_Name = Name;
            arr_ReferenceBundles = new Hashtable();
        }

        /// <summary>
        /// Add a reference bundle to this filter.
        /// </summary>
        /// <param name="NewBundle">The new Bundle.</param>
        public void AddRefrenceBundle(DORMENEXBundle NewBundle)
        {
            // The bundle is cloned before being flagged as a reference object, so the caller's
            // instance keeps its own flag.
            NewBundle = NewBundle.Clone();
            NewBundle.ReferenceObject = true;
            // A bundle whose ID is already present is ignored, so the first one added for an ID
            // wins.
            if (!arr_ReferenceBundles.Contains(NewBundle.ID))
                arr_ReferenceBundles.Add(NewBundle.ID, NewBundle);
        }

        /// <summary>
        /// Get the Reference Bundles for this filter.
        /// </summary>
        /// <returns>A Hashtable with the Reference Bundles.</returns>
        public Hashtable GetReferenceBundles()
        {
            return arr_ReferenceBundles;
        }

        /// <summary>
        /// Clone this DORMENEXFilter.
        /// </summary>
        /// <returns>A new DORMENEXFilter.</returns>
        public DORMENEXFilter Clone()
        {
            DORMENEXFilter NewFilter = new DORMENEXFilter(str_ID, str_Name);
            // Type is always set to "Filter" on the copy, whatever the source held.
            NewFilter.Type = "Filter";
            NewFilter.Folder = str_Folder;
            NewFilter.SelfReferenceBundle = bln_ThisReferenceBundle;

            foreach (Object obj_Key in arr_ReferenceBundles.Keys)
            {
                // Going through AddRefrenceBundle clones each bundle again, so the copy shares no
                // bundle objects with this filter.
                NewFilter.AddRefrenceBundle((DORMENEXBundle)arr_ReferenceBundles[obj_Key]);
            }

            return NewFilter;
        }

        /// <summary>
        /// Constructs a new DORMENEXFilter from a node in the xml tree.
        /// </summary>
        /// <param name="xml_Filter">An xml node from the tree.</param>
        /// <param name="arr_Steps">A hashtable of all the steps.</param>
        public DORMENEXFilter(System.Xml.XmlNode xml_Filter, Hashtable arr_Steps)
        {
            arr_ReferenceBundles = new Hashtable();
            try
            {
                if (xml_Filter.Attributes["id"] != null)
                    str_ID = xml_Filter.Attributes["id"].Value;
                else
                    str_ID = xml_Filter.Attributes["ID"].Value;

                str_Name = xml_Filter.Attributes["name"].Value;
                str_Type = xml_Filter.Attributes["type"].Value;
                // name, type and folder must be present; a missing one throws and is reported
                // through ThrowError, leaving the filter partly filled.
                str_Folder = xml_Filter.Attributes["folder"].Value;
                if (xml_Filter.Attributes["repeatsC"] != null)
                    bln_ThisReferenceBundle = Convert.ToBoolean(xml_Filter.Attributes["repeatsC"].Value);
                DORMENEXBundle dormenex_Temp;
                XmlNode xml_Temp;

                // The ".//" paths search only this filter's own elements.
                if (xml_Filter.SelectSingleNode(".//reference-objects") != null)
                {
                    foreach (Object obj_Temp in xml_Filter.SelectSingleNode(".//reference-objects").ChildNodes)
                    {
                        xml_Temp = (XmlNode)obj_Temp;
                        dormenex_Temp = new DORMENEXBundle(xml_Temp, arr_Steps);
                        // Add throws on a repeated ID here, which ends loading of the remaining
                        // bundles.
                        arr_ReferenceBundles.Add(dormenex_Temp.ID, dormenex_Temp);
                    }
                }

                if (xml_Filter.SelectSingleNode(".//reference-bundles") != null)
                {
                    foreach (Object obj_Temp in xml_Filter.SelectSingleNode(".//reference-bundles").CloneNode(true).ChildNodes)
                    {
                        xml_Temp = (XmlNode)obj_Temp;
                        dormenex_Temp = new DORMENEXBundle(xml_Temp.CloneNode(true), arr_Steps);
                        // A bundle is kept only if both X and Y are non-zero; a bundle at X=0 or
                        // Y=0 is dropped.
                        if (dormenex_Temp.X != 0 && dormenex_Temp.Y != 0)
                        {
                            if (!arr_ReferenceBundles.Contains(dormenex_Temp.ID))
                                arr_ReferenceBundles.Add(dormenex_Temp.ID, dormenex_Temp);
                        }
                    }
                }


            }
            catch (Exception e)
            {
                Globals.ThrowError(e, MethodBase.GetCurrentMethod().Name);
            }
        }

        /// <summary>
        /// Create a new XML node to save this object to a file.
        /// </summary>
        /// <param name="xml_Save">The Document object this node will belong to.</param>
        /// <returns>An XmlNode representing this objects data for saving.</returns>
        public XmlNode GetSaveXML(XmlDocument xml_Save)
        {
            XmlNode xml_Event = xml_Save.CreateElement("filter");
            try
            {
                XmlNode xml_RuleNode;
                XmlAttribute xml_Att = xml_Save.CreateAttribute("ID");
                xml_Att.Value = str_ID;
                xml_Event.Attributes.Append(xml_Att);
                xml_Att = xml_Save.CreateAttribute("name");
                xml_Att.Value = str_Name;
                xml_Event.Attributes.Append(xml_Att);
                xml_Att = xml_Save.CreateAttribute("type");
                xml_Att.Value = "Filter";
                xml_Event.Attributes.Append(xml_Att);
                xml_Att = xml_Save.CreateAttribute("folder");
                xml_Att.Value = str_Folder;
                xml_Event.Attributes.Append(xml_Att);
                xml_Att = xml_Save.CreateAttribute("repeatsC");
                xml_Att.Value = bln_ThisReferenceBundle.ToString();
                xml_Event.Attributes.Append(xml_Att);

                if (arr_ReferenceBundles.Count > 0)
                {
                    xml_RuleNode = xml_Save.CreateElement("reference-bundles");
                    xml_Event.AppendChild(xml_RuleNode);

                    DORMENEXBundle dormenex_Temp;
                    foreach (Object obj_Temp in arr_ReferenceBundles.Keys)
                    {
                        dormenex_Temp = (DORMENEXBundle)arr_ReferenceBundles[obj_Temp];
                        // "//reference-bundles" is resolved from the new element; while it is not
                        // yet attached to the document this finds the child just added above.
                        xml_Event.SelectSingleNode("//reference-bundles").AppendChild(dormenex_Temp.GetSaveXML(xml_Save));
                    }
                }
            }
            catch (Exception e)
            {
                Globals.ThrowError(e, MethodBase.GetCurrentMethod().Name);
            }
            return xml_Event;
        }

        /// <summary>
        /// Query the Database to get the Event Counter for this Filter.
        /// </summary>
        /// <param name="str_RuleID">The Rule ID</param>
        /// <param name="str_EventInstance">The Event Instance ID, or an empty string for all instances.</param>
        /// <returns>The number of times this Filter was hit.</returns>
        public int GetTotalNumberOfHits(string str_RuleID, string str_EventInstance)
        {
            DataSet ds_Events = new DataSet();
            string str_Query = "";
            string str_EventQuery = "";
            ArrayList arr_Parameters = new ArrayList();
            try
            {
                // When an event instance is given, its placeholder comes first in the query, so
                // its parameter is added before the filter and rule IDs.
                if (str_EventInstance != "")
                {
                    str_EventQuery = " hf.event_instance_id = ? and ";
                    arr_Parameters.Add(str_EventInstance);
                }
                arr_Parameters.Add(str_ID);
                arr_Parameters.Add(str_RuleID);
                // Each evaluation joins only its own rule's row, so other rules run on the same
                // instance do not multiply it. DB2 has no TOP, so the same subquery is limited to
                // one row with FETCH FIRST ROW ONLY.
                if(Database.str_DriverName.Contains("DB2"))
                    str_Query = "select count(*) from history_filter hf, history_rule hr where hr.event_instance_id = hf.event_instance_id and hr.rule_id = hf.rule_id and " + str_EventQuery + " hf.filter_id = ? and hf.rule_id in (select ma.id from maestro_asset ma where ma.name = (select ma2.name from maestro_asset ma2 where ma2.id = ? FETCH FIRST ROW ONLY))";                                            
                else
                    str_Query = "select count(*) from history_filter hf, history_rule hr where hr.event_instance_id = hf.event_instance_id and hr.rule_id = hf.rule_id and " + str_EventQuery + " hf.filter_id = ? and hf.rule_id in (select ma.id from maestro_asset ma where ma.name = (select top 1 ma2.name from maestro_asset ma2 where ma2.id = ?))";
                
                ds_Events = Database.GetHistoryDataset(str_Query, (string[])arr_Parameters.ToArray(typeof(string)));    
                // count(*) always returns one row, so row 0 column 0 holds the total.
                return Convert.ToInt32(ds_Events.Tables[0].Rows[0].ItemArray[0]);
            }
            catch (Exception e)
            {
                Globals.ThrowError(e, MethodBase.GetCurrentMethod().Name);
                return 0;
            }
        }

        /// <summary>
        /// Query the Database to get the last time this Filter got executed.
        /// </summary>
        /// <param name="str_RuleID">The Rule ID</param>
        /// <param name="str_EventInstance">The Event Instance ID, or an empty string for all instances.</param>
        /// <returns>The latest evaluation result, or -1 if there is none.</returns>
        public int GetLastEvaluation(string str_RuleID, string str_EventInstance)
        {
            DataSet ds_Events = new DataSet();
            string str_Query = "";
            string str_EventQuery = "";
            ArrayList arr_Parameters = new ArrayList();
            try
            {
                if (str_EventInstance != "")
                {
                    str_EventQuery = " event_instance_id = ? and ";
                    arr_Parameters.Add(str_EventInstance);
                }
                arr_Parameters.Add(str_ID);
                arr_Parameters.Add(str_RuleID);
                // This query limits neither driver to one row, so more than one asset with the
                // given ID makes the subquery fail; newest rows come first.
                str_Query = "select  evaluated from history_filter hf where " + str_EventQuery + " hf.filter_id = ? and hf.rule_id in (select ma.id from maestro_asset ma where ma.name = (select  ma2.name from maestro_asset ma2 where ma2.id = ?)) order by create_time desc";
                ds_Events = Database.GetHistoryDataset(str_Query, (string[])arr_Parameters.ToArray(typeof(string)));
                if (ds_Events.Tables[0].Rows.Count > 0)
                    return Convert.ToInt16(ds_Events.Tables[0].Rows[0].ItemArray[0]);
                else
                    return -1;
            }
            catch (Exception e)
            {
                Globals.ThrowError(e, MethodBase.GetCurrentMethod().Name);
                return -1;
            }
        }
    }
}
