using System.Web.Services;
using System.Xml;
using System.Collections;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;

namespace IxleVan.WelroLiaPacket
{
	/// <summary>
	/// Represents an WelroLia event (object is within)
	/// </summary>
	[GuidAttribute("E024B6F8-459D-4b02-A4D5-CFE399DA7463")]
	public class EventPacketObject : MessagePacketObject
	{	
		/// <summary>
		/// Fixed message key kept as given.
		/// </summary>
		public static string ERR_ACCESS_REPOSITORY = "service.jms.JMSServiceEvent.ERR_ACCESS_REPOSITORY";	

		#region Constructor
		protected EventPacketObject(){}

		public EventPacketObject(System.Xml.XmlElement eventobj, float version)
		{
			setName(eventobj.GetAttribute(Packet.Tag.NAME).ToString());
			setVersion(version);

			XmlNodeList eventFields = eventobj.GetElementsByTagName(Packet.Tag.FIELD);
			int numFields = eventFields.Count;
			if (numFields>0)
			{
				for(int i=0;i<numFields;i++)
				{
					// A bad field throws and aborts the whole packet parse.
					PacketField fld = new PacketField((System.Xml.XmlElement)eventFields[i]);
					m_fields.Add(fld);
				}
			}
		}

		public EventPacketObject(string name, float version)
		{			
			setName(name);
			setVersion(version);
		}
		#endregion

		#region Member Functions

		/// <summary>
		/// converts eventpacket object into XML
		/// </summary>
		/// <param name="doc">XML document</param>
		/// <param name="rootElem">the root element of XML document</param>
		public override void toXML(XmlDocument doc, XmlElement rootElem)
		{
			XmlElement eventElement = doc.CreateElement(
				(getVersion() < 2.2) ? 
				Packet.Tag.EVENTOBJECT : 
				Packet.Tag.CONNECTOROBJECT); 
			eventElement.SetAttribute(Packet.Tag.NAME, this.getName());

			rootElem.AppendChild(eventElement);

			// get each EventActionField and convert it into XML
			IEnumerator i = this.getFieldIterator();
			while (i.MoveNext())
			{
				PacketField epf = (PacketField) i.Current;
				epf.toXML(doc, eventElement);
			}
		}

		#endregion
	}
}
