/*
 * Builds an in-memory model of a project from XML: connector objects, action and event bundles,
 * filters, rules and event flows, each kept in a public Hashtable keyed by its id.
 * LoadFromProjectFile, LoadFromFile and LoadFromDatabase reset the tables and then fill them in a
 * fixed order, because each builder looks up earlier tables and stores clones of what it finds.
 * Bundles need connector objects, event bundles need action bundles, filters need bundles, rules
 * need bundles and filters, and flows need rules. Event flows also place business steps by tracing
 * ports and edges back to rules already added to the flow. Most builders pass exceptions to
 * Utilities.Globals.ThrowError and then return null or a partly built object.
 */
using System;
using System.Collections;
using System.Xml;

namespace QuaroRix.DORMENEXObjects
{
	public class DORMENEXProject
	{
		/// <summary>
		/// The document last loaded or built; each load method sets it, and GetDORMENEXProjectFile
		/// returns it unchanged.
		/// </summary>
		private XmlDocument xml_ProjectFile;
        /// <summary>
        /// Each table maps an id string to the object built for it; rules, filters, bundles and
        /// flows receive clones of these entries rather than the entries themselves.
        /// </summary>
        public Hashtable arr_EventFlows;
        public Hashtable arr_Rules;
        public Hashtable arr_Events;
        public Hashtable arr_Actions;
        public Hashtable arr_Filters;
        public Hashtable arr_EventObjects;
        public Hashtable arr_ActionObjects;

        /// <summary>
        /// Only the rule, flow and filter tables are created here; the event, action and
        /// connector-object tables stay null until a load method runs, and the builders below read
        /// them.
        /// </summary>
        public DORMENEXProject()
        {
            arr_Rules = new Hashtable();
            arr_EventFlows = new Hashtable();
            arr_Filters = new Hashtable();
        }

		public XmlDocument GetDORMENEXProjectFile()
		{
			// Null until one of the load methods has run.
			return this.xml_ProjectFile;
		}

		public Hashtable GetRules()
		{
			// Returns the live table rather than a copy, so changes made by a caller change the
			// project's rules.
			return this.arr_Rules;
		}

		/// <summary>
		/// Creates a connector object from the node's id and name and adds one field per
		/// action-field or event-field element. Action fields need both name and data-type, while
		/// event fields only need a name and default to the type String. Callers pass a detached
		/// clone or a node from a row's own document, so the "//" queries only reach that object's
		/// content. A missing id or name throws inside the try, goes to ThrowError, and yields
		/// null.
		/// </summary>
		private DORMENEXConnectorObject GetConnectorObject(XmlNode xml_Object)
		{
			DORMENEXConnectorObject obj_Object;
			try
			{
				obj_Object = new DORMENEXConnectorObject(xml_Object.Attributes["id"].Value, xml_Object.Attributes["name"].Value);
				
				foreach (XmlNode x in xml_Object.SelectNodes("//action-field"))
				{
					if (x.Attributes["name"] != null && x.Attributes["data-type"] != null)
						obj_Object.AddField(x.Attributes["name"].Value, x.Attributes["data-type"].Value);
				}
				// An object holding both kinds of field element gets both sets, action fields
				// first.
				foreach (XmlNode x in xml_Object.SelectNodes("//event-field"))
				{
					if (x.Attributes["name"] != null)
					{
						if (x.Attributes["data-type"] != null)
							obj_Object.AddField(x.Attributes["name"].Value, x.Attributes["data-type"].Value);
						else
							obj_Object.AddField(x.Attributes["name"].Value, "String");
					}
				}

				return obj_Object;
			}
			catch (Exception ex)
			{
				Utilities.Globals.ThrowError(ex, System.Reflection.MethodInfo.GetCurrentMethod().Name);
				// If ThrowError returns, the caller receives null.
				return null;
			}
		}

		/// <summary>
		/// Builds an action or event bundle from its element; str_Type is stored as the bundle's
		/// Type and decides whether active-result is read. The touchpoint attribute is required,
		/// and without it the method returns null after ThrowError. Connector objects named by
		/// reference elements are cloned from arr_EventObjects or arr_ActionObjects, so those
		/// tables must already be filled.
		/// </summary>
		private DORMENEXBundle GetBundle(XmlNode xml_Object, string str_Type)
		{
			DORMENEXBundle obj_Bundle, obj_Temp;
			DORMENEXConnectorObject obj_ConnectorObject;
			bool bln_Result;
			bln_Result = false;
			
			try
			{
				obj_Bundle = new DORMENEXBundle(xml_Object.Attributes["id"].Value, xml_Object.Attributes["name"].Value);
				obj_Bundle.Touchpoint = xml_Object.Attributes["touchpoint"].Value;
				obj_Bundle.Type = str_Type;
				if (xml_Object.Attributes["connection"] != null)
					obj_Bundle.Connector = xml_Object.Attributes["connection"].Value;

				XmlNode xml_Node;
				if (xml_Object.SelectSingleNode("base-asset-ref") != null)
				{
					XmlNode xml_Base = xml_Object.SelectSingleNode("base-asset-ref").CloneNode(true);
					obj_Bundle.BaseAssetID = xml_Base.Attributes["id"].Value; 
				}
				if (str_Type == "Event")
				{
					// Convert.ToBoolean accepts only true or false here, in any letter case;
					// another value such as 1 throws FormatException and the bundle becomes null.
					bln_Result = Convert.ToBoolean(xml_Object.Attributes["active-result"].Value);
					if (bln_Result)
					{
						// Cloning detaches the node, so this "//" query finds the bundle's own
						// base-asset-ref rather than one elsewhere in the document.
						xml_Node = xml_Object.CloneNode(true).SelectSingleNode("//base-asset-ref");
						// An active-result event takes its connector from the action bundle named
						// by its base asset, so action bundles must be loaded before event
						// bundles. A base action that was not imported gives none.
						obj_Temp = (DORMENEXBundle) arr_Actions[xml_Node.Attributes["id"].Value];
						if (obj_Temp != null)
							obj_Bundle.Connector = obj_Temp.Connector;
					}
				}

				// Reference types other than Event and Action are ignored; an id missing from the
				// object table gives null, the Clone call throws, and the whole bundle comes back
				// null.
				foreach (XmlNode x in xml_Object.SelectNodes("//reference"))
				{
					if (x.Attributes["type"].Value == "Event")
					{
						obj_ConnectorObject = (DORMENEXConnectorObject) this.arr_EventObjects[x.Attributes["id"].Value];
						obj_Bundle.AddConnectorObject(obj_ConnectorObject.Clone());
					}
					else if (x.Attributes["type"].Value == "Action")
					{
						obj_ConnectorObject = (DORMENEXConnectorObject) this.arr_ActionObjects[x.Attributes["id"].Value];
						obj_Bundle.AddConnectorObject(obj_ConnectorObject.Clone());
					}
				}

				return obj_Bundle;
			}
			catch (Exception ex)
			{
				Utilities.Globals.ThrowError(ex, System.Reflection.MethodInfo.GetCurrentMethod().Name);
				return null;
			}
		}

