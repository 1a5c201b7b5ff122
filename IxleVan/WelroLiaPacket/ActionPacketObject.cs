using System;
using System.Xml;
using System.Collections;
using System.Web.Services;
using System.Runtime.InteropServices; 
using System.Runtime.CompilerServices;

namespace IxleVan.WelroLiaPacket
{
	/// <summary>
	/// Represents an WelroLia action (object is within)
	/// </summary>
	[GuidAttribute("25A80B47-75E8-45f8-99B2-9E309ECCF780")]	

	public class ActionPacketObject : MessagePacketObject
	{		
		#region Constructor

		public ActionPacketObject(String name, float version)
		{
			// set the action object name
			setName(name);
			setVersion(version);
		}

		/// <summary>
		/// Fields are gathered from all descendants, so nested elements with the field tag are
		/// included too.
		/// </summary>
		public ActionPacketObject(System.Xml.XmlElement actionobj, float version)
		{
			setName(actionobj.GetAttribute(Packet.Tag.NAME).ToString());
			setVersion(version);

			XmlNodeList actionFields = actionobj.GetElementsByTagName(Packet.Tag.FIELD);
			int numFields = actionFields.Count;
			if (numFields>0)
			{
				for(int i=0;i<numFields;i++)
				{
					try
					{
						PacketField fld = new PacketField((System.Xml.XmlElement)actionFields[i]);
						m_fields.Add(fld);
					}
					catch (Exception e)
					{
						throw new Exception("ActionPacketObject: Error parsing field: " + e.Message, e);
					}
				}
			}
		}
		#endregion


		#region Member Functions

		/// <summary>
		/// converts a a message packet object to its XML format
		/// </summary>
		/// <param name="doc">the XML document to append to</param>
		/// <param name="rootElem">the root XML element to append to</param>
		public override void toXML(XmlDocument doc, XmlElement rootElem)
		{
			// Element name depends on the version in the same way as the enclosing packet, so
			// parent and child versions should agree.
			XmlElement actionElement = doc.CreateElement(
				(getVersion() < 2.2) ? 
					Packet.Tag.ACTIONOBJECT : 
					Packet.Tag.CONNECTOROBJECT); 
			actionElement.SetAttribute(Packet.Tag.NAME, this.getName());

			rootElem.AppendChild(actionElement);
			
			IEnumerator i = this.getFieldIterator();
			while (i.MoveNext())
			{
				PacketField epf = (PacketField) i.Current;
				epf.toXML(doc, actionElement);
			}
		}


		#endregion
	}
}
