/*
 * Models a packet exchanged with the service: a header with name, type, version, system, timestamp
 * and log text, plus a list of message packets. Outgoing packets are built by the constructors or
 * setters and turned into markup by toXML, which lets each message packet write its own elements
 * under the header. Incoming markup goes through fromstring into fromElement, which resets all
 * state, reads the header and builds event or action packets from child elements. The version text
 * steers both directions: below 2.2 the adapter, event and action element names are used, and from
 * 2.2 upward connector and connector-bundle.
 */
using System;
using System.Xml;
using System.Runtime.InteropServices;
namespace IxleVan.WelroLiaPacket
{
    [Guid("07063436-BD8C-485b-A03F-ACCAE89A170D")]
    public class Packet
    {

        /// <summary>
        /// Kept as text; getVersionAsFloat parses it with the invariant culture wherever a layout
        /// choice depends on it.
        /// </summary>
        public static string defaultVersion = "3.0";   
        private static string defaultName = "Welrolia DI";   
        private static string defaultSystem = "welrolia.example";
        private static string defaultLoginfo = "This is a packet from Welrolia Director Interactions";
        /// <summary>
        /// Element and attribute names used by the packet classes when writing and reading markup.
        /// </summary>
        public class Tag
        {
            public Tag()
            {
            }
            public static string ADAPTER = "adapter";
            public static string EVENTOBJECT = "event-object";
            public static string EVENT = "event";
            public static string ACTIONOBJECT = "action-object";
            public static string ACTION = "action";
            public static string CONNECTOR = "connector";
            public static string CONNECTORBUNDLE = "connector-bundle";
            public static string CONNECTOROBJECT = "connector-object";
            public static string FIELD = "field";
            public static string LOGINFO = "loginfo";
            public static string NAME = "name";
            public static string STAGE = "stage";
            public static string SYSTEM = "system";
            public static string TIMESTAMP = "timestamp";
            public static string TOUCHPOINT = "touchpoint";
            public static string TYPE = "type";
            public static string VERSION = "version";
            public static string STREAM = "stream";
            public static string WORKFLOW = "workflow";
        }

        /// <summary>
        /// Values of the type attribute that fromElement compares, ignoring case, to choose event
        /// or action parsing.
        /// </summary>
        public class Attributes
        {
            public Attributes()
            {
            }
            public static string EVENT = "event";
            public static string ACTION = "action";
            public static string RESULT = "result";
        }
        /// <summary>
        /// Only the version is set, so name, type, system and log text stay null until a setter or
        /// fromElement fills them.
        /// </summary>
        public Packet()
        {
            m_adapterVersion = defaultVersion;
        }
        /// <summary>
        /// Builds an outgoing action packet holding one action, with the timestamp taken in UTC at
        /// construction.
        /// </summary>
        public Packet(ActionPacket ap, float version)
        {
            setName(defaultName);
            setType("Action");
            setSystem(defaultSystem);
            // Written and parsed with the invariant culture, so peers read a point decimal.
            setVersion(version.ToString(System.Globalization.CultureInfo.InvariantCulture));
            setTimestamp(DateTime.UtcNow);                      
            setLoginfo(defaultLoginfo);            
            m_messagePackets.Add(ap);
        }

        /// <summary>
        /// Unlike the action constructor, this one skips a null event, which leaves a packet with
        /// only a header.
        /// </summary>
        public Packet(string AdapterName, EventPacket ep, float version)
        {
            setName(AdapterName);
            setType("Event");
            setSystem(defaultSystem);
            setVersion(version.ToString(System.Globalization.CultureInfo.InvariantCulture));
            setTimestamp(DateTime.UtcNow);           
            setLoginfo(defaultLoginfo);            
            if (ep != null)
                m_messagePackets.Add(ep);
        }

        public static XmlDocument getXmlDocument(string xmlstring)
        {
            XmlDocument retDoc = new XmlDocument();
            // A null resolver means no external resources are fetched while the markup loads.
            retDoc.XmlResolver = null;
            retDoc.LoadXml(xmlstring);
            return retDoc;

        }
        public static XmlDocument getDOMDocument(string xml)
        {
            XmlDocument retDoc = new XmlDocument();
            retDoc.XmlResolver = null;
            retDoc.LoadXml(xml);
            return retDoc;
        }
        /// <summary>
        /// Throws FormatException if the version text is not a number in the invariant culture.
        /// </summary>
        public float getVersionAsFloat()
        {
            return System.Convert.ToSingle(m_adapterVersion, System.Globalization.CultureInfo.InvariantCulture);
        }
        public System.Collections.IEnumerator getMessagePacketIterator()
        {
            return m_messagePackets.GetEnumerator();
        }

