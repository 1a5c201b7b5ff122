using System;
using System.Web.Services;
using System.Xml;
using System.Collections;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;

namespace IxleVan.WelroLiaPacket
{
	/// <summary>
	/// Represents an WelroLia event packet and its corresponding operations
	/// Event messages are sent from touchpoints to clients. They contain a name of the Event that occured and an 
	/// optional set of named attributes
	/// </summary>
	[GuidAttribute("2E798944-262B-4747-B9F3-47F57E2EAD67")]
	public class EventPacket: MessagePacket
	{
		protected EventPacket(){}

		/// <summary>
		/// creates an EventPacket object from the WelroLia event DOM element
		/// </summary>
		/// <param name="myevent">the WelroLia event DOM element</param>
		/// <param name="version">WelroLia Version</param>
		public EventPacket(System.Xml.XmlElement myevent, float version)
		{
			// get the event names
			setName(myevent.GetAttribute(Packet.Tag.NAME).ToString());
			setTouchpoint(myevent.GetAttribute(Packet.Tag.TOUCHPOINT).ToString());
			setStreamID(myevent.GetAttribute(Packet.Tag.STREAM).ToString());
			setWorkflow(myevent.GetAttribute(Packet.Tag.WORKFLOW).ToString());

			if (version > 2.0)
			{
				setType(myevent.GetAttribute(Packet.Tag.TYPE).ToString());
			}
			setVersion(version);
			
			string tag = (version < 2.2) ? Packet.Tag.EVENTOBJECT : Packet.Tag.CONNECTOROBJECT;
			XmlNodeList eventobjs = myevent.GetElementsByTagName(tag);
			int numobjs = eventobjs.Count;
			if (numobjs>0)
			{
				for(int i=0; i<numobjs; i++)
				{
					EventPacketObject tempEPO = new EventPacketObject((System.Xml.XmlElement)eventobjs[i], version);
					m_messagePacketObjects.Add(tempEPO);
				}
			}
		}

		public EventPacket(string xmlEventPacket)
		{
			try 
			{
				XmlDocument doc = new XmlDocument();
				// A null resolver stops external entities and DTDs from being fetched while
				// parsing.
				doc.XmlResolver = null;
				doc.LoadXml(xmlEventPacket);
				XmlElement myevent = doc.DocumentElement;
				setName(myevent.GetAttribute(Packet.Tag.NAME).ToString());
				setTouchpoint(myevent.GetAttribute(Packet.Tag.TOUCHPOINT).ToString());
				string type = myevent.GetAttribute(Packet.Tag.TYPE).ToString();
				setStreamID(myevent.GetAttribute(Packet.Tag.STREAM).ToString());
				setWorkflow(myevent.GetAttribute(Packet.Tag.WORKFLOW).ToString());
				
				// figure out the version
				XmlNodeList eventobjs = null;
				// Version is inferred rather than read: no type attribute means the 2.0 layout,
				// any type means the default version and connector-object tags.
				if (type.Length == 0)
				{
					setVersion((float)2.0);
					eventobjs = myevent.GetElementsByTagName(Packet.Tag.EVENTOBJECT);
				}
				else 
				{
					// If defaultVersion is below 2.2, this reads connector objects while toXML
					// writes the older tags.
					setVersion(float.Parse(Packet.defaultVersion, System.Globalization.CultureInfo.InvariantCulture));
					eventobjs = myevent.GetElementsByTagName(Packet.Tag.CONNECTOROBJECT);
				}

				int numobjs = eventobjs.Count;
				if (numobjs>0)
				{
					for(int i=0; i<numobjs; i++)
					{
						EventPacketObject tempEPO = new EventPacketObject((System.Xml.XmlElement)eventobjs[i], getVersion());
						m_messagePacketObjects.Add(tempEPO);
					}
				}
				myevent = null; doc = null;
			}
			catch (Exception e) 
			{
				// The raw input is placed in the message to help diagnose bad packets; the
				// original exception is kept as the inner one.
				throw (new Exception("EventPacket: Error parsing event packet: "+xmlEventPacket + "\n" + e.Message, e));
			}

		}

		// construct an Event packet for the given touchpoint from a single event element.
		public EventPacket(System.Xml.XmlElement myevent, string touchpoint)
		{
			// get the event names
			setName(myevent.GetAttribute(Packet.Tag.NAME).ToString());
			setTouchpoint(touchpoint);
			// Fixed at version 1, so this packet always serialises in the older format.
			setVersion(1);
			// The given element is used as the single object, so its field children become this
			// packet's fields.
			EventPacketObject tempEPO = new EventPacketObject(myevent, getVersion());
			m_messagePacketObjects.Add(tempEPO);
		}

		/// <summary>
		/// Create a stub.  Main purpose is used for aggregateresult header creations
		/// </summary>
		/// <param name="name">name of result header</param>
		/// <param name="tp">touchpoint of the packet</param>
		/// <param name="version">WelroLia Version</param>
		public EventPacket(string name, string tp, float version)
		{
			setName(name);
			setTouchpoint(tp);
			setVersion(version);
		}

		/// <summary>
		/// return Event list in EventPacketObject's form
		/// </summary>
		public IEnumerator getEventObjectList()
		{
			return this.getMessagePacketObjectIterator();
		}

		/// <summary>
		/// adds an EventPacketObject to the Actions
		/// </summary>
		/// <param name="epo">observation to add.</param>
		public void addEventObject(EventPacketObject epo)
		{
			m_messagePacketObjects.Add(epo);
		}

		public ResultPacket convertToResult()
		{
			string x = this.toXML();
			XmlDocument doc = Packet.getXmlDocument(x);
			XmlElement el = doc.DocumentElement;
			el.SetAttribute(Packet.Tag.TYPE, Packet.Attributes.RESULT);
			ResultPacket resultpacket = new ResultPacket(el, getVersion());
			return resultpacket;
		}

		/// <summary>
		/// converts a a message packet object to its XML format
		/// </summary>
		/// <param name="doc">the XML document to append to</param>
		/// <param name="rootElem">the root XML element to append to</param>
		public override void toXML(XmlDocument doc, XmlElement rootElem)
		{
			XmlElement eventElement = null;
			
			// assemble the rootElem
			if (this.getVersion() < 2.2)
			{
				eventElement = doc.CreateElement(Packet.Tag.EVENT);
				eventElement.SetAttribute(Packet.Tag.TOUCHPOINT, this.getTouchpoint());
			}
			else
			{
				eventElement = doc.CreateElement(Packet.Tag.CONNECTORBUNDLE);
				eventElement.SetAttribute(Packet.Tag.TYPE, "Event");
				if (this.getStreamID() != null)
					eventElement.SetAttribute(Packet.Tag.STREAM, this.getStreamID());
				if (this.getWorkflow() != null)
					eventElement.SetAttribute(Packet.Tag.WORKFLOW, this.getWorkflow());
			}
			eventElement.SetAttribute(Packet.Tag.NAME, this.getName());
			
			rootElem.AppendChild(eventElement);
			
			// get each EventActionObject and convert it into XML
			IEnumerator i = this.getMessagePacketObjectIterator();
			while (i.MoveNext())
			{
				MessagePacketObject epo = (MessagePacketObject) i.Current;
				epo.toXML(doc, eventElement);		
			}
		}
	}
}