		/// <summary>
		/// Builds a filter whose reference bundles come from arr_Events and arr_Actions, so both
		/// bundle tables must be filled first. The id, name and folder reads happen before the try,
		/// so a missing one throws straight to the caller instead of going to ThrowError. Errors
		/// inside the try still return the filter built so far.
		/// </summary>
		private DORMENEXFilter GetFilter(XmlNode xml_Object)
		{
			DORMENEXFilter obj_Filter;

			obj_Filter = new DORMENEXFilter(xml_Object.Attributes["id"].Value, xml_Object.Attributes["name"].Value);
			obj_Filter.Type = "Filter";
            obj_Filter.Folder = xml_Object.Attributes["folder"].Value;

			try
			{ 			
				// The reference loop runs once for each exp element whose class is
				// StreamFunctions, so a filter with two such elements passes each referenced
				// bundle to AddRefrenceBundle twice; a filter with none gets no reference bundles.
				foreach (XmlNode xml_Node in xml_Object.SelectNodes("//exp"))
				{
					if (xml_Node.Attributes["class"] != null)
					{
                        if (xml_Node.Attributes["class"].Value == "StreamFunctions")
						{
							foreach (XmlNode xml_Ref in xml_Object.SelectNodes("//reference"))
							{
								DORMENEXBundle obj_Bundle;
								// Only Event-Bundle and Action-Bundle references are used; other
								// types are skipped.
								if (xml_Ref.Attributes["type"].Value == "Event-Bundle")
								{
									obj_Bundle = (DORMENEXBundle) arr_Events[xml_Ref.Attributes["id"].Value];
									obj_Filter.AddRefrenceBundle(obj_Bundle.Clone());
								}
								else if (xml_Ref.Attributes["type"].Value == "Action-Bundle")
								{
									obj_Bundle = (DORMENEXBundle) arr_Actions[xml_Ref.Attributes["id"].Value];
									obj_Filter.AddRefrenceBundle(obj_Bundle.Clone());
								}
							}
						}
                        
					}
				}
			}
			catch (Exception ex)
			{
				Utilities.Globals.ThrowError(ex, System.Reflection.MethodInfo.GetCurrentMethod().Name);
			}
			return obj_Filter;
		}

