using System;
using System.Web.Services;
using System.Xml;
using System.Collections;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;

namespace IxleVan.WelroLiaPacket
{
	/// <summary>
	/// Summary description for MessagePacket.
	/// </summary>
	[GuidAttribute("636830D3-9036-4671-9659-40AFE629F8AA")]	
	public abstract class MessagePacket
	{
		#region Member Variables
		// the Touchpoint to send the action to
		protected string m_PacketName = "";
		/// <summary>
		/// Streams and workflows start empty rather than null so the Trim checks in their getters
		/// do not throw; setting them to null later would break those getters.
		/// </summary>
		protected string m_PacketTouchpoint = "";
		protected string m_PacketType = "";
		protected string m_PacketStreamID = "";
		protected string m_PacketWorkflow = "";
		/// <summary>
		/// Numeric version selects the XML layout: below 2.2 uses the older element names, 2.2 and
		/// above uses connector bundles.
		/// </summary>
		protected float m_PacketVersion;

		// array of EventActionObject objects
		protected ArrayList m_messagePacketObjects = new ArrayList();
		#endregion

		#region Member Functions

		public string getName() { return m_PacketName; }
		public string getTouchpoint() { return m_PacketTouchpoint; }
		public void setName(string newName) { m_PacketName = newName; }
		public void setTouchpoint(string newTP) { m_PacketTouchpoint = newTP; }
		
		public IEnumerator getMessagePacketObjectIterator()
		{
			return m_messagePacketObjects.GetEnumerator();
		}

		/**
		* returns the type of the event  
		* @return string - event type
		*/
		public string getType()
		{
			if (m_PacketType == null) return "";
			return m_PacketType;
		}


		/**
		* sets the type of the event  
		* @param type - event type
		*/
		public void setType(string type)
		{
			m_PacketType = type;
		}

		/**
		* returns the version of the event  
		* @return float - event version
		*/
		public float getVersion()
		{
			return m_PacketVersion;
		}


		/**
		* sets the version of the event 
		* @param version - event version
		*/
		public void setVersion(float version)
		{
			m_PacketVersion = version;
		}

		/**
		 * sets the StreamID of the Connector Message if it is an element in a ConnectorBundle
		 */  
		public void setStreamID(string id) 
		{ 
			m_PacketStreamID = id;
		}
		
		/**
		 * gets the StreamID of the Connector Message if it is an element in a ConnectorBundle
		 */  
		public string getStreamID() 
		{ 
			// Blank or whitespace-only IDs are reported as null so toXML leaves the attribute off.
			if (m_PacketStreamID.Trim() == "")
				return null;
			return m_PacketStreamID;
		}
		
		/**
		 * sets the workflow of the Connector Message if it has one
		 */ 
		public void setWorkflow(string guid) 
		{
			m_PacketWorkflow = guid;
		}
		
		/**
		 * gets the workflow of the Action Message if it has one
		 */  
		public string getWorkflow() 
		{ 
			// Same rule as the stream ID: whitespace-only means no workflow.
			if (m_PacketWorkflow.Trim() == "")
				return null;
			return m_PacketWorkflow;
		}

		/// <summary>
		/// Converts the the object into the XML representation for an WelroLia message packet
		/// </summary>
		/// <returns>Packet message in XML</returns>
		public string toXML()
		{
			XmlImplementation impl = new XmlImplementation();
			XmlDocument doc = impl.CreateDocument();
			// A throwaway wrapper element; only its inner XML is returned, so the result is the
			// packet element without this wrapper.
			XmlElement rootElement = doc.CreateElement(null, "Temp", null);

			toXML(doc, rootElement);
			return rootElement.InnerXml;
		}

		/**
		* converts the action object into XML format
		*/
		public abstract void toXML(XmlDocument doc, XmlElement rootElem);
		
		#endregion		
	}
}
