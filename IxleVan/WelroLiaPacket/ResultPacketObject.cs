/*
 * Holds a named set of fields read from, or written to, one object element of a packet. The
 * reading constructor collects every field element below the given element, and toXML writes the
 * fields back under an element whose name depends on the version.
 */
using System;
using System.Xml;
using System.Runtime.InteropServices;

namespace IxleVan.WelroLiaPacket
{       
    [Guid("C6234C1A-B2D2-4aa2-A5E6-5D7A23BEE23F")]
    public class ResultPacketObject : MessagePacketObject
    {
        public ResultPacketObject(XmlElement actionobj, float version)
        {
            setName(actionobj.GetAttribute(Packet.Tag.NAME));
            setVersion(version);        
            // Field elements are matched at any depth, not only among direct children.
            XmlNodeList fields = actionobj.GetElementsByTagName(Packet.Tag.FIELD);
            int lng = fields.Count;
            if (lng > 0)
            {
                for (int i = 0; i < lng; i++)
                {
                    try
                    {                       
                        // A field that fails to parse is dropped silently, so the object keeps
                        // only the fields that did parse.
                        PacketField tempf = new PacketField((XmlElement)fields.Item(i));
                        m_fields.Add(tempf);
                    }
                    catch
                    {
                    }
                }
            }        
        }
        public ResultPacketObject(string name, float version)
        {            
            setName(name);
            setVersion(version); 
        }

        
        public override void toXML(XmlDocument doc, XmlElement rootElem)
        {
            // Below version 2.2 the element is action-object, otherwise connector-object, and the
            // version itself is not written.
            XmlElement actionobj = doc.CreateElement((getVersion() < 2.2) ? Packet.Tag.ACTIONOBJECT : Packet.Tag.CONNECTOROBJECT);
            actionobj.SetAttribute(Packet.Tag.NAME, getName());
            rootElem.AppendChild(actionobj);
            System.Collections.IEnumerator fields = getFieldIterator();
            while (fields.MoveNext())
            {
                PacketField tempf = (PacketField)fields.Current;
                tempf.toXML(doc, actionobj);
            }
        }

    }

    
}