		/// <summary>
		/// Builds a rule from its element: timed references, the triggering event, filters with
		/// their reference bundles, actions and default actions, each taken as clones from the
		/// project tables. The event-refs and action-refs elements are required; without either the
		/// lookup throws and the method returns null. Filter-refs and default-action-refs are
		/// optional.
		/// </summary>
		private DORMENEXRule GetRule(XmlNode xml_Object)
		{
			//Set up a new document as our rule is just too big to get the XPath right.
			XmlDocument xml_TempDoc = new XmlDocument();

			try 
			{
				// Loading the rule's XML into its own document makes each "//" query below search
				// this rule only.
				xml_TempDoc.LoadXml(xml_Object.CloneNode(true).OuterXml);

				DORMENEXRule obj_Rule = new DORMENEXRule(xml_Object.Attributes["id"].Value, xml_Object.Attributes["name"].Value);
                obj_Rule.Folder = xml_Object.Attributes["folder"].Value;
                // The else attribute must read true or false in any case; otherwise
                // Convert.ToBoolean throws and the rule is null.
                obj_Rule.Else = Convert.ToBoolean(xml_Object.Attributes["else"].Value);

				DORMENEXFilter obj_Filter;
				DORMENEXBundle obj_Bundle, obj_Temp;
				Hashtable arr_Temp;

				foreach (XmlNode x in xml_TempDoc.SelectNodes("//timed-reference"))
				{
					// A timed reference is kept only when it has both an operand and a value and
					// the value text is numeric; a value of 30 is stored as 30.0, while a blank or
					// non-numeric value drops the reference silently.
					if (x.CloneNode(true).SelectSingleNode("//operand") != null && x.CloneNode(true).SelectSingleNode("//value") != null)
					{
						if (Utilities.Globals.IsNumeric(x.CloneNode(true).SelectSingleNode("//value").InnerText))
							obj_Rule.AddTimedReference(
								x.Attributes["id"].Value,
								x.Attributes["type"].Value,
								Convert.ToDouble(x.CloneNode(true).SelectSingleNode("//value").InnerText)
								);
					}
				}

				/* Get event associated with this rule */
				foreach (XmlNode x in xml_TempDoc.SelectSingleNode("//event-refs").ChildNodes)
				{
					// SetEvent is called for every child of event-refs in order, each time with a
					// fresh clone; an id not in arr_Events gives null and the Clone call throws.
					obj_Bundle = (DORMENEXBundle) this.arr_Events[x.Attributes["id"].Value];
					obj_Rule.SetEvent(obj_Bundle.Clone());
				}

				/* Get filters assosciated with this rule */
				if (xml_TempDoc.SelectSingleNode("//filter-refs") != null)
				{
					foreach (XmlNode xml_Filter in xml_TempDoc.SelectSingleNode("//filter-refs").ChildNodes)
					{
						// The filter is cloned before its bundles are read, so the rule works on
						// its own copy and arr_Filters keeps the original.
						obj_Filter = (DORMENEXFilter) arr_Filters[xml_Filter.Attributes["id"].Value];
                        obj_Filter = obj_Filter.Clone();
						obj_Rule.AddFilter(obj_Filter);

						/* Get references associated with the filter */
						arr_Temp = obj_Filter.GetReferenceBundles();
						// Reference bundles are merged by ID, so a bundle shared by two filters of
						// the same rule is added once.
						foreach (object str_Key in arr_Temp.Keys)
						{
							obj_Bundle = (DORMENEXBundle) arr_Temp[str_Key];
							if (!obj_Rule.GetReferenceObjects().Contains(obj_Bundle.ID))
								obj_Rule.AddReferenceObject(obj_Bundle.Clone());
						}

						/* Filter uses event as reference, add the bundle to the objects 
						 * if it doesn't exist */
						if (obj_Filter.SelfReferenceBundle)
						{
							obj_Bundle = obj_Rule.GetEvent();
							if (!obj_Rule.GetReferenceObjects().Contains(obj_Bundle.ID))
								obj_Rule.AddReferenceObject(obj_Bundle.Clone());
						}
					}
				}

				/* Add the actions associated with this rule */
			   
				foreach (XmlNode x in xml_TempDoc.SelectSingleNode("//action-refs").ChildNodes)
				{
					// An id is looked up as an action first and then as an event; an event used as
					// an action is cloned and marked SyntheticEvent, and an id found in neither
					// table is skipped without error.
					if (this.arr_Actions.Contains(x.Attributes["id"].Value))
					{
						obj_Bundle = (DORMENEXBundle) arr_Actions[x.Attributes["id"].Value];
						obj_Rule.AddAction(obj_Bundle.Clone());
					}
					else if (arr_Events.Contains(x.Attributes["id"].Value))
					{
						obj_Temp = (DORMENEXBundle) arr_Events[x.Attributes["id"].Value];
						obj_Bundle = obj_Temp.Clone();
						obj_Bundle.SyntheticEvent = true;
						obj_Rule.AddAction(obj_Bundle);
					}
				}

				/* Add the default actions associated with this rule */
				if (xml_TempDoc.SelectSingleNode("//default-action-refs") != null )
				{
					foreach (XmlNode x in xml_TempDoc.SelectSingleNode("//default-action-refs").ChildNodes)
					{
						// Default actions use the same lookup, but only action bundles get
						// IsDefaultAction set; an event found here is only marked SyntheticEvent.
						if (this.arr_Actions.Contains(x.Attributes["id"].Value))
						{
							obj_Bundle = (DORMENEXBundle) arr_Actions[x.Attributes["id"].Value];
							obj_Bundle = obj_Bundle.Clone();
							obj_Bundle.IsDefaultAction = true;
							obj_Rule.AddAction(obj_Bundle);
						}
						else if (arr_Events.Contains(x.Attributes["id"].Value))
						{
							obj_Temp = (DORMENEXBundle) arr_Events[x.Attributes["id"].Value];
							obj_Bundle = obj_Temp.Clone();
							obj_Bundle.SyntheticEvent = true;
							obj_Rule.AddAction(obj_Bundle);
						}
					}
				}

				return obj_Rule;
			}
			catch (Exception ex)
			{
				Utilities.Globals.ThrowError(ex, System.Reflection.MethodInfo.GetCurrentMethod().Name);
				return null;
			}
		}

