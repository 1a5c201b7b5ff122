using System;
using System.Web.Services;
using System.Xml;
using System.Collections;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;

namespace IxleVan.WelroLiaPacket
{
	/// <summary>
	/// Represents an WelroLia action (object is within)
	/// </summary>
	[GuidAttribute("683FDA86-BFB5-43e5-9459-1D947B0DD65A")]	
	public abstract class MessagePacketObject
	{
		#region Member Variables
		protected string m_name;
		protected float m_version;

		// array of EventActionField objects
		protected ArrayList m_fields = new ArrayList();
		#endregion

		#region Member Functions

		public void setName(string newName) 
		{ 
			m_name = newName;
		}
		public string getName() 
		{
			return m_name;
		}

		public void setVersion(float version)
		{
			m_version = version;
		}

		public float getVersion()
		{
			return m_version;
		}

		/// <summary>
		/// returns the iterator over the field objects in the message object
		/// </summary>
		/// <returns>An Array iterator over the field objects in the messageobject</returns>
		public IEnumerator getFieldIterator()
		{
			return m_fields.GetEnumerator() ;
		}

		public int getFieldCount() 
		{
			return m_fields.Count;
		}

		/// <summary>
		/// adds a field to the message object
		/// </summary>
		/// <param name="name">name of the packet field</param>
		/// <param name="value">value of the packet field</param>
		/// <param name="type">type of the packet field</param>
		public void addField(string name, string value, string type){
			// The type string is mapped to a type number by PacketField; unknown names become
			// Unspecified.
			m_fields.Add(new PacketField(name, value, type));
		}
		#endregion

		/// <summary>
		/// Writes the message packet object into its XML represenation
		/// </summary>
		/// <param name="doc">the XML document</param>
		/// <param name="rootElem">the root XML eleement</param>
		public abstract void toXML(XmlDocument doc, XmlElement rootElem);

	}
}