        /// <summary>
        /// Reads the root's own type attribute first. When that is empty, it falls back to the
        /// first connector-bundle element anywhere below the root, since toXML writes no type on
        /// the header from version 2.2 on. If both are empty, it throws.
        /// </summary>
        private string getConnectorType(XmlElement packet)
        {
            string connectortype = null;
            connectortype = packet.GetAttribute(Tag.TYPE);
            if (connectortype.Length == 0)
            {
                connectortype = ((XmlElement)packet.GetElementsByTagName(Tag.CONNECTORBUNDLE).Item(0)).GetAttribute(Tag.TYPE);
                if (connectortype.Length == 0)
                    throw new System.Exception("Packet: Error parsing action packet: Unable to determine packet type" + packet);
            }
            return connectortype;
        }        

        public void addMessagePacket(MessagePacket mp)
        {
            m_messagePackets.Add(mp);
        }
        public string getName()
        {
            return m_adapterName;
        }
        public string getType()
        {
            return m_adapterType;
        }
        public string getVersion()
        {
            return m_adapterVersion;
        }
        public void setLoginfo(string loginfo)
        {
            m_loginfo = loginfo;
        }
        public void setTimestamp(DateTime timestamp)
        {
            m_timestamp = timestamp;
        }
        public void setName(string name)
        {
            m_adapterName = name;
        }
        public void setType(string type)
        {
            m_adapterType = type;
        }
        public void setSystem(string system)
        {
            m_system = system;
        }
        public void setVersion(string version)
        {
            m_adapterVersion = version;
        }

        public string getSystem()
        {
            return m_system;
        }

