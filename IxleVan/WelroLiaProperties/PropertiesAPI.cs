using System;
using System.Xml;
using System.IO;
using System.Collections;

namespace IxleVan.WelroLiaProperties {
	/// <summary>
	/// Summary description for Properties.
	/// </summary>
	public class Property
	{
		private string m_propertyName;
		private string m_propertyValue;
		private string m_propertyType;

		///<summary>
		/// creates an empty Property
		///</summary>
		public Property()
		{
			m_propertyName = "";
			m_propertyValue = "";
			m_propertyType = "";
		}

		///<summary>
		/// creates a Property with a given Name
		///</summary>
		public Property(string PropertyName)
		{
			m_propertyName = PropertyName;
			m_propertyValue = "";
			m_propertyType = "";
		}

		///<summary>
		/// creates a property with a given Name, Type, and Value
		///</summary>
		public Property(string PropertyName, string PropertyType, string PropertyValue)
		{
			m_propertyName = PropertyName;
			m_propertyValue = PropertyValue;
			m_propertyType = PropertyType;
		}

		///<summary>
		/// returns the property's name
		///</summary>
		public string GetPropertyName()
		{
			return m_propertyName;
		}
        
		///<summary>
		/// returns the property's value
		///</summary>
		public string GetPropertyValue()
		{			
			return m_propertyValue;
		}

		///<summary>
		/// returns the property's type
		///</summary>
		public string GetPropertyType()
		{			
			return m_propertyType;
		}
        
		///<summary>
		/// sets the property's name
		///</summary>
		public void SetPropertyName(string PropertyName)
		{
			m_propertyName = PropertyName;
		}

		///<summary>
		/// sets the property's value
		///</summary>
		public void SetPropertyValue(string PropertyValue)
		{
			m_propertyValue = PropertyValue;
		}

		///<summary>
		/// sets the property's type
		///</summary>
		public void SetPropertyType(string PropertyType)
		{
			m_propertyType = PropertyType;
		}
    
	}

	public class PropertiesAPI
	{
		/**
		 * Properties memebers.
		 */
		protected ArrayList m_properties = new ArrayList();
		private const string PROP_FILE_HEADER = "properties";
		private string m_path;

		///<summary>
		/// Create the properties API and initialize the propeties
		///</summary> 
		public PropertiesAPI()
		{
			XmlDocument doc_properties = new XmlDocument();
			// Path is relative to the current working directory, so a change in working directory
			// points at a different file.
			m_path = System.IO.Path.GetFullPath(".") + "\\cfg\\dotnet_properties.xml";
			if (!System.IO.Directory.Exists(".\\cfg"))
			{
				System.IO.Directory.CreateDirectory(".\\cfg");
			}
			if (!(System.IO.File.Exists( m_path)))
			{
				StreamWriter sw = System.IO.File.CreateText(m_path);
				// Seeds a minimal valid document so the Load below does not fail on a first run.
				sw.Write("<properties/>");
				sw.Close();
			}
			doc_properties.Load(m_path);
			ReadProperties(doc_properties);
		}

		// persist properties.
		private void WriteProperties()
		{
			XmlDocument doc_properties = new XmlDocument();

			Property newProp;		
			IEnumerator propIterator = m_properties.GetEnumerator();
			
			XmlElement propModel = doc_properties.CreateElement(PROP_FILE_HEADER);
			doc_properties.AppendChild(propModel);
			while (propIterator.MoveNext())
			{
				newProp = (Property) propIterator.Current;
				propModel = doc_properties.CreateElement("property");
				propModel.SetAttribute("name" , newProp.GetPropertyName());
				propModel.SetAttribute("type", newProp.GetPropertyType());
				propModel.InnerText = newProp.GetPropertyValue();
				// The root element was just appended as "properties", so this lookup finds it;
				// renaming PROP_FILE_HEADER would break it.
				doc_properties.SelectSingleNode("//properties").AppendChild(propModel);
			}

			// The whole file is rewritten on each change; only the properties held in memory
			// survive.
			StreamWriter sw = File.CreateText(m_path);
			sw.Write(doc_properties.InnerXml);
			sw.Close();
		}

		// initialize m_propertyList from XML file.
		private void ReadProperties(XmlDocument doc_properties)
		{	
			m_properties.Clear();
			Property newProp;
			XmlNodeList propertyElements = doc_properties.GetElementsByTagName("property");
			XmlElement property;

			int count = propertyElements.Count;

			for (int idx = 0; idx < count; idx++)
			{
				property = (XmlElement)propertyElements.Item(idx);
				newProp = new Property(property.GetAttribute("name"), property.GetAttribute("type"), 
					property.InnerText);
				m_properties.Add(newProp);			
			}
		}

		///<summary>
		/// sets the value of a property in the property file.  If the propertyname does not exist, 
		/// the property will be added to the list of properties.
		///</summary>
		public void SetProperty( string PropertyName, string PropertyType, string PropertyValue)
		{
			Property p;
			Property newProp = new Property();
			IEnumerator x = m_properties.GetEnumerator();
			bool found = false;
			while (x.MoveNext())
			{
				p = (Property) x.Current;
				if (PropertyName == p.GetPropertyName())
				{
					// Remove then Add moves the entry to the end of the list, so the file order
					// changes on update. The loop breaks right after changing the list, before the
					// enumerator is advanced again, which would throw.
					m_properties.Remove(p);
					p.SetPropertyValue( PropertyValue);
					p.SetPropertyType(PropertyType);
					m_properties.Add(p);
					found = true;
					break;
				}
			}
			if (!found)
			{
				newProp = new Property( PropertyName, PropertyType, PropertyValue);
				m_properties.Add(newProp);
			}
			// Every set persists at once, even when nothing was found to replace.
			WriteProperties();
		}
        
		///<summary>
		/// removes a property from the property list and the properties file; throws an exception if 
		/// the given property does not exist
		///</summary>
		public void RemoveProperty (string PropertyName) 
		{
			Property p;
			IEnumerator x = m_properties.GetEnumerator();
			bool found = false;
			while (x.MoveNext())
			{
				p = (Property) x.Current;
				if (PropertyName == p.GetPropertyName())
				{
					m_properties.Remove(p);
					found = true;
					// Written before the break so the file matches the list; the break also keeps
					// the altered enumerator from being advanced.
					WriteProperties();
					break;
				}
			}
			if (!found)
				throw(new Exception ("Property name '" + PropertyName + "' does not exist in property file."));

		}
        
		///<summary>
		/// returns the value of a property defined in the properties file; returns null if the property is not 
		/// present in the Properties File;
		///</summary>
		public string GetPropertyValue(string PropertyName)
		{
			string propValue=null;
			Property p;
			IEnumerator x = m_properties.GetEnumerator();
			while (x.MoveNext())
			{
				p = (Property) x.Current;
				if (PropertyName == p.GetPropertyName())
				{
					// No break, so with duplicate names the last match wins. Names are compared
					// case-sensitively.
					propValue = p.GetPropertyValue();
				}
			}
			return propValue;
		}

		///<summary>
		/// returns an enumerator to a list of the properties.
		///</summary>		
		public IEnumerator getPropertyIterator()
		{
			return m_properties.GetEnumerator();
		}
	}
}
