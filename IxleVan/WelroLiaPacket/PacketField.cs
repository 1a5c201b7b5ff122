using System;
using System.Xml;
using System.Runtime.InteropServices;
using System.Runtime.CompilerServices;

namespace IxleVan.WelroLiaPacket
{
	/// <summary>
	/// Represents an WelroLia message field (name/value pair)
	/// </summary>
	[GuidAttribute("80B987CD-FFAA-40c6-8A43-75488A5083F5")]
	public class PacketField
	{
		/// <summary>
		/// Index in this array is the numeric field type, so the order must match the constants
		/// below; fieldTypeToString and stringToFieldType both rely on it.
		/// </summary>
		private static string[] FieldDataTypeStrings = 
		  {"Unspecified","Boolean","DateTime","Integer","Real","String"};

		// mapping of field types to numbers
		private static int UNSPECIFIED = 0;
		private static int BOOLEAN = 1;
		private static int DATETIME = 2;
		private static int INTEGER = 3;
		private static int REAL = 4;
		private static int STRING = 5;

		private string m_name;
		private string m_value;
		/// <summary>
		/// Defaults to Unspecified until a type attribute is read or set.
		/// </summary>
		private int m_type = UNSPECIFIED;

		/**
		* creates a PacketField from a message DOM element
		**/		
		public PacketField(XmlElement field)
		{
			this.setName(field.GetAttribute(Packet.Tag.NAME));
			this.setType(field.GetAttribute(Packet.Tag.TYPE));
			XmlNode value = field.FirstChild;
			if (value != null)
			{
				string valueStr = value.Value;
				if (this.getType() == DATETIME)
				{
					try
					{
						// The value is kept as the raw text; no date parsing is done here, so a
						// malformed date is not rejected.
						valueStr = value.Value.ToString();
					}
					catch 
					{
						throw new Exception("Parsing exception: Invalid Datetime field in packet");
					}
				}
				// Only the first child node is read, so a value split across several text or CDATA
				// nodes keeps just its first part.
				setValue(valueStr);
			}
			else if (this.getType() == STRING ||
					 this.getType() == UNSPECIFIED)
				setValue("");
			else
				throw new Exception("Parsing exception: no value specified for non-string field");
		}

		/**
		* creates a PacketField with given name, value and type. 
		* @param name - name of the packet field
		* @param value - value of the packet field
		* @param type - type of the packet field
		**/
		public PacketField(string name, string value, string type)
		{
			this.setName(name);
			this.setValue(value);
			this.setType(type);
		}

		/**
		* converts a packetFieldType constant into a String
		* @param fieldType - the packetFieldType constant
		**/
		public static string fieldTypeToString(int fieldType)
		{
			// No range check: a type outside 0..5 throws IndexOutOfRangeException.
			return FieldDataTypeStrings[fieldType];
		}

		/**
		* converts a string into a packetFieldType constant 
		* @param String - the packetFieldType as a string
		**/
		public static int stringToFieldType(string fieldString)
		{
			int total = FieldDataTypeStrings.Length;
			for (int i = 0; i < total; i++)
			{
				// Comparison ignores case, so "integer" and "INTEGER" both map to 3. A null
				// fieldString throws here.
				if (FieldDataTypeStrings[i].ToUpper().Equals(fieldString.ToUpper()))
				{
					return i;
				}
			}
			// Unknown or empty type names fall back to Unspecified rather than failing.
			return UNSPECIFIED;
		}

		/**
		* sets the value of the field  
		* @param val - the value of the packet field
		*/
		public void setValue(string val)
		{
			this.m_value = val;
		}

		/**
		* returns the value of the field  
		* @return string - the value of the packet field
		*/
		public string getValue()
		{
			return this.m_value;
		}

		/**
		* gets the packet field's type as a string 
		* @return string - the packet field type as a string
		*/
		public string getTypeAsString()
		{
			return fieldTypeToString(this.m_type);
		}

		/**
		* returns the type of the packet field  
		* @return interger - the type of the field
		*/
		public int getType()
		{
			return this.m_type;
		}

		/**
		* sets the type of the field 
		* @param type - the type of the packet field in integer
		*/
		public void setType(int type)
		{
			this.m_type = type;
		}

		/**
		* sets the type of the field 
		* @param type- the type of the packet field in string
		*/
		public void setType(string type)
		{
			this.m_type = stringToFieldType(type);
		}

		/**
		* sets the name of the field  
		* @param name - the name of the packet field
		*/
		public void setName(string name)
		{
			this.m_name = name;
		}

		/**
		* returns the name of the field  
		* @return string - the name of the packet field
		*/
		public string getName()
		{
			return this.m_name;
		}

		/**
		* converts the packet field into XML format
		* @param doc - the XML document
		* @param rootElem - the root XML element
		*/
		public void toXML(XmlDocument doc, XmlElement rootElem)
		{
			XmlElement fieldElement = doc.CreateElement(Packet.Tag.FIELD);
			rootElem.AppendChild(fieldElement);
			// Type is written by name, so an int type outside 0..5 makes this throw.
			fieldElement.SetAttribute(Packet.Tag.TYPE, this.getTypeAsString());
			fieldElement.SetAttribute(Packet.Tag.NAME, this.getName());
			XmlText textNode = doc.CreateTextNode(this.getValue());
			fieldElement.AppendChild(textNode);
		}
	}
}