        public string getTimestampstring()
        {
            // The invariant culture keeps the separators fixed whatever the machine's regional
            // settings are.
            return m_timestamp.ToString("yyyy-MM-ddTHH:mm:sszzzz", System.Globalization.CultureInfo.InvariantCulture);
        }
        public DateTime getTimestamp()
        {
            return m_timestamp;
        }
        public string getLoginfo()
        {
            return m_loginfo;
        }
        public string toXML()
        {
            XmlImplementation xi = new XmlImplementation();
            XmlDocument doc = xi.CreateDocument();
            // The temporary root only gives the header a parent, and returning its InnerXml yields
            // the header element's markup without the Temp wrapper.
            XmlElement rootElem = doc.CreateElement(null, "Temp", null);
            XmlElement header;
            // For example, version "2.1" parses to 2.1, which is below 2.2, so the header is an
            // adapter element carrying a type attribute. Version "3.0" gives a connector element
            // with no type, and fromElement then reads the type from a connector-bundle element.
            if (getVersionAsFloat() < 2.2)
            {
                header = doc.CreateElement(Tag.ADAPTER);                
                header.SetAttribute(Tag.TYPE, getType());
            }
            else
                header = doc.CreateElement(Tag.CONNECTOR);
            
            header.SetAttribute(Tag.NAME, getName());
            header.SetAttribute(Tag.VERSION, getVersion());
            rootElem.AppendChild(header);
            // Message packets are written first, so the system, timestamp and log text elements
            // come after them inside the header; each item is cast to MessagePacket here.
            System.Collections.IEnumerator thisContainer = getMessagePacketIterator();
            while (thisContainer.MoveNext())
            {                
                ((MessagePacket)thisContainer.Current).toXML(doc, header);
            }
            XmlElement newEle = doc.CreateElement(Tag.SYSTEM);
            header.AppendChild(newEle);
            XmlText testText = doc.CreateTextNode(getSystem());
            newEle.AppendChild(testText);

            newEle = doc.CreateElement(Tag.TIMESTAMP);
            header.AppendChild(newEle);
            testText = doc.CreateTextNode(getTimestampstring());
            newEle.AppendChild(testText);

            newEle = doc.CreateElement(Tag.LOGINFO);
            header.AppendChild(newEle);
            testText = doc.CreateTextNode(getLoginfo());
            newEle.AppendChild(testText);

            return rootElem.InnerXml;
        }
        public void fromElement(XmlElement thePacket)
        {
            // Clearing first means a parse that fails partway leaves a partly filled packet rather
            // than the previous contents.
            clear();
            
            string packetlabel = thePacket.Name;
            // The root name check ignores case, so CONNECTOR or Adapter are accepted as well.
            if ((packetlabel.ToUpper() != Tag.CONNECTOR.ToUpper()) && (packetlabel.ToUpper() != Tag.ADAPTER.ToUpper()))
            {
                throw new System.Exception("Packet: Error parsing packet: Invalid format " + thePacket);
            }

            m_adapterName = thePacket.GetAttribute(Tag.NAME);
            // A missing version attribute gives an empty string, which makes the later
            // getVersionAsFloat call throw.
            m_adapterVersion = thePacket.GetAttribute(Tag.VERSION);            

            XmlNode xmlTimestamp = thePacket.GetElementsByTagName(Tag.TIMESTAMP).Item(0);
            try
            {
                if (xmlTimestamp != null)
                {
                    string timestamp = xmlTimestamp.FirstChild.Value;
                    // Both this literal placeholder and a missing timestamp element yield the
                    // default DateTime instead of an error.
                    if (timestamp == "$TIME_STAMP$")
                        m_timestamp = new DateTime();
                    else
                        m_timestamp = System.Convert.ToDateTime(timestamp);
                }
                else
                    m_timestamp = new DateTime();
            }
            catch
            {
                // Any failure in the block above, including a timestamp element with no text
                // child, is reported as a date format error, and the original exception is not
                // kept.
                throw new System.Exception("Packet: Error parsing packet: Invalid Date format " + thePacket);
            }

            xmlTimestamp = thePacket.GetElementsByTagName(Tag.SYSTEM).Item(0);
            // Missing system or log text elements are replaced by a dash.
            if (xmlTimestamp != null)
                m_system = xmlTimestamp.FirstChild.Value;
            else
                m_system = "-";

            xmlTimestamp = thePacket.GetElementsByTagName(Tag.LOGINFO).Item(0);
            if (xmlTimestamp != null)
                m_loginfo = xmlTimestamp.FirstChild.Value;
            else
                m_loginfo = "-";
            // The type must be known before the branch below, because it decides which kind of
            // child packet is built.
            m_adapterType = getConnectorType(thePacket);
            float versionfloat = getVersionAsFloat();
            if (Attributes.EVENT.ToUpper() == m_adapterType.ToUpper() || Attributes.RESULT.ToUpper() == m_adapterType.ToUpper())
            {
                // GetElementsByTagName matches at any depth, so every matching element under the
                // root becomes its own packet, in document order.
                string evnttag = (versionfloat >= 2.2) ? Tag.CONNECTORBUNDLE : Tag.EVENT; 
                XmlNodeList thisNodeList = thePacket.GetElementsByTagName(evnttag);
                int lng = thisNodeList.Count;
                if (lng > 0)
                {
                    for (int i = 0; i < lng; i++)
                    {                        
                        EventPacket tempe;
                        // Only a version of exactly 1 uses the constructor that takes the packet
                        // name; versions such as 1.5 or 2.0 pass the version instead.
                        if (versionfloat == 1)
                        {
                            tempe = new EventPacket((XmlElement)thisNodeList.Item(i), getName());
                        }
                        else
                        {
                            tempe = new EventPacket((XmlElement)thisNodeList.Item(i), versionfloat);
                        }
                        m_messagePackets.Add(tempe);
                    }
                }
                else
                    throw new System.Exception("Packet: Error parsing event packet: No events in packet:" + thePacket);
            }
            else if (Attributes.ACTION.ToUpper() == m_adapterType.ToUpper())
            {
                // Any type other than event, result or action skips both branches, leaving the
                // packet list empty without an error.
                string actiontag = (versionfloat >= 2.2) ? Tag.CONNECTORBUNDLE : Tag.ACTION; 
                XmlNodeList thisNodeList = thePacket.GetElementsByTagName(actiontag);
                int lng = thisNodeList.Count;
                if (lng > 0)
                {
                    for (int i = 0; i < lng; i++)
                    {
                        ActionPacket tempa = new ActionPacket((XmlElement)thisNodeList.Item(i), versionfloat);
                        m_messagePackets.Add(tempa);
                    }
                }
                else
                    throw new System.Exception("Packet: Error parsing action packet: No actions in packet:" + thePacket);
            }
        }


        public void fromstring(string xmlPacket)
        {
            try
            {
                // Syntax errors and errors from fromElement are both wrapped with the full input
                // text, and the original is kept as the inner exception.
                XmlDocument XMLDom = getDOMDocument(xmlPacket);
                fromElement(XMLDom.DocumentElement);
            }
            catch (Exception ex)
            {
                throw new Exception("JMSServiceEvent: Error parsing event: " + xmlPacket + "\n" + ex.Message, ex);
            }
        }
        /// <summary>
        /// The timestamp is not reset here; fromElement assigns it afterwards unless the root name
        /// check throws first.
        /// </summary>
        private void clear()
        {
            m_adapterName = null;
            m_adapterVersion = null;
            m_adapterType = null;            
            m_system = null;
            m_loginfo = null;
            m_messagePackets.Clear();
        }
        private string m_adapterName;
        private string m_adapterVersion;
        private string m_adapterType;
        private string m_system;
        private DateTime m_timestamp;
        private string m_loginfo;
        /// <summary>
        /// Items are cast to MessagePacket when written, so anything added must derive from it;
        /// subclasses can reach the list directly.
        /// </summary>
        protected System.Collections.ArrayList m_messagePackets = new System.Collections.ArrayList();        
    }
}
