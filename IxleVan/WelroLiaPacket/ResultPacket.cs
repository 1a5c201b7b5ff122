using System;
using System.Web.Services;
using System.Xml;
using System.Collections;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;

namespace IxleVan.WelroLiaPacket
{
	/// <summary>
	/// Represents an WelroLia result packet and its corresponding operations.
	/// Result messages are sent from touchpoints to clients. They are the result of a client action request and 
	/// describe the result of the Action.  
	/// </summary>
	[GuidAttribute("DA97B126-81D0-48ca-8F75-0E69CC965BAD")]		
	public class ResultPacket: MessagePacket
	{
		public ResultPacket(System.Xml.XmlElement myevent, float version)
		{
			// get the event names
			setName(myevent.GetAttribute(Packet.Tag.NAME));
			setTouchpoint(myevent.GetAttribute(Packet.Tag.TOUCHPOINT));
			// Type attribute is only read for versions above 2.0, so for 2.0 and below the type
			// stays empty.
			if (version>2.0)
			{
				setType(myevent.GetAttribute(Packet.Tag.TYPE));
			}
			setVersion(version);

			string tag = (version < 2.2) ? Packet.Tag.EVENTOBJECT : Packet.Tag.CONNECTOROBJECT;
			XmlNodeList resultobjs = myevent.GetElementsByTagName(tag);
			int numobjs = resultobjs.Count;
			if (numobjs>0)
			{
				for(int i=0; i<numobjs; i++)
				{
					ResultPacketObject tempEPO = new ResultPacketObject((System.Xml.XmlElement)resultobjs.Item(i), version);
					m_messagePacketObjects.Add(tempEPO);
				}
			}
		}

		/// <summary>
		/// converts a a message packet object to its XML format
		/// </summary>
		/// <param name="doc">the XML document to append to</param>
		/// <param name="rootElem">the root XML element to append to</param>
		public override void toXML(XmlDocument doc, XmlElement rootElem)
		{
			XmlElement resultElement = null;
			
			// assemble the rootElem
			if (this.getVersion() < 2.2)
			{
				// Results below 2.2 use the action element name, not an event or result tag.
				resultElement = doc.CreateElement(Packet.Tag.ACTION);
				resultElement.SetAttribute(Packet.Tag.TOUCHPOINT, this.getTouchpoint());
			}
			else
			{
				resultElement = doc.CreateElement(Packet.Tag.CONNECTORBUNDLE);
				// Stream and workflow are not written for results, so they are lost when a result
				// is serialised.
				resultElement.SetAttribute(Packet.Tag.TYPE, "Result");
			}
			resultElement.SetAttribute(Packet.Tag.NAME, this.getName());
			
			rootElem.AppendChild(resultElement);
			
			// get each EventActionObject and convert it into XML
			IEnumerator i = this.getMessagePacketObjectIterator();
			while (i.MoveNext())
			{
				MessagePacketObject mpo = (MessagePacketObject) i.Current;
				mpo.toXML(doc, resultElement);		
			}
		}

		/// <summary>
		/// Adds a ResultObject to the result message packet
		/// </summary>
		/// <param name="epo">The ResultObject to add</param>
		public void addResultObject(ResultPacketObject epo)
		{
			m_messagePacketObjects.Add(epo);
		}

	}
}
