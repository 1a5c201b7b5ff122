/*
 * Holds one monitor scheme: two tables of DORMENEXRule objects keyed by ID (rules, and steps that
 * group bundles), plus pan and scale view settings. Rules' event and action bundles point at
 * steps, and steps hold those bundles back, so Clone and SplitStep update both sides of that link.
 * The XML constructor and GetSaveXML load and store the scheme. Painting draws all steps first,
 * then all rules, and merges the regions they return. Bounds, zoom-to-fit and preview images
 * measure the scheme by drawing it off-screen into a 1x1 bitmap.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Xml;
using System.Data;
using System.Reflection;
using QuaroRix.Utilities;

namespace QuaroRix.DORMENEXObjects
{
	/// <summary>
	/// Summary description for DORMENEXMonitorScheme.
	/// </summary>
	public class  DORMENEXMonitorScheme
	{
		/// <summary>
		/// Rules keyed by their ID. Hashtable.Add throws on an ID already present, so AddRule and
		/// the XML loader reject duplicates with an ArgumentException.
		/// </summary>
		private Hashtable	arr_Rules			= new Hashtable();
		/// <summary>
		/// Steps are DORMENEXRule objects too, kept apart from rules so they can be painted
		/// underneath them and saved under their own element.
		/// </summary>
		private Hashtable	arr_Steps			= new Hashtable();
		/// <summary>
		/// Replaced by a new table on every PaintDrawingSpace call, so GetPendingBundles returns
		/// whatever the most recent paint loaded.
		/// </summary>
		private Hashtable	arr_PendingBundles	= new Hashtable();

		private string		str_ID;
		private string		str_Name;
		private string		str_Type;
		/// <summary>
		/// Pan and scale start at the identity view (no offset, scale 1), which ResetZoom restores.
		/// </summary>
		private int			int_PanX			= 0;
		private int			int_PanY			= 0;
		private double		dbl_Scale			= 1;

		public string ID 
		{
			get {return this.str_ID;}
			set {this.str_ID=value;}
		}
		public string Name 
		{
			get {return this.str_Name;}
			set {this.str_Name=value;}
		}
		public string Type 
		{
			get {return this.str_Type;}
			set {this.str_Type=value;}
		}
		public int PanX 
		{
			get {return this.int_PanX;}
			set {this.int_PanX=value;}
		}
		public int PanY 
		{
			get {return this.int_PanY;}
			set {this.int_PanY=value;}
		}
		public double Scale 
		{
			get {return this.dbl_Scale;}
			set {this.dbl_Scale=value;}
		}
		
		// C O N S T R U C T O R S
		public DORMENEXMonitorScheme(string Name)
		{
			// A fresh GUID for a new scheme. Clone overwrites it with the source's ID, so a clone
			// and its original share one ID.
			str_ID = Globals.GetNewGUID();
			str_Name = Name;
		}


		public void AddRule(DORMENEXRule obj_Rule)
		{
			// No try block here, so a duplicate ID throws straight to the caller.
			arr_Rules.Add(obj_Rule.ID,obj_Rule);
		}

		public void AddStep(DORMENEXRule obj_Rule)
		{
			arr_Steps.Add(obj_Rule.ID,obj_Rule);
		}

		public void RemoveRule(DORMENEXRule obj_Rule)
		{
			// Hashtable.Remove on an absent key does nothing, so removing an unknown rule is
			// harmless.
			arr_Rules.Remove(obj_Rule.ID);
		}

		
		/// <summary>
		/// Only rules are refreshed for the stream. Steps in arr_Steps are not visited.
		/// </summary>
		public void RefreshStats(string str_StreamID)
		{
			foreach (object rule in arr_Rules.Keys)
			{
				DORMENEXRule objRule = (DORMENEXRule)arr_Rules[rule];
				objRule.RefreshStats (str_StreamID);
			}
		}



		/// <summary>
		/// Detaches every action and event bundle from the step and spreads them out by 100 units
		/// per index so they do not stack. For example, the third action (i=2) moves 200 to the
		/// right. Actions and events each restart at i=0, so the first of each keeps its X. The
		/// step is then dropped from the table and the main form is told there are changes.
		/// </summary>
		public void SplitStep(DORMENEXRule obj_Step)
		{
			try
			{
				ArrayList arr_Bundles = obj_Step.GetStepActions();
				for(int i=0;i<arr_Bundles.Count;i++)
				{
					DORMENEXBundle obj_Bundle = (DORMENEXBundle)arr_Bundles[i];
					obj_Bundle.SetStep(null);
					obj_Bundle.SetPosition(obj_Bundle.X+100*i,obj_Bundle.Y);
				}
				arr_Bundles = obj_Step.GetStepEvents();
				for(int i=0;i<arr_Bundles.Count;i++)
				{
					DORMENEXBundle obj_Bundle = (DORMENEXBundle)arr_Bundles[i];
					obj_Bundle.SetStep(null);
					obj_Bundle.SetPosition(obj_Bundle.X+100*i,obj_Bundle.Y);
				}
				this.arr_Steps.Remove(obj_Step.ID);
				Globals.frm_Main.ChangesMade(true);
			}
			catch(Exception exc)
			{
				Globals.ThrowError(exc, MethodBase.GetCurrentMethod().Name);
			}
		}



		/// <summary>
		/// Returns the live table, not a copy, so callers that add or remove entries change the
		/// scheme itself.
		/// </summary>
		public Hashtable GetRules()
		{
			return this.arr_Rules;
		}


		public Hashtable GetSteps()
		{
			return this.arr_Steps;
		}

		public Hashtable GetPendingBundles()
		{
			return this.arr_PendingBundles;
		}

		
		/// <summary>
		/// Walks every rule and returns the first one whose event is the given bundle. Returns null
		/// when none matches, or after an exception has been reported. Hashtable order is
		/// undefined, so if several rules matched, the one returned is not fixed.
		/// </summary>
		public DORMENEXRule GetRuleFromEvent(DORMENEXBundle obj_Bundle)
		{
			try
			{
				foreach (object rule in arr_Rules.Keys)
				{
					DORMENEXRule objRule = (DORMENEXRule)arr_Rules[rule];
					DORMENEXBundle objEvent = objRule.GetEvent();
					if(objEvent == obj_Bundle)
						return objRule;
				}
			}
			catch(Exception exc)
			{
				Globals.ThrowError(exc, MethodBase.GetCurrentMethod().Name);
			}
			return null;
		}



		/// <summary>
		/// Same search as GetRuleFromEvent, but checks every bundle in each rule's action table.
		/// </summary>
		public DORMENEXRule GetRuleFromAction(DORMENEXBundle obj_Bundle)
		{
			try
			{
				foreach (object rule in arr_Rules.Keys)
				{
					DORMENEXRule objRule = (DORMENEXRule)arr_Rules[rule];
					Hashtable arr_Actions = objRule.GetActions();
					foreach(object action in arr_Actions.Keys)
					{
						DORMENEXBundle objAction = (DORMENEXBundle)arr_Actions[action];
						if(objAction == obj_Bundle)
							return objRule;
					}
				}
			}
			catch(Exception exc)
			{
				Globals.ThrowError(exc, MethodBase.GetCurrentMethod().Name);
			}
			return null;
		}
		
		
		
		/// <summary>
		/// Deep-copies the scheme, keeping its ID and view settings, then rewires the step links
		/// for each cloned rule. A step shared by several bundles is cloned once: later bundles
		/// find it by ID in the clone's step table. Only steps reached from some rule's event or
		/// action are copied. A step that no rule bundle points to is absent from the clone.
		/// </summary>
		public DORMENEXMonitorScheme Clone()
		{
			DORMENEXMonitorScheme objClone = new DORMENEXMonitorScheme(this.str_Name);
			try
			{
				objClone.ID = this.str_ID;
				objClone.Type = this.str_Type;
				objClone.PanX = this.int_PanX;
				objClone.PanY = this.int_PanY;
				objClone.Scale = this.dbl_Scale;

				foreach(object rule in arr_Rules.Keys)
				{
					DORMENEXRule objRule = (DORMENEXRule)arr_Rules[rule];
					objRule = objRule.Clone();
					objClone.AddRule(objRule);

					// Clone event's step.
					DORMENEXBundle objRuleEvent = objRule.GetEvent();
					// The cloned rule's event still points at the original step until SetStep
					// replaces it with the cloned step, and AddStepEvent registers it back.
					if(objRuleEvent.GetStep() != null)
					{
						DORMENEXRule objStep = objRuleEvent.GetStep();
						DORMENEXRule objCloneStep; 
						Hashtable arr_Steps = objClone.GetSteps();
						if(arr_Steps.Contains(objStep.ID))
							objCloneStep = (DORMENEXRule)arr_Steps[objStep.ID];
						else
						{
							objCloneStep = objStep.Clone();
							objClone.AddStep(objCloneStep);
						}
						objRuleEvent.SetStep(objCloneStep);
						objCloneStep.AddStepEvent(objRuleEvent);
					}

					// Clone action's step.
					Hashtable arr_Actions = objRule.GetActions();
					foreach(object action in arr_Actions.Keys)
					{
						DORMENEXBundle objRuleAction = (DORMENEXBundle)arr_Actions[action];
						if(objRuleAction.GetStep() != null)
						{
							DORMENEXRule objStep = objRuleAction.GetStep();
							DORMENEXRule objCloneStep; 
							Hashtable arr_Steps = objClone.GetSteps();
							if(arr_Steps.Contains(objStep.ID))
								objCloneStep = (DORMENEXRule)arr_Steps[objStep.ID];
							else
							{
								objCloneStep = objStep.Clone();
								objClone.AddStep(objCloneStep);
							}
							objRuleAction.SetStep(objCloneStep);
							objCloneStep.AddStepAction(objRuleAction);
						}
					}
				}

				// Update steps' positions.
				Hashtable arr_CloneSteps = objClone.GetSteps();
				foreach(object step in arr_CloneSteps.Keys)
				{
					DORMENEXRule objStep = (DORMENEXRule)arr_CloneSteps[step];
					objStep.SetPosition(objStep.X, objStep.Y);
				}
				return objClone;
			}
			catch(Exception exc)
			{
				// On failure the error is reported and null is returned instead of a partial
				// clone.
				Globals.ThrowError(exc, MethodBase.GetCurrentMethod().Name);
				return null;
			}
		}
		


		/// <summary>
		/// Draws the whole scheme and returns the union of the regions each drawn item reports. The
		/// result is null when there are no steps and no rules, or when an exception occurs before
		/// the first item is drawn.
		/// </summary>
		public Region PaintDrawingSpace(Graphics gfx_Drawing, 
										bool bln_ShowStats, 
										string str_StreamID, 
										RectangleF rect_Clipbounds, 
										bool bln_ShowHidden)
		{
			DORMENEXRule objRule;
			DORMENEXPendingBundle objPending;
			Region objDrawingRegion = null;
			try
			{
				this.arr_PendingBundles = new Hashtable();

				// Retrieve the items that are waiting in queue table (time based assets.)
				if(str_StreamID != "" && bln_ShowStats)
				{
					// Single quotes in the stream ID are doubled so the value stays inside the SQL
					// string literal.
					string str_SQL = "select * from time_based_asset where streamid = '" + str_StreamID.Replace("'", "''") + "'";
					DataSet dts_Pending = Database.GetHistoryDataset(str_SQL);
					for(int i=0;i<dts_Pending.Tables[0].Rows.Count;i++)
					{
						// Each row's content column is turned into a pending bundle and stored by
						// that bundle's ID. Rules receive this table when drawn.
						objPending = new DORMENEXPendingBundle(dts_Pending.Tables[0].Rows[i]["content"].ToString());
						arr_PendingBundles.Add(objPending.ID,objPending);
					}
				}

				// First paint all steps.
				foreach(object rule in arr_Steps.Keys)
				{
					objRule = (DORMENEXRule)arr_Steps[rule];
					Region rect_Region = objRule.DrawRule(gfx_Drawing,bln_ShowStats,str_StreamID,this.arr_PendingBundles,bln_ShowHidden);
					// The first region is cloned because each returned region is disposed right
					// after it is merged. Later regions are unioned into that clone.
					if(objDrawingRegion==null)
						objDrawingRegion = rect_Region.Clone();
					else
						objDrawingRegion.Union(rect_Region);
					rect_Region.Dispose();

				}

				// Then the rest of the rules.
				foreach(object rule in arr_Rules.Keys)
				{
					objRule = (DORMENEXRule)arr_Rules[rule];
					Region rect_Region = objRule.DrawRule(gfx_Drawing,bln_ShowStats,str_StreamID,this.arr_PendingBundles,bln_ShowHidden);
					if(objDrawingRegion==null)
						objDrawingRegion = rect_Region.Clone();
					else
						objDrawingRegion.Union(rect_Region);
					rect_Region.Dispose();

				}

			}
			catch(Exception exc)
			{
				Globals.ThrowError(exc, MethodBase.GetCurrentMethod().Name);
			}

			return objDrawingRegion;
		}


		/// <summary>
		/// Measures the scheme by drawing every step and rule into a throwaway 1x1 bitmap, with
		/// stats off, no stream, an empty pending table and hidden items included. The bounds
		/// therefore cover hidden items too. With nothing to draw, or after an error, it returns
		/// the rectangle (0,0,1,1).
		/// </summary>
		public RectangleF GetSchemeBounds(Graphics gfx_Drawing)
		{
			DORMENEXRule objRule;
			Region objRegion = null;
			Region objCurrent;
			Graphics objGfx = null;
			Bitmap objBitmap = new Bitmap(1,1);
			try
			{
				objGfx = Graphics.FromImage(objBitmap);
				foreach(object rule in arr_Steps.Keys)
				{
					objRule = (DORMENEXRule)arr_Steps[rule];
					objCurrent = objRule.DrawRule(objGfx,false,"",new Hashtable(),true);
					if(objRegion==null)
						objRegion	 = objCurrent.Clone();
					else
						objRegion.Union(objCurrent);
					objCurrent.Dispose();

				}
				foreach(object rule in arr_Rules.Keys)
				{
					objRule = (DORMENEXRule)arr_Rules[rule];
					objCurrent = objRule.DrawRule(objGfx,false,"",new Hashtable(),true);
					if(objRegion==null)
						objRegion	 = objCurrent.Clone();
					else
						objRegion.Union(objCurrent);
					objCurrent.Dispose();
				}
				if(objRegion!=null)
				{
					RectangleF rect_Bounds = objRegion.GetBounds(objGfx);
					objRegion.Dispose();
					return rect_Bounds;
				}
			}
			catch(Exception exc)
			{
				Globals.ThrowError(exc, MethodBase.GetCurrentMethod().Name);
			}
			finally
			{
				if(objGfx!=null)
					objGfx.Dispose();
				// The finally block disposes the scratch graphics and bitmap on every path,
				// including the early return inside the try.
				objBitmap.Dispose();
			}
			return new RectangleF(0,0,1,1);
		}
		

		/// <summary>
		/// The zoom step is scaled by the current scale, so zooming stays proportional: scale 2
		/// with factor 0.1 becomes 2.2. Pan shifts by the lost visible width, weighted by the
		/// cursor's position, so the point under the cursor stays put. For example, width 1000
		/// going from scale 1 to 1.1 gives 1000-909.1, which rounds to 91; a cursor at X=500
		/// weights that by 0.5, so PanX drops by 45.
		/// </summary>
		public void ZoomIn(double dbl_ZoomFactor, int int_DrawingWidth, int int_DrawingHeight, int int_CurrentX, int int_CurrentY)
		{
			dbl_ZoomFactor *= dbl_Scale;
			double dbl_Scale_OLD	= this.dbl_Scale;
			double dbl_Scale_NEW	= this.dbl_Scale+dbl_ZoomFactor;
			try
			{
				double	dbl_Percentage;
				// Convert.ToInt16 throws outside ±32767. The exception is caught and reported
				// before the scale is assigned, so the scale stays unchanged.
				int		int_WidthDifference		= Convert.ToInt16((int_DrawingWidth/dbl_Scale_OLD) - (int_DrawingWidth/dbl_Scale_NEW));
				dbl_Percentage = int_CurrentX / (double)int_DrawingWidth;
				this.int_PanX	-= (int)(int_WidthDifference * dbl_Percentage);

				int		int_HeightDifference	= Convert.ToInt16((int_DrawingHeight/dbl_Scale_OLD) - (int_DrawingHeight/dbl_Scale_NEW));
				dbl_Percentage = int_CurrentY / (double)int_DrawingHeight;
				this.int_PanY	-= (int)(int_HeightDifference * dbl_Percentage);

				this.dbl_Scale = dbl_Scale_NEW;
				Globals.frm_Main.ChangesMade(true);
			}
			catch(Exception exc)
			{
				Globals.ThrowError(exc, MethodBase.GetCurrentMethod().Name);
			}
		}

		/// <summary>
		/// Mirror of ZoomIn, with the new scale floored at 0.05. The difference is negative, so pan
		/// grows instead. For example, from scale 1 to 0.9 at width 1000: 1000-1111.1 rounds to
		/// -111, a cursor at 500 gives -55 after truncation, and PanX rises by 55.
		/// </summary>
		public void ZoomOut(double dbl_ZoomFactor, int int_DrawingWidth, int int_DrawingHeight, int int_CurrentX, int int_CurrentY)
		{
			dbl_ZoomFactor *= this.dbl_Scale;
			double dbl_Scale_OLD	= this.dbl_Scale;
			double dbl_Scale_NEW	= Math.Max((this.dbl_Scale-dbl_ZoomFactor),0.05);
			try
			{
				double	dbl_Percentage;
				int		int_WidthDifference		= Convert.ToInt16((int_DrawingWidth/dbl_Scale_OLD) - (int_DrawingWidth/dbl_Scale_NEW));
				dbl_Percentage = int_CurrentX / (double)int_DrawingWidth;
				this.int_PanX	-= (int)(int_WidthDifference * dbl_Percentage);

				int		int_HeightDifference	= Convert.ToInt16((int_DrawingHeight/dbl_Scale_OLD) - (int_DrawingHeight/dbl_Scale_NEW));
				dbl_Percentage = int_CurrentY / (double)int_DrawingHeight;
				this.int_PanY	-= (int)(int_HeightDifference * dbl_Percentage);

				this.dbl_Scale = dbl_Scale_NEW;
				Globals.frm_Main.ChangesMade(true);
			}
			catch(Exception exc)
			{
				Globals.ThrowError(exc, MethodBase.GetCurrentMethod().Name);
			}
		}


		public void ResetZoom()
		{
			this.dbl_Scale =1;
			this.int_PanX = 0;
			this.int_PanY =0;
			Globals.frm_Main.ChangesMade(true);
		}


		/// <summary>
		/// Fits the inflated scheme bounds to the viewport. The axis with the smaller ratio sets
		/// the scale, and the other axis is centred. For example, a viewport of 800x600 with bounds
		/// of 400x200 gives ratios 2 and 3. The else branch applies: scale 2, PanX = -X, and PanY =
		/// -(Y - (600-400)/2/2) = -(Y-50).
		/// </summary>
		public void ZoomAll(int int_Width, int int_Height)
		{
			Bitmap	objBitmap = new Bitmap(1,1);
			Graphics objGfx;
			Matrix	objMatrix = new Matrix();
			try
			{
				objGfx = Graphics.FromImage(objBitmap);
				RectangleF objSchemeBounds = GetSchemeBounds(objGfx);
				objSchemeBounds.Inflate(10, 10);

				// The scheme keeps a margin of 10 on each side. Pan is in world units (screen =
				// (world + Pan) * Scale), so the centring offset is divided by the scale.
				if((int_Width/objSchemeBounds.Width) > (int_Height/objSchemeBounds.Height))
				{
					this.dbl_Scale = int_Height/objSchemeBounds.Height;
					this.int_PanX = (int)-(objSchemeBounds.X - (int_Width - dbl_Scale*objSchemeBounds.Width)/2/dbl_Scale);
					this.int_PanY = (int)-objSchemeBounds.Y;
				}
				else
				{
					this.dbl_Scale = int_Width/objSchemeBounds.Width;
					this.int_PanX = (int)-objSchemeBounds.X;
					this.int_PanY = (int)-(objSchemeBounds.Y - (int_Height - dbl_Scale*objSchemeBounds.Height)/2/dbl_Scale);
				}
				Globals.frm_Main.ChangesMade(true);
				objGfx.Dispose();
			}
			catch(Exception exc)
			{
				Globals.ThrowError(exc, MethodBase.GetCurrentMethod().Name);
			}
			objBitmap.Dispose();
			objMatrix.Dispose();

		}

		
		/// <summary>
		/// Renders a square thumbnail whose side is the larger bounds dimension plus 20, with the
		/// scheme centred. For example, bounds of 300x100 give a 320x320 image with offsets 10 and
		/// 110. rect_CurrentView is drawn in red under the same translation, so it must be given in
		/// scheme coordinates.
		/// </summary>
		public Bitmap GetPreviewImage(Rectangle rect_CurrentView)
		{
			Bitmap	objBitmap = new Bitmap(1,1);
			Graphics objGfx;
			Matrix	objMatrix = new Matrix();
			try
			{
				objGfx = Graphics.FromImage(objBitmap);
				RectangleF objSchemeBounds = GetSchemeBounds(objGfx);
				objGfx.Dispose();
				objBitmap.Dispose();
				// The empty-scheme fallback from GetSchemeBounds has width 1, so this test returns
				// null for an empty scheme.
				if(objSchemeBounds.Width>1)
				{
					int int_PreviewWidth, int_PreviewHeight;
					if(objSchemeBounds.Height > objSchemeBounds.Width)
					{
						int_PreviewWidth = (int)objSchemeBounds.Height + 20;
						int_PreviewHeight = (int)objSchemeBounds.Height + 20;
					}
					else
					{
						int_PreviewWidth = (int)objSchemeBounds.Width + 20;
						int_PreviewHeight = (int)objSchemeBounds.Width + 20;
					}
					int int_OffsetX = (int)((int_PreviewWidth - objSchemeBounds.Width)/2);
					int int_OffsetY = (int)((int_PreviewHeight - objSchemeBounds.Height)/2);

					objBitmap = new Bitmap(int_PreviewWidth, int_PreviewHeight);
					objGfx = Graphics.FromImage(objBitmap);
					objGfx.SmoothingMode = SmoothingMode.HighQuality;
					objGfx.CompositingQuality = CompositingQuality.HighQuality;
					objGfx.InterpolationMode = InterpolationMode.HighQualityBicubic;

					objMatrix.Translate(-objSchemeBounds.X+int_OffsetX, -objSchemeBounds.Y+int_OffsetY);
					objGfx.Transform= objMatrix;
					PaintDrawingSpace(objGfx, false, "",new RectangleF(0,0,int_PreviewWidth,int_PreviewHeight), true);
					objGfx.DrawRectangle(Pens.Red,rect_CurrentView);
					objGfx.Dispose();
					objMatrix.Dispose();

					return objBitmap;
				}
				return null;
			}
			catch(Exception exc)
			{
				Globals.ThrowError(exc, MethodBase.GetCurrentMethod().Name);
				return null;
			}
		}


		/// <summary>
		/// Loads a scheme from XML. The id, name, type, pan-x, pan-y and scale attributes must all
		/// be present; a missing one throws and is reported, leaving the fields read before it set.
		/// Steps are loaded before rules, and both receive the step table, so rules are built while
		/// every step already exists. Each child node is deep-cloned before being handed to
		/// DORMENEXRule.
		/// </summary>
		public DORMENEXMonitorScheme(XmlNode xml_Scheme)
		{
			try
			{
				this.str_ID		= xml_Scheme.Attributes["id"].Value;
				this.str_Name	= xml_Scheme.Attributes["name"].Value;
				this.str_Type	= xml_Scheme.Attributes["type"].Value;
				this.int_PanX	= Convert.ToInt32(xml_Scheme.Attributes["pan-x"].Value);
				this.int_PanY	= Convert.ToInt32(xml_Scheme.Attributes["pan-y"].Value);
				this.dbl_Scale	= Convert.ToDouble(xml_Scheme.Attributes["scale"].Value);

				XmlNodeList arr_Steps = xml_Scheme.SelectSingleNode("//steps").ChildNodes;
				foreach (XmlNode item in arr_Steps)
				{
					DORMENEXRule objRule = new DORMENEXRule(item.CloneNode(true),this.arr_Steps);
					this.arr_Steps.Add(objRule.ID,objRule);
				}

				XmlNodeList arr_Rules = xml_Scheme.SelectSingleNode("//rules").ChildNodes;
				foreach (XmlNode item in arr_Rules)
				{
					DORMENEXRule objRule = new DORMENEXRule(item.CloneNode(true),this.arr_Steps);
					this.arr_Rules.Add(objRule.ID,objRule);
				}

			}
			catch(Exception exc)
			{
				Globals.ThrowError(exc, MethodBase.GetCurrentMethod().Name);
			}
		}






		public XmlNode GetSaveXML(XmlDocument xml_Save)
		{
			XmlNode xml_scheme = xml_Save.CreateElement("MonitorScheme");

			try
			{
				XmlNode				xml_Add;
				XmlAttribute		xml_attr;
				
				xml_attr = xml_Save.CreateAttribute("id");
				xml_attr.Value = this.str_ID;
				xml_scheme.Attributes.Append(xml_attr);

				xml_attr = xml_Save.CreateAttribute("name");
				xml_attr.Value = this.str_Name;
				xml_scheme.Attributes.Append(xml_attr);

				xml_attr = xml_Save.CreateAttribute("type");
				xml_attr.Value = this.str_Type;
				xml_scheme.Attributes.Append(xml_attr);

				xml_attr = xml_Save.CreateAttribute("pan-x");
				xml_attr.Value = this.int_PanX.ToString();
				xml_scheme.Attributes.Append(xml_attr);

				xml_attr = xml_Save.CreateAttribute("pan-y");
				xml_attr.Value = this.int_PanY.ToString();
				xml_scheme.Attributes.Append(xml_attr);

				xml_attr = xml_Save.CreateAttribute("scale");
				xml_attr.Value = this.dbl_Scale.ToString();
				xml_scheme.Attributes.Append(xml_attr);

				// The rules element is appended before the steps element, and both stay empty
				// until the loops below fill them.
				xml_Add = xml_Save.CreateElement("rules");
				xml_scheme.AppendChild(xml_Add);

				xml_Add = xml_Save.CreateElement("steps");
				xml_scheme.AppendChild(xml_Add);

				foreach (object item in arr_Rules.Keys)
				{
					DORMENEXRule objRule = (DORMENEXRule)arr_Rules[item];
					xml_scheme.SelectSingleNode("//rules").AppendChild(objRule.GetSaveXML(xml_Save));
				}

				foreach (object item in arr_Steps.Keys)
				{
					DORMENEXRule objRule = (DORMENEXRule)arr_Steps[item];
					xml_scheme.SelectSingleNode("//steps").AppendChild(objRule.GetSaveXML(xml_Save));
				}

				return xml_scheme;
			}
			catch(Exception exc)
			{
				Globals.ThrowError(exc, MethodBase.GetCurrentMethod().Name);
			}
			// Also reached after an error has been reported. The element is returned with whatever
			// had been appended before the failure.
			return xml_scheme;
		}
	}
	
}
