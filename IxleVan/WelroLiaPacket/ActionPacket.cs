using System;
using System.Web.Services;
using System.Xml;
using System.Collections;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;

namespace IxleVan.WelroLiaPacket
{
	/// <summary>
	/// Represents an WelroLia action packet and its corresponding operations
	/// Action messages are sent from clients to touchpoints.  
	/// They contain a name of the Action to perform and an optional set of named attributes
	/// </summary>
	[GuidAttribute("6892E0EC-186B-456a-92F1-9B2E70A059E6")]	
	public class ActionPacket: MessagePacket
	{
		public ActionPacket(System.Xml.XmlElement action, float version)
		{
			// get the event names
			setName(action.GetAttribute(Packet.Tag.NAME).ToString());
			setTouchpoint(action.GetAttribute(Packet.Tag.TOUCHPOINT).ToString());
			setVersion(version);
			setStreamID(action.GetAttribute(Packet.Tag.STREAM).ToString());
			setWorkflow(action.GetAttribute(Packet.Tag.WORKFLOW).ToString());

			// Must match the tag chosen in ActionPacketObject.toXML for the same version, or a
			// round trip loses its objects.
			string tag = (version < 2.2) ? Packet.Tag.ACTIONOBJECT : Packet.Tag.CONNECTOROBJECT; 
			// GetElementsByTagName searches all descendants, not just direct children.
			XmlNodeList eventobjs = action.GetElementsByTagName(tag);
			int numobjs = eventobjs.Count;
			if (numobjs>0)
			{
				for(int i=0; i<numobjs; i++)
				{
					ActionPacketObject tempobj = new ActionPacketObject((System.Xml.XmlElement)eventobjs[i], version);
					m_messagePacketObjects.Add(tempobj);
				}
			}
		}

		public ActionPacket(string name, string tp, float version)
		{
			setName(name);
			setTouchpoint(tp);
			setVersion(version);
		}

		/**
		 * adds an ActionPacketObject to the Action
		 * @param apo - the ActionPacketObject to add.
		 */
		public void addActionObject(ActionPacketObject apo)
		{
			m_messagePacketObjects.Add(apo);
		}

		public EventPacket convertToEvent()
		{
			// Conversion goes through serialised XML, so the new packet holds fresh copies of
			// objects and fields.
			string x = this.toXML();
			XmlDocument doc = Packet.getXmlDocument(x);
			XmlElement el = doc.DocumentElement;
			// Type only affects parsing in the target constructor when the version is above 2.0.
			el.SetAttribute(Packet.Tag.TYPE, Packet.Attributes.EVENT);
			EventPacket evp = new EventPacket(el, getVersion());
			// Below 2.2 the objects are written as action-object elements, which the event parser
			// does not read, so they are read here.
			if (getVersion() < 2.2)
				foreach (XmlElement obj in el.GetElementsByTagName(Packet.Tag.ACTIONOBJECT))
					evp.addEventObject(new EventPacketObject(obj, getVersion()));
			return evp;
		}

		public ResultPacket convertToResult()
		{
			string x = this.toXML();
			XmlDocument doc = Packet.getXmlDocument(x);
			XmlElement el = doc.DocumentElement;
			el.SetAttribute(Packet.Tag.TYPE, Packet.Attributes.RESULT);
			ResultPacket epacket = new ResultPacket(el, getVersion());
			if (getVersion() < 2.2)
				foreach (XmlElement obj in el.GetElementsByTagName(Packet.Tag.ACTIONOBJECT))
					epacket.addResultObject(new ResultPacketObject(obj, getVersion()));
			return epacket;
		}

		/// <summary>
		/// converts a the message object into its XML format
		/// </summary>
		/// <param name="doc">XML document</param>
		/// <param name="rootElem">root element</param>
		public override void toXML(XmlDocument doc, XmlElement rootElem)
		{
			XmlElement actionElement = null;
			
			// assemble the rootElem
			if (this.getVersion() < 2.2)
			{
				actionElement = doc.CreateElement(Packet.Tag.ACTION);
				actionElement.SetAttribute(Packet.Tag.TOUCHPOINT, this.getTouchpoint());
			}
			else
			{
				actionElement = doc.CreateElement(Packet.Tag.CONNECTORBUNDLE);
				// Only the bundle format carries a type; the older format tells packets apart by
				// element name.
				actionElement.SetAttribute(Packet.Tag.TYPE, "Action");
				if (this.getStreamID() != null)
					actionElement.SetAttribute(Packet.Tag.STREAM, this.getStreamID());
				if (this.getWorkflow() != null)
					actionElement.SetAttribute(Packet.Tag.WORKFLOW, this.getWorkflow());
			}
			// Name is set after the branch so both formats carry it.
			actionElement.SetAttribute(Packet.Tag.NAME, this.getName());
			
			rootElem.AppendChild(actionElement);
			
			// get each EventActionObject and convert it into XML
			IEnumerator i = this.getMessagePacketObjectIterator();
			while (i.MoveNext())
			{
				MessagePacketObject epo = (MessagePacketObject) i.Current;
				epo.toXML(doc, actionElement);		
			}
		}
	}
}
