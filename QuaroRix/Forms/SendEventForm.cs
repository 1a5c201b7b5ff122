/*
 * Lets the user pick an event bundle from the main form's project, enter a value for each field of
 * its connector objects, and send the result as an event packet. Load fills the drop-down, and
 * choosing an entry sets obj_CurrentBundle and calls BuildForm. BuildForm creates one group box
 * per connector object and one input control per field, each named with a new GUID. arr_Fields
 * maps those names back to their fields. On Send, GetEventPacketFromControls reads the controls
 * through that map into packet XML, and Globals.SendDORMENEXEvent delivers it.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Collections;
using System.Drawing.Text;
using System.Drawing.Drawing2D;

using QuaroRix.DORMENEXObjects;
using QuaroRix.Utilities;
using QuaroRix.DORMENEXControls;
using IxleVan.WelroLiaPacket;
using IxleVan.SOAP;

namespace QuaroRix.Forms
{
    public partial class SendEventForm : Form
    {

        /// <summary>
        /// A caller may set this before showing the form so that Load preselects the bundle.
        /// Otherwise the drop-down handler sets it, and BuildForm and GetEventPacketFromControls
        /// both read it.
        /// </summary>
        public DORMENEXBundle obj_CurrentBundle;
        /// <summary>
        /// Maps each generated control Name, a GUID, to the DORMENEXField it edits. It is rebuilt with
        /// the panel in BuildForm and read back by name in GetEventPacketFromControls.
        /// </summary>
        private Hashtable arr_Fields;

        public SendEventForm()
        {
            InitializeComponent();
            
            //Enable manual double buffering
            this.SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
            this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            // The Paint gradient is sized from Width and Height, so ResizeRedraw makes it repaint
            // over the whole form after a size change.
            this.SetStyle(ControlStyles.ResizeRedraw, true);
            this.SetStyle(ControlStyles.UserPaint, true);
        }

        private void BuildForm()
        {
            try
            {
                // The panel and the map are rebuilt together, so every input control's Name is a
                // key in arr_Fields when GetEventPacketFromControls looks it up.
                pnl_Event.Controls.Clear();
                arr_Fields = new Hashtable();
                this.Text = "Send Event: " + obj_CurrentBundle.Name;

                foreach (DORMENEXConnectorObject obj_ConObject in obj_CurrentBundle.GetConnectorObjects())
                {
                    CustomGroupBox gbx_Obj = new CustomGroupBox();
                    gbx_Obj.Text = obj_ConObject.Name;
                    gbx_Obj.Width = 400;
                    // There is one 22 px row per field plus one for the caption. For example, 3
                    // fields give (3+1)*22 = 88 px, with field rows at tops 22, 44 and 66.
                    gbx_Obj.Height = (obj_ConObject.GetFields().Count + 1) * 22;

                    ArrayList arr_TempFields = obj_ConObject.GetFields();
                    for (int i = 0; i < arr_TempFields.Count; i++)
                    {
                        DORMENEXConnectorObject.DORMENEXField obj_Field = (DORMENEXConnectorObject.DORMENEXField)arr_TempFields[i];

                        Label lbl_Field = new Label();
                        lbl_Field.Text = obj_Field.Name + " (" + obj_Field.Type + "):";
                        lbl_Field.Top = (i + 1) * 22;
                        lbl_Field.Left = 5;
                        lbl_Field.Height = 18;
                        lbl_Field.Width = 150;
                        string str_Type = obj_Field.Type;
                        gbx_Obj.Controls.Add(lbl_Field);

                        // The control is chosen by exact, case-sensitive type text: "Boolean" gets
                        // a CheckBox, "DateTime" gets a DateTimePicker, and any other type, known
                        // or not, gets a TextBox.
                        if (str_Type == "Boolean")
                        {
                            //Checkbox
                            CheckBox chk_Field = new CheckBox();
                            // Labels are neither named nor mapped, and GetEventPacketFromControls
                            // ignores them because their type matches none of its three cases.
                            chk_Field.Name = Globals.GetNewGUID();
                            chk_Field.Top = (i + 1) * 22;
                            chk_Field.Left = 170;
                            chk_Field.Height = 14;
                            chk_Field.Width = 220;
                            gbx_Obj.Controls.Add(chk_Field);
                            arr_Fields.Add(chk_Field.Name, arr_TempFields[i]);
                        }
                        else if (str_Type == "DateTime")
                        {
                            //DateTimePicker
                            DateTimePicker dtp_Field = new DateTimePicker();
                            dtp_Field.Name = Globals.GetNewGUID();
                            // Date pickers and text boxes sit 3 px above their row top, while
                            // check boxes and labels use the row top itself.
                            dtp_Field.Top = ((i + 1) * 22) - 3;
                            dtp_Field.Left = 170;
                            dtp_Field.Height = 15;
                            dtp_Field.Width = 220;
                            gbx_Obj.Controls.Add(dtp_Field);
                            arr_Fields.Add(dtp_Field.Name, arr_TempFields[i]);
                        }
                        else
                        {
                            //Textbox
                            TextBox tbx_Field = new TextBox();
                            tbx_Field.Name = Globals.GetNewGUID();
                            tbx_Field.Top = ((i + 1) * 22) - 3;
                            tbx_Field.Left = 170;
                            tbx_Field.Height = 10;
                            tbx_Field.Width = 220;
                            gbx_Obj.Controls.Add(tbx_Field);
                            arr_Fields.Add(tbx_Field.Name, arr_TempFields[i]);
                        }
                        
                    }

                    pnl_Event.Controls.Add(gbx_Obj);
                }
            }
            catch (Exception ex)
            {
                Globals.ThrowError(ex, System.Reflection.MethodInfo.GetCurrentMethod().Name);
            }
            

        }

        private void FillEventList()
        {
            // Names are added in the Hashtable's key enumeration order, so the list order is not
            // fixed by insertion order.
            Hashtable arr_Events = Globals.frm_Main.obj_Project.arr_Events;
            ddl_Events.Items.Clear();
            foreach (object obj_Key in arr_Events.Keys)
            {
                DORMENEXBundle obj_Bundle = (DORMENEXBundle)arr_Events[obj_Key];
                ddl_Events.Items.Add(obj_Bundle.Name);
            }
        }

        private void SendEventForm_Load(object sender, EventArgs e)
        {
            // Send stays disabled until a drop-down selection change has built the field panel.
            btn_Send.Enabled = false;
            FillEventList();
            if (obj_CurrentBundle != null)
            {
                // Setting SelectedItem to a listed name raises SelectedIndexChanged, which finds
                // the bundle, builds the panel and enables Send.
                ddl_Events.SelectedItem = obj_CurrentBundle.Name;
            }
        }

        private void SendEventForm_Paint(object sender, PaintEventArgs e)
        {
            Rectangle rect = new Rectangle(0, 0, this.Width, this.Height);
            // The brush runs at 45 degrees from white to the theme colour and is disposed as soon
            // as the fill is done.
            LinearGradientBrush grad = new LinearGradientBrush(rect, Color.White,Globals.ThemeColor, 45);
            e.Graphics.FillRectangle(grad, rect);
            grad.Dispose();
        }

        private void btn_Cancel_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Builds one EventPacketObject per group box, named after the box caption and holding one
        /// field per mapped input control. The objects are wrapped in an EventPacket and a Packet,
        /// and the XML text is returned. If any step throws, the error is shown and "" is returned.
        /// </summary>
        private string GetEventPacketFromControls()
        {
            string str_Event = "";

            try
            {
                EventPacket obj_Packet = new EventPacket( obj_CurrentBundle.Name,
                                                          obj_CurrentBundle.Touchpoint,
                                                          2.2f);
                
                foreach (Control ctl_Box in pnl_Event.Controls)
                {
                    CustomGroupBox gbx_Box = new CustomGroupBox();
                    // This is an exact runtime type comparison, so subclasses of these control
                    // types are not matched. The new instances exist only to supply the types.
                    if (ctl_Box.GetType() == gbx_Box.GetType())
                    {
                        gbx_Box = (CustomGroupBox)ctl_Box;
                        EventPacketObject obj_PacketObject = new EventPacketObject(gbx_Box.Text, 2.2f);
                        foreach (Control ctl_Ctrl in gbx_Box.Controls)
                        {
                            TextBox tbx_Text = new TextBox();
                            DateTimePicker dtp_Date = new DateTimePicker();
                            CheckBox chk_Check = new CheckBox();

                            if (ctl_Ctrl.GetType() == tbx_Text.GetType())
                            {
                                DORMENEXConnectorObject.DORMENEXField obj_Field = (DORMENEXConnectorObject.DORMENEXField)arr_Fields[ctl_Ctrl.Name];
                                string str_Type = obj_Field.Type;
                                // A text box left empty adds no field, so that field is absent
                                // from the packet.
                                if (ctl_Ctrl.Text != "")
                                {
                                    if (str_Type == "String")
                                        obj_PacketObject.addField(obj_Field.Name, ctl_Ctrl.Text, str_Type);
                                    else
                                        obj_PacketObject.addField(obj_Field.Name, ctl_Ctrl.Text, str_Type);
                                    
                                }
                            }
                            else if (ctl_Ctrl.GetType() == dtp_Date.GetType())
                            {
                                dtp_Date = (DateTimePicker)ctl_Ctrl;
                                DORMENEXConnectorObject.DORMENEXField obj_Field = (DORMENEXConnectorObject.DORMENEXField)arr_Fields[ctl_Ctrl.Name];
                                // Dates are always sent as year-month-day, a literal T, then
                                // 24-hour time without fractions or offset. The invariant culture
                                // keeps separators and digits independent of the user's locale.
                                obj_PacketObject.addField(obj_Field.Name, dtp_Date.Value.ToString("yyyy-MM-ddTHH:mm:ss", System.Globalization.CultureInfo.InvariantCulture), obj_Field.Type);
                            }
                            else if (ctl_Ctrl.GetType() == chk_Check.GetType())
                            {
                                chk_Check = (CheckBox)ctl_Ctrl;
                                DORMENEXConnectorObject.DORMENEXField obj_Field = (DORMENEXConnectorObject.DORMENEXField)arr_Fields[ctl_Ctrl.Name];
                                // bool.ToString yields "True" or "False", and an unchecked box is
                                // still sent as "False".
                                obj_PacketObject.addField(obj_Field.Name, chk_Check.Checked.ToString(), obj_Field.Type);
                            }

                        }
                        obj_Packet.addEventObject(obj_PacketObject);
                    }

                    
                }

                // The outer packet carries the bundle's touchpoint, the local send time and a
                // fixed system name. toXML produces the text that is sent.
                Packet obj_Package = new Packet(obj_CurrentBundle.Touchpoint, obj_Packet, 2.2f);
                obj_Package.setTimestamp(DateTime.Now);
                obj_Package.setSystem("DORMENEX Event Flow Monitor");

                str_Event = obj_Package.toXML();
            }
            catch (Exception ex)
            {
                Globals.ThrowError(ex, System.Reflection.MethodInfo.GetCurrentMethod().Name);
            }

            return str_Event;
        }

        /// <summary>
        /// The form closes only when SendDORMENEXEvent returns true. On false it stays open with
        /// its entries intact, and finally restores the cursor on every path of the inner try.
        /// </summary>
        private void btn_Send_Click(object sender, EventArgs e)
        {
            string str_EventPacket;
            this.Cursor = Cursors.WaitCursor;
            
            try
            {
                str_EventPacket = GetEventPacketFromControls();
                
                try
                {
                    if (Globals.SendDORMENEXEvent(str_EventPacket))
                    {
                        this.Cursor = Cursors.Arrow;
                        MessageBox.Show("Event sent successfully.");
                        this.Close();
                    }
                }
                catch (Exception ex)
                {
                    this.Cursor = Cursors.Arrow;
                    Globals.ThrowError(ex, System.Reflection.MethodInfo.GetCurrentMethod().Name);
                }
                finally
                {
                    this.Cursor = Cursors.Arrow;
                }
            }
            catch (Exception ex)
            {
                Globals.ThrowError(ex, System.Reflection.MethodInfo.GetCurrentMethod().Name);
            }
            
        }

        /// <summary>
        /// Searches the project's events by display name, and the first bundle whose name equals
        /// the selection becomes current. If none matches, obj_CurrentBundle keeps its earlier
        /// value and that bundle's panel is rebuilt.
        /// </summary>
        private void ddl_Events_SelectedIndexChanged(object sender, EventArgs e)
        {
            btn_Send.Enabled = true;
            Hashtable arr_Events = Globals.frm_Main.obj_Project.arr_Events;
            foreach (object obj_Key in arr_Events.Keys)
            {
                DORMENEXBundle obj_Bundle = (DORMENEXBundle)arr_Events[obj_Key];
                if (obj_Bundle.Name == ddl_Events.SelectedItem.ToString())
                {
                    obj_CurrentBundle = obj_Bundle;
                    break;
                }
            }

            if (obj_CurrentBundle != null)
                BuildForm();
        }
    }
}