		/// <summary>
		/// Finds the rule in the current flow whose rule-step owns the given port id. For each
		/// rule-step in document order it checks edges and following-edges, matching either
		/// source-port or target-port, then ports and following-ports, matching the port id. On a
		/// match it returns the flow rule whose ID equals the step's reference id. A step whose
		/// rule is not in the flow is passed over and the search goes on; if nothing matches, the
		/// result is null.
		/// </summary>
		private DORMENEXRule GetRuleFromPort(DORMENEXEventFlow obj_CurrentEventFlow, XmlNode xml_Object, string str_Port)
		{
			try
			{
				DORMENEXRule obj_Rule;
				XmlNode xml_Node;
				ArrayList arr_Temp;
				string str_ID;

				foreach (XmlNode x in xml_Object.SelectNodes("//rule-step"))
				{
					// Each rule-step is cloned before querying so these "//" paths stay inside
					// that step; the first reference element names the rule.
					xml_Node = x.CloneNode(true).SelectSingleNode("//reference");
					if (x.CloneNode(true).SelectSingleNode("//edges") != null)
					{
						foreach (XmlNode xml_Edge in x.CloneNode(true).SelectSingleNode("//edges").CloneNode(true).ChildNodes)
						{
							if (xml_Edge.Attributes["source-port"].Value == str_Port || xml_Edge.Attributes["target-port"].Value == str_Port)
							{
								// Rules are searched in the flow's own list, so only rule-steps
								// already added by GetEventFlow can match.
								arr_Temp = obj_CurrentEventFlow.GetRules();
								str_ID = xml_Node.Attributes["id"].Value;
								for (int intI = 0; intI<arr_Temp.Count; intI++)
								{
									obj_Rule = (DORMENEXRule) arr_Temp[intI];
									if (obj_Rule.ID == str_ID)
										return obj_Rule;
								}
							}
						}
					}
					if (x.CloneNode(true).SelectSingleNode("//following-edges") != null)
					{
						foreach (XmlNode xml_Edge in x.CloneNode(true).SelectSingleNode("//following-edges").CloneNode(true).ChildNodes)
						{
							if (xml_Edge.Attributes["source-port"].Value == str_Port || xml_Edge.Attributes["target-port"].Value == str_Port)
							{
								arr_Temp = obj_CurrentEventFlow.GetRules();
								str_ID = xml_Node.Attributes["id"].Value;
								for (int intI = 0; intI<arr_Temp.Count; intI++)
								{
									obj_Rule = (DORMENEXRule) arr_Temp[intI];
									if (obj_Rule.ID == str_ID)
										return obj_Rule;
								}
							}
						}
					}
					// Port elements match on their own id, not on source or target attributes as
					// edges do.
					if (x.CloneNode(true).SelectSingleNode("//ports") != null)
					{
						foreach (XmlNode xml_Port in x.CloneNode(true).SelectSingleNode("//ports").CloneNode(true).ChildNodes)
						{
							if (xml_Port.Attributes["id"].Value == str_Port)
							{
								arr_Temp = obj_CurrentEventFlow.GetRules();
								str_ID = xml_Node.Attributes["id"].Value;
								for (int intI = 0; intI<arr_Temp.Count; intI++)
								{
									obj_Rule = (DORMENEXRule) arr_Temp[intI];
									if (obj_Rule.ID == str_ID)
										return obj_Rule;
								}
							}
						}
					}
					if (x.CloneNode(true).SelectSingleNode("//following-ports") != null)
					{
						foreach (XmlNode xml_Port in x.CloneNode(true).SelectSingleNode("//following-ports").CloneNode(true).ChildNodes)
						{
							if (xml_Port.Attributes["id"].Value == str_Port)
							{
								arr_Temp = obj_CurrentEventFlow.GetRules();
								str_ID = xml_Node.Attributes["id"].Value;
								for (int intI = 0; intI<arr_Temp.Count; intI++)
								{
									obj_Rule = (DORMENEXRule) arr_Temp[intI];
									if (obj_Rule.ID == str_ID)
										return obj_Rule;
								}
							}
						}
					}
				}				
			}
			catch (Exception ex)
			{
				Utilities.Globals.ThrowError(ex, System.Reflection.MethodInfo.GetCurrentMethod().Name);
			}
			return null;
		}

		/// <summary>
		/// The project tables only decide where str_ID is looked for: among the owning rule's
		/// actions, or as its event. An id present in both tables is treated as an action. The
		/// result is null when the id is in neither table, no rule owns the port, or that rule
		/// holds no bundle with this id.
		/// </summary>
		private DORMENEXBundle GetBundleFromPort(DORMENEXEventFlow obj_CurrentFlow, XmlNode xml_Object, string str_Port, string str_ID)
		{
			try
			{
				DORMENEXRule obj_Rule;
				DORMENEXBundle obj_Bundle;

				/* Get bundle off of the rule not from the events/actions */
				if (this.arr_Actions.Contains(str_ID))
				{
					obj_Rule = GetRuleFromPort(obj_CurrentFlow, xml_Object, str_Port);
					if (obj_Rule != null)
					{
						Hashtable arr_RuleActions = obj_Rule.GetActions();
						foreach (object key in arr_RuleActions.Keys)
						{
							obj_Bundle = (DORMENEXBundle)arr_RuleActions[key];
							if (obj_Bundle.ID == str_ID)
							{
								return obj_Bundle;
							}
						}
					}
				}
				else if (this.arr_Events.Contains(str_ID))
				{
					obj_Rule = GetRuleFromPort(obj_CurrentFlow, xml_Object, str_Port);
					if (obj_Rule != null)
					{
						// A rule has one event, so the bundle is returned only when that event's
						// ID equals str_ID.
						obj_Bundle = obj_Rule.GetEvent();
						if (obj_Bundle.ID == str_ID)
						{
							return obj_Bundle;
						}
					}
				}
			}
			catch (Exception ex)
			{
				Utilities.Globals.ThrowError(ex, System.Reflection.MethodInfo.GetCurrentMethod().Name);
			}
			return null;
		}

		/// <summary>
		/// Returns the asset attribute of the port in ports, then in following-ports, whose id
		/// equals str_Port, or an empty string when none matches. A missing ports or
		/// following-ports element throws into the catch, which passes the error to ThrowError and
		/// gives an empty string.
		/// </summary>
		private string GetAssetIDFromPort(XmlNode xml_BusinessStep, string str_Port)
		{
			try
			{
				foreach (XmlNode x in xml_BusinessStep.SelectSingleNode("//ports").CloneNode(true).ChildNodes)
				{
					if (x.Attributes["id"].Value == str_Port)
						return x.Attributes["asset"].Value;
				}
				foreach (XmlNode x in xml_BusinessStep.SelectSingleNode("//following-ports").CloneNode(true).ChildNodes)
				{
					if (x.Attributes["id"].Value == str_Port)
						return x.Attributes["asset"].Value;
				}
			}
			catch (Exception ex)
			{
				Utilities.Globals.ThrowError(ex, System.Reflection.MethodInfo.GetCurrentMethod().Name);
			}
			return "";
		}

