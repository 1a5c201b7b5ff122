/*
 * Builds a pending-bundle record from an XML string. It looks for the first timed-event element
 * anywhere in the document, or failing that the first timed-action element, and copies that
 * element's identifiers and fire time into the properties. The Type string records which of the
 * two elements was found.
 */
using System;
using System.Xml;

namespace QuaroRix.DORMENEXObjects
{
    public class DORMENEXPendingBundle
    {
        #region Properties
        private string str_ID;
        public string ID 
        {
            get { return str_ID; }
            set { str_ID = value; }
        }
        private string str_BundleID;
        public string BundleID 
        {
            get { return str_BundleID; }
            set { str_BundleID = value; }
        }
        private string str_RuleID;
        public string RuleID
        {
            get { return str_RuleID; }
            set { str_RuleID = value; }
        }
        private string str_Type;
        public string Type
        {
            get { return str_Type; }
            set { str_Type = value; }
        }
        private DateTime dt_FireTime;
        public DateTime FireTime
        {
            get { return dt_FireTime; }
            set { dt_FireTime = value; }
        }
        #endregion

        /// <summary>
        /// If the XML holds neither element, every string property stays null and FireTime stays
        /// DateTime.MinValue. If an attribute is missing, the Attributes indexer returns null, so
        /// reading Value throws; that exception goes to ThrowError the same way a parse failure
        /// does.
        /// </summary>
        public DORMENEXPendingBundle(string str_BundleXML)
        {
            XmlDocument xDoc_PendingBundle = new XmlDocument();
            // With no resolver set, the loaded document does not fetch external DTDs or entities.
            xDoc_PendingBundle.XmlResolver = null;
            try
            {
                xDoc_PendingBundle.LoadXml(str_BundleXML);
                XmlNode xNode_Bundle;
                if (xDoc_PendingBundle.SelectSingleNode("//timed-event") != null)
                {
                    xNode_Bundle = xDoc_PendingBundle.SelectSingleNode("//timed-event");
                    str_Type = "Event-Bundle";
                    str_BundleID = xNode_Bundle.Attributes["event-guid"].Value;
                    str_ID = xNode_Bundle.Attributes["id"].Value;
                    str_RuleID = xNode_Bundle.Attributes["rule-guid"].Value;
                    // Convert.ToDateTime parses with the current culture, so the firetime text
                    // must match that culture's date format.
                    dt_FireTime = Convert.ToDateTime(xNode_Bundle.Attributes["firetime"].Value);
                }
                else if (xDoc_PendingBundle.SelectSingleNode("//timed-action") != null)
                {
                    xNode_Bundle = xDoc_PendingBundle.SelectSingleNode("//timed-action");
                    str_Type = "Action-Bundle";
                    str_BundleID = xNode_Bundle.Attributes["action-guid"].Value;
                    str_ID = xNode_Bundle.Attributes["id"].Value;
                    str_RuleID = xNode_Bundle.Attributes["rule-guid"].Value;
                    dt_FireTime = Convert.ToDateTime(xNode_Bundle.Attributes["firetime"].Value);
                }

            }
            catch (Exception ex)
            {
                Utilities.Globals.ThrowError(ex, System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
        }
    }
}
