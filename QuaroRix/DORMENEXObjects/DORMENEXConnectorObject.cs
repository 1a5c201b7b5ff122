using System;
using System.Collections;
using System.Xml;
using System.Reflection;
using SD = System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using QuaroRix.Utilities;

namespace QuaroRix.DORMENEXObjects
{
    /// <summary>
    /// DORMENEXConnectorObject is a class meant to define a DORMENEXConnector object
    /// in the visual interface of WES-wmb.
    /// </summary>
    public class DORMENEXConnectorObject
    {

        //Structures
        //-------------------------
        /// <summary>
        /// Internal object struct meant to define a DORMENEXConnectorObject field.
        /// </summary>
        public struct DORMENEXField
        {
            public string Name;
            public string Type;
        }

        //Fields
        //--------------------------------------

        string str_ID;
        string str_Name;
        ArrayList arr_Fields;

        //Properties
        //--------------------------------------
        public string ID
        {
            get { return str_ID; }
            set { str_ID = value; }
        }
        public string Name
        {
            get { return str_Name; }
            set { str_Name = value; }
        }
        

        //Constructor
        //--------------------------------------

        /// <summary>
        /// Creates a new instance of the DORMENEXConnectorObject class.
        /// </summary>
        /// <param name="ID">The guid of the Connector Object</param>
        /// <param name="Name">The name of the Connector Object</param>
        public DORMENEXConnectorObject(string ID, string Name)
        {
            str_ID = ID;
            str_Name = Name;
            arr_Fields = new ArrayList();
        }

        //Methods
        //------------------------------------

        
        /// <summary>
        /// Adds a field to the collection of fields of this connector object.
        /// </summary>
        /// <param name="Name">The name of the field</param>
        /// <param name="Type">The string containing a valid .Net Datatype. (Number, char...)</param>
        public void AddField(string Name, string Type)
        {
            DORMENEXField NewField;
            
            NewField.Name = Name;
            NewField.Type = Type;
            arr_Fields.Add(NewField);
        }

        /// <summary>
        /// Returns the collection of fields for this connector object
        /// </summary>
        /// <returns>
        /// An array of DORMENEXConnectorObject.DORMENEXField values.
        /// </returns>
        public ArrayList GetFields()
        {
            return arr_Fields;
        }

        /// <summary>
        /// Returns a clone of this connector object
        /// </summary>
        /// <returns>
        /// An instance of DORMENEXConnectorObject
        /// </returns>
        public DORMENEXConnectorObject Clone()
        {
            DORMENEXConnectorObject obj_New = new DORMENEXConnectorObject(str_ID, str_Name);
            DORMENEXField obj_Field;
            for (int i = 0; i < arr_Fields.Count; i++)
            {
                obj_Field = (DORMENEXField)arr_Fields[i];
                obj_New.AddField(obj_Field.Name, obj_Field.Type);
            }
            return obj_New;
        }

        /// <summary>
        /// Reads a DORMENEXConnectorObject from the XML Structure passed in. 
        /// </summary>
        /// <param name="xml_Object">The XML Structure defining the DORMENEXConnectorObject</param>
        public DORMENEXConnectorObject(XmlNode xml_Object)
        {
            try
            {
                // Created first so the object still has an empty list if reading fails.
                arr_Fields = new ArrayList();
                str_ID = xml_Object.Attributes["id"].Value;
                str_Name = xml_Object.Attributes["name"].Value;
                foreach (XmlNode obj_Node in xml_Object.SelectSingleNode(".//fields").ChildNodes)
                {
                    DORMENEXField Temp;
                    Temp.Name = obj_Node.Attributes["name"].Value.ToString();
                    Temp.Type = obj_Node.Attributes["type"].Value.ToString();
                    arr_Fields.Add(Temp);
                }
            }
            catch (Exception ex)
            {
                Globals.ThrowError(ex, System.Reflection.MethodInfo.GetCurrentMethod().Name);
            }
            
        }

        /// <summary>
        /// Used by the serializer, this returns an XmlNode so that the object can be reconstituted as needed.
        /// </summary>
        public XmlNode GetSaveXML(XmlDocument xml_Save)
        {
            // The element is created in xml_Save but not attached, so the caller must append it.
            // Its attributes and "fields" layout match what the XmlNode constructor reads.
            XmlNode xml_Result = xml_Save.CreateElement("connector-object");
            try
            {
                XmlNode xml_Fields, xml_TempField;
                DORMENEXField obj_Field;

                XmlAttribute obj_Attribute = xml_Save.CreateAttribute("id");
                obj_Attribute.Value = str_ID;
                xml_Result.Attributes.Append(obj_Attribute);

                obj_Attribute = xml_Save.CreateAttribute("name");
                obj_Attribute.Value = str_Name;
                xml_Result.Attributes.Append(obj_Attribute);

                xml_Fields = xml_Save.CreateElement("fields");
                xml_Result.AppendChild(xml_Fields);

                for (int i = 0; i < arr_Fields.Count; i++)
                {
                    obj_Field = (DORMENEXField)arr_Fields[i];
                    xml_TempField = xml_Save.CreateElement("field");
                    
                    obj_Attribute = xml_Save.CreateAttribute("name");
                    obj_Attribute.Value = obj_Field.Name;
                    xml_TempField.Attributes.Append(obj_Attribute);

                    obj_Attribute = xml_Save.CreateAttribute("type");
                    obj_Attribute.Value = obj_Field.Type;
                    xml_TempField.Attributes.Append(obj_Attribute);

                    xml_Result.SelectSingleNode("//fields").AppendChild(xml_TempField);
                }
            }
            catch (Exception ex)
            {
                Globals.ThrowError(ex, System.Reflection.MethodInfo.GetCurrentMethod().Name);
            }
            return xml_Result;
        }
    }
}