		/// <summary>
		/// Builds one event flow from a process element in two passes. Rule-steps first add clones
		/// of loaded rules with their positions. Each business-step then becomes a step object of
		/// Type Step that collects bundles found through its edges and ports on those flow rules.
		/// Because GetBundleFromPort searches the flow's rules, the rule pass must finish before
		/// any step is built. The id and name reads sit outside the try and throw to the caller.
		/// </summary>
		private DORMENEXEventFlow GetEventFlow(XmlNode xml_Object)
		{
			DORMENEXEventFlow obj_EventFlow = new DORMENEXEventFlow(xml_Object.Attributes["id"].Value, xml_Object.Attributes["name"].Value);
			
			try
			{
                obj_EventFlow.Folder = xml_Object.Attributes["folder"].Value;
                
				XmlNode xml_Node;
				DORMENEXRule obj_Rule, obj_Temp;
				DORMENEXBundle obj_Bundle;

				foreach (XmlNode x in xml_Object.SelectNodes("//rule-step"))
				{
					xml_Node = x.CloneNode(true).SelectSingleNode("//reference");
					if (this.arr_Rules.Contains(xml_Node.Attributes["id"].Value))
					{
						obj_Rule = (DORMENEXRule) arr_Rules[xml_Node.Attributes["id"].Value];
						obj_Rule = obj_Rule.Clone();
						// The x value is halved and y is kept. For example x=400, y=300, height=80
						// gives X=200 and a 200 by 200 rectangle at (150, 220). Convert.ToInt16
						// throws for non-numeric text or values outside -32768 to 32767, which
						// stops the flow build at this step.
						obj_Rule.X = Convert.ToInt16(x.Attributes["x"].Value)/2;
						obj_Rule.Y = Convert.ToInt16(x.Attributes["y"].Value);
						int intH = Convert.ToInt16(x.Attributes["height"].Value);
						int intW = Convert.ToInt16(x.Attributes["width"].Value);
						obj_Rule.Width = intW;
						obj_Rule.InitializePositions(new System.Drawing.Rectangle(obj_Rule.X-50, obj_Rule.Y-intH, 200, 200));
						obj_EventFlow.AddRule(obj_Rule);
					}
				}

				int intX, intY;
				string str_ID = "";
				foreach (XmlNode x in xml_Object.SelectNodes("//business-step"))
				{
					// Steps use the same halved x as rule-steps.
					intX = Convert.ToInt16(x.Attributes["x"].Value)/2;
					intY = Convert.ToInt16(x.Attributes["y"].Value);

					xml_Node = x.CloneNode(true).SelectSingleNode("//reference");
					obj_Temp = new DORMENEXRule(x.Attributes["id"].Value, x.Attributes["name"].Value);
					
					obj_Temp.Width = 300;
					obj_Temp.Type = "Step";
					if (x.CloneNode(true).SelectSingleNode("//edges") != null)
					{
						foreach (XmlNode xml_Edge in x.CloneNode(true).SelectSingleNode("//edges").CloneNode(true).ChildNodes)
						{
							// For an edge, the step's own target port names the asset, and the
							// source port is used to find the rule that holds that bundle; an
							// empty asset id means no port matched and the edge is skipped.
							str_ID = GetAssetIDFromPort(x.CloneNode(true), xml_Edge.CloneNode(true).Attributes["target-port"].Value);
							if (str_ID != "")
							{
								obj_Bundle = GetBundleFromPort(obj_EventFlow, xml_Object.CloneNode(true), xml_Edge.Attributes["source-port"].Value, str_ID);
								if (obj_Bundle != null)
								{
									// Position and step are written onto the bundle returned from
									// the rule; Type Action goes to the step's actions and any
									// other type to its events.
									obj_Bundle.X = intX;
									obj_Bundle.Y = intY;
									obj_Bundle.SetStep(obj_Temp);
									if (obj_Bundle.Type == "Action")
                                        obj_Temp.AddStepAction(obj_Bundle);
									else
                                        obj_Temp.AddStepEvent(obj_Bundle);
								}
							}
						}
					}
					if (x.CloneNode(true).SelectSingleNode("//ports") != null)
					{
						foreach (XmlNode xml_Port in x.CloneNode(true).SelectSingleNode("//ports").CloneNode(true).ChildNodes)
						{
							// For ports, the port's own id is looked up among the flow's
							// rule-steps and its asset attribute names the bundle.
							obj_Bundle = GetBundleFromPort(obj_EventFlow, xml_Object.CloneNode(true), 
								xml_Port.Attributes["id"].Value,
								xml_Port.CloneNode(true).Attributes["asset"].Value);
							if (obj_Bundle != null)
							{
								obj_Bundle.X = intX;
								obj_Bundle.Y = intY;
								obj_Bundle.SetStep(obj_Temp);
								if (obj_Bundle.Type == "Action")
                                   obj_Temp.AddStepAction(obj_Bundle);
								else
                                   obj_Temp.AddStepEvent(obj_Bundle);
							}
						}
					}
					if (x.CloneNode(true).SelectSingleNode("//following-ports") != null)
					{
						foreach (XmlNode xml_Port in x.CloneNode(true).SelectSingleNode("//following-ports").CloneNode(true).ChildNodes)
						{
							obj_Bundle = GetBundleFromPort(obj_EventFlow, xml_Object.CloneNode(true), 
								xml_Port.Attributes["id"].Value,
								xml_Port.CloneNode(true).Attributes["asset"].Value);
							if (obj_Bundle != null)
							{
								obj_Bundle.X = intX;
								obj_Bundle.Y = intY;
								obj_Bundle.SetStep(obj_Temp);
								if (obj_Bundle.Type == "Action")
									obj_Temp.AddStepAction(obj_Bundle);
								else
									obj_Temp.AddStepEvent(obj_Bundle);
							}
						}
					}

					//Only add steps with an action and event.
					if (obj_Temp.GetStepActions().Count > 0 && obj_Temp.GetStepEvents().Count > 0)
					{
						obj_Temp.SetPosition(intX, intY);
						obj_EventFlow.AddStep(obj_Temp);
					}
					else 
					{
						//If we couldn't find an associated action, the rule was probably filtered.
						//so remove any referencing steps
						ArrayList arr_Temp = obj_Temp.GetStepActions();
						// Clearing the step on both lists undoes the SetStep calls made above, so
						// bundles are not left pointing at a step that was not added.
						for (int i = 0; i<arr_Temp.Count; i++)
						{
							obj_Bundle = (DORMENEXBundle) arr_Temp[i];
							obj_Bundle.SetStep(null);
						}
                        arr_Temp = obj_Temp.GetStepEvents();
						for (int i = 0; i<arr_Temp.Count; i++)
						{
							obj_Bundle = (DORMENEXBundle) arr_Temp[i];
							obj_Bundle.SetStep(null);
						}

					}
				}
			}
			catch (Exception ex)
			{
				Utilities.Globals.ThrowError(ex, System.Reflection.MethodInfo.GetCurrentMethod().Name);
			}

			// The flow is returned even after an error, holding whatever rules and steps were
			// added before it.
			return obj_EventFlow;
		}


		/// <summary>
		/// Replaces every table and the stored document, then loads the stages in dependency order.
		/// Bundles, filters and rules are loaded only when they have no engine attribute or its
		/// value is Director, and filters also need a name. Hashtable.Add throws on a duplicate id;
		/// any exception passes to ThrowError and ends the load, leaving the later tables empty.
		/// </summary>
		public void LoadFromProjectFile(XmlDocument xml_Project)
		{
			this.xml_ProjectFile = xml_Project;
			DORMENEXBundle obj_Bundle;
			DORMENEXFilter obj_Filter;
			DORMENEXRule obj_Rule;
			DORMENEXEventFlow obj_EventFlow;
			DORMENEXConnectorObject obj_ConnectorObject;
			bool bln_Import = true;

			try
			{
				arr_EventFlows = new Hashtable();
				arr_Rules = new Hashtable();
				arr_Events = new Hashtable();
				arr_Actions = new Hashtable();
				arr_Filters = new Hashtable();
				arr_EventObjects = new Hashtable();
				arr_ActionObjects = new Hashtable();

				/* So we want to pass along the connector objects that are associated with a bundle
				 * In order to do so we will make sure that we load the connector objects before we load the
				 * rest of the object.  The object hashtables are keyed by id so we can just search the hashtables
				 * to return the associated objects. */
				
				if (this.xml_ProjectFile.SelectSingleNode("//action-objects") != null)
				{
					// The container is still attached to the document, so "//action-object"
					// matches such elements anywhere in the project, not only inside
					// action-objects; each is cloned so GetConnectorObject's queries stay within
					// it.
					foreach (XmlNode x in this.xml_ProjectFile.SelectSingleNode("//action-objects").SelectNodes("//action-object"))
					{				
						obj_ConnectorObject = GetConnectorObject(x.CloneNode(true));
						arr_ActionObjects.Add(obj_ConnectorObject.ID, obj_ConnectorObject);
					}
				}

				if (this.xml_ProjectFile.SelectSingleNode("//event-objects") != null)
				{
					foreach (XmlNode x in this.xml_ProjectFile.SelectSingleNode("//event-objects").SelectNodes("//event-object"))
					{				
						obj_ConnectorObject = GetConnectorObject(x.CloneNode(true));
						arr_EventObjects.Add(obj_ConnectorObject.ID, obj_ConnectorObject);
					}
				}

				if (this.xml_ProjectFile.SelectSingleNode("//action-bundles") != null)
				{
					foreach (XmlNode x in this.xml_ProjectFile.SelectSingleNode("//action-bundles").SelectNodes("//action-bundle"))
					{				
                        bln_Import = true;
                        // With no engine attribute the bundle is imported; with any value other
                        // than Director it is skipped.
                        if (x.CloneNode(true).Attributes["engine"] != null)
						{
							if (x.CloneNode(true).Attributes["engine"].Value != "Director")
								bln_Import = false;
						}
						if (bln_Import)
						{
							obj_Bundle = GetBundle(x.CloneNode(true), "Action");
							arr_Actions.Add(obj_Bundle.ID, obj_Bundle);
						}
					}
				}
				if (this.xml_ProjectFile.SelectSingleNode("//event-bundles") != null)
				{
					foreach (XmlNode x in this.xml_ProjectFile.SelectSingleNode("//event-bundles").SelectNodes("//event-bundle"))
					{				
                        bln_Import = true;
                        if (x.CloneNode(true).Attributes["engine"] != null)
						{
							if (x.CloneNode(true).Attributes["engine"].Value != "Director")
								bln_Import = false;
						}
						if (bln_Import)
						{
							obj_Bundle = GetBundle(x.CloneNode(true), "Event");
							arr_Events.Add(obj_Bundle.ID, obj_Bundle);
						}
					}
				}
				if (this.xml_ProjectFile.SelectSingleNode("//filters") != null)
				{
					// Filters load after both bundle tables because GetFilter clones referenced
					// bundles from them.
					foreach (XmlNode x in this.xml_ProjectFile.SelectSingleNode("//filters").SelectNodes("//filter"))
					{				
						bln_Import = true;
                        if (x.CloneNode(true).Attributes["engine"] != null)
						{
							if (x.CloneNode(true).Attributes["engine"].Value != "Director")
								bln_Import = false;
						}
                        if (x.CloneNode(true).Attributes["name"] == null)
                        {
                            bln_Import = false;
                        }
						if (bln_Import)
                        {
                            obj_Filter = GetFilter(x.CloneNode(true));
							arr_Filters.Add(obj_Filter.ID, obj_Filter);
						}
					}
				}

				if (this.xml_ProjectFile.SelectSingleNode("//rules") != null)
				{
					foreach (XmlNode x in this.xml_ProjectFile.SelectSingleNode("//rules").SelectNodes("//rule"))
					{				
						bln_Import = true;
                        if (x.CloneNode(true).Attributes["engine"] != null)
						{
							if (x.CloneNode(true).Attributes["engine"].Value != "Director")
								bln_Import = false;
						}
						if (bln_Import)
						{
							// The rule element is passed without cloning; GetRule copies it into
							// its own document before querying.
							obj_Rule = this.GetRule(x);
                            // Only rules that loaded and have at least one action are kept. Flows
                            // look rules up in this table, so rule steps for dropped rules are
                            // skipped.
                            if (obj_Rule != null && obj_Rule.GetActions().Count > 0)
								this.arr_Rules.Add(obj_Rule.ID, obj_Rule);
						}
					}
				}
				if (this.xml_ProjectFile.SelectSingleNode("//processes") != null)
				{
					// Processes load last since GetEventFlow only places rule-steps whose rule is
					// in arr_Rules.
					foreach (XmlNode x in this.xml_ProjectFile.SelectSingleNode("//processes").SelectNodes("//process"))
					{				
						obj_EventFlow = this.GetEventFlow(x.CloneNode(true));
						arr_EventFlows.Add(obj_EventFlow.ID, obj_EventFlow);
					}
				}
			}
			catch (Exception ex)
			{
				Utilities.Globals.ThrowError(ex, System.Reflection.MethodInfo.GetCurrentMethod().Name);
			}
		}

		public void LoadFromFile(string str_FileName)
		{
			// Exceptions from XmlDocument.Load, such as a missing file or malformed XML, are not
			// caught here and reach the caller; once parsed, the document is handed to
			// LoadFromProjectFile.
			XmlDocument xml_Doc = new XmlDocument();
			xml_Doc.Load(str_FileName);
			this.LoadFromProjectFile(xml_Doc);
		}

		/// <summary>
		/// Loads all Actions, Events, Rules and Filters directly from database.
		/// </summary>
		public void LoadFromDatabase()
		{
			// The project document is rebuilt from repository rows so that GetDORMENEXProjectFile
			// returns an XML view that matches what was loaded.
			this.xml_ProjectFile = new XmlDocument();
			this.xml_ProjectFile.LoadXml("<project/>");

			try
			{
				arr_EventFlows = new Hashtable();
				arr_Rules = new Hashtable();
				arr_Events = new Hashtable();
				arr_Actions = new Hashtable();
				arr_Filters = new Hashtable();
				arr_ActionObjects = new Hashtable();
				arr_EventObjects = new Hashtable();

				/* Load all action and event objects first */	
				System.Data.DataSet objDataSet;
				XmlDocument objDoc;
				XmlNode objNode;				
				// Each section element is created empty and appended to the project root for every
				// row; appending an attached node moves it, so the section appears once, and a
				// section with no rows is never attached.
				XmlNode xml_ClonedNode = this.xml_ProjectFile.CreateElement("action-objects");

				// Each query returns the latest content of one asset type; each row holds a whole
				// XML document whose first matching element is both imported into the project
				// document and passed to the builder.
				objDataSet = Utilities.Database.GetRepositoryDataset("select content from maestro_asset where type = 4 and latest = 1");
				// Only this first query's table count is checked; when it returns no table, none
				// of the other assets are loaded.
				if (objDataSet.Tables.Count > 0)
				{
					DORMENEXBundle obj_Bundle;
					DORMENEXFilter obj_Filter;
					DORMENEXRule obj_Rule;
					DORMENEXConnectorObject obj_ConnectorObject;
					DORMENEXEventFlow obj_EventFlow;

					for (int intI = 0; intI<objDataSet.Tables[0].Rows.Count; intI++)
					{
						objDoc = new XmlDocument();
						objDoc.LoadXml(objDataSet.Tables[0].Rows[intI].ItemArray[0].ToString());
						objNode = objDoc.SelectSingleNode("//action-object");
						xml_ClonedNode.AppendChild(this.xml_ProjectFile.ImportNode(objNode, true));
						this.xml_ProjectFile.SelectSingleNode("//project").AppendChild(xml_ClonedNode);
						// The builder gets the node in the row's own document, so its "//" queries
						// only see that row's content.
						obj_ConnectorObject = this.GetConnectorObject(objNode);
						this.arr_ActionObjects.Add(obj_ConnectorObject.ID, obj_ConnectorObject);
					}

					xml_ClonedNode = this.xml_ProjectFile.CreateElement("event-objects");
					objDataSet = Utilities.Database.GetRepositoryDataset("select content from maestro_asset where type = 3 and latest = 1");
					for (int intI = 0; intI<objDataSet.Tables[0].Rows.Count; intI++)
					{
						objDoc = new XmlDocument();
						objDoc.LoadXml(objDataSet.Tables[0].Rows[intI].ItemArray[0].ToString());
						objNode = objDoc.SelectSingleNode("//event-object");
						xml_ClonedNode.AppendChild(this.xml_ProjectFile.ImportNode(objNode, true));
						this.xml_ProjectFile.SelectSingleNode("//project").AppendChild(xml_ClonedNode);
						obj_ConnectorObject = this.GetConnectorObject(objNode);
						this.arr_EventObjects.Add(obj_ConnectorObject.ID, obj_ConnectorObject);
					}

					xml_ClonedNode = this.xml_ProjectFile.CreateElement("action-bundles");
					// Unlike LoadFromProjectFile, no engine or name check is made here, so every
					// row of each type is built and added.
					objDataSet = Utilities.Database.GetRepositoryDataset("select content from maestro_asset where type = 9 and latest = 1");
					for (int intI = 0; intI<objDataSet.Tables[0].Rows.Count; intI++)
					{
						objDoc = new XmlDocument();
						objDoc.LoadXml(objDataSet.Tables[0].Rows[intI].ItemArray[0].ToString());
						objNode = objDoc.SelectSingleNode("//action-bundle");
						xml_ClonedNode.AppendChild(this.xml_ProjectFile.ImportNode(objNode, true));
						this.xml_ProjectFile.SelectSingleNode("//project").AppendChild(xml_ClonedNode);
						obj_Bundle = this.GetBundle(objNode, "Action");
						arr_Actions.Add(obj_Bundle.ID, obj_Bundle);
					}

					xml_ClonedNode = this.xml_ProjectFile.CreateElement("event-bundles");
					objDataSet = Utilities.Database.GetRepositoryDataset("select content from maestro_asset where type = 10 and latest = 1");
					for (int intI = 0; intI<objDataSet.Tables[0].Rows.Count; intI++)
					{
						objDoc = new XmlDocument();
						objDoc.LoadXml(objDataSet.Tables[0].Rows[intI].ItemArray[0].ToString());
						objNode = objDoc.SelectSingleNode("//event-bundle");
						xml_ClonedNode.AppendChild(this.xml_ProjectFile.ImportNode(objNode, true));
						this.xml_ProjectFile.SelectSingleNode("//project").AppendChild(xml_ClonedNode);
						obj_Bundle = this.GetBundle(objNode, "Event");
						arr_Events.Add(obj_Bundle.ID, obj_Bundle);
					}

					xml_ClonedNode = this.xml_ProjectFile.CreateElement("filters");
					objDataSet = Utilities.Database.GetRepositoryDataset("select content from maestro_asset where type = 7 and latest = 1");
					for (int intI = 0; intI<objDataSet.Tables[0].Rows.Count; intI++)
					{
						objDoc = new XmlDocument();
						objDoc.LoadXml(objDataSet.Tables[0].Rows[intI].ItemArray[0].ToString());
						objNode = objDoc.SelectSingleNode("//filter");
						xml_ClonedNode.AppendChild(this.xml_ProjectFile.ImportNode(objNode, true));
						this.xml_ProjectFile.SelectSingleNode("//project").AppendChild(xml_ClonedNode);
						obj_Filter = this.GetFilter(objNode);
						arr_Filters.Add(obj_Filter.ID, obj_Filter);
					}

					xml_ClonedNode = this.xml_ProjectFile.CreateElement("rules");
					objDataSet = Utilities.Database.GetRepositoryDataset("select content from maestro_asset where type = 6 and latest = 1");
					for (int intI = 0; intI<objDataSet.Tables[0].Rows.Count; intI++)
					{
						objDoc = new XmlDocument();
						objDoc.LoadXml(objDataSet.Tables[0].Rows[intI].ItemArray[0].ToString());
						objNode = objDoc.SelectSingleNode("//rule");
						xml_ClonedNode.AppendChild(this.xml_ProjectFile.ImportNode(objNode, true));
						this.xml_ProjectFile.SelectSingleNode("//project").AppendChild(xml_ClonedNode);
						obj_Rule = this.GetRule(objNode);
						// Every rule is added here, including one without actions; only
						// LoadFromProjectFile drops those.
						arr_Rules.Add(obj_Rule.ID, obj_Rule);
					}	

					xml_ClonedNode = this.xml_ProjectFile.CreateElement("processes");
					objDataSet = Utilities.Database.GetRepositoryDataset("select content from maestro_asset where type = 13 and latest = 1");
					for (int intI = 0; intI<objDataSet.Tables[0].Rows.Count; intI++)
					{
						objDoc = new XmlDocument();
						objDoc.LoadXml(objDataSet.Tables[0].Rows[intI].ItemArray[0].ToString());
						objNode = objDoc.SelectSingleNode("//process");
						xml_ClonedNode.AppendChild(this.xml_ProjectFile.ImportNode(objNode, true));
						this.xml_ProjectFile.SelectSingleNode("//project").AppendChild(xml_ClonedNode);
						// Processes come last so GetEventFlow can find the rules loaded above.
						obj_EventFlow = this.GetEventFlow(objNode);
						arr_EventFlows.Add(obj_EventFlow.ID, obj_EventFlow);
					}	
				}
			}
			catch (Exception ex)
			{
				Utilities.Globals.ThrowError(ex, System.Reflection.MethodInfo.GetCurrentMethod().Name);
			}
		}


	}
}
