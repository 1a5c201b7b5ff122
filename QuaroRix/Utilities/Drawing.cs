/*
 * Static GDI+ helpers for drawing a diagram: a cycling colour palette, rounded-rectangle paths,
 * small circular badges holding a number or letter, curved arrow connectors and icon lookup by
 * element type. DrawLine relies on DrawStats and GetNextLetter. A split connector is drawn as two
 * short stubs, each tagged with a badge. The badge letter comes from the static str_SplitCount
 * field, which each split call advances, so consecutive split connectors are labelled A, B, C and
 * so on. Exceptions are passed to Globals.ThrowError with the method name.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace QuaroRix.Utilities
{
    class Drawing
    {
        /// <summary>
        /// Wraps the index by repeatedly subtracting the palette length, so with eight colours an
        /// index of 10 becomes 2 (Blue) and 17 becomes 1 (Green). Only non-negative indexes are
        /// wrapped.
        /// </summary>
        public static Color GetColor(int Index)
        {
            while (!(Index < arr_Colors.Length))
                Index -= arr_Colors.Length;

            return arr_Colors[Index];
        }

        /// <summary>
        /// Letter of the most recent split connector, shared by every DrawLine call; it starts
        /// empty, so the first split gets A.
        /// </summary>
        private static string str_SplitCount = "";
        private static Color[] arr_Colors = new Color[] { Color.Red, Color.Green, Color.Blue, Color.Yellow,
        Color.Purple, Color.Orange, Color.Pink, Color.Aqua};

        /// <summary>
        /// Steps A through F to the next letter. G, the empty string and any other input restart at
        /// A, so split labels cycle through seven letters.
        /// </summary>
        public static string GetNextLetter(string str_Current)
        {
            switch (str_Current)
            {
                case "A":
                    return "B";
                case "B":
                    return "C";
                case "C":
                    return "D";
                case "D":
                    return "E";
                case "E":
                    return "F";
                case "F":
                    return "G";
                default:
                    return "A";
            }
        }
        /// <summary>
        /// Draws a filled badge whose colour depends on the text: a number above zero gets green,
        /// zero or below gets maroon, and non-numeric text such as a split letter gets aquamarine
        /// to blue.
        /// </summary>
        public static void DrawStats(Graphics gfx_Stats, int int_X, int int_Y, string str_Stats)
        {
            Rectangle rect_Circle;
            Font font_Summary = new Font(QuaroRix.Properties.Settings.Default.MainFont, 10, FontStyle.Regular);
            StringFormat strFrmt_Summary = new StringFormat();
            try
            {
                strFrmt_Summary.Alignment = StringAlignment.Center;
                LinearGradientBrush gradBrush_Stats;
                int int_Stats;

                // The badge is 20 by 20 at (int_X, int_Y) unless the text is wider than 20. In
                // that case its width becomes the text width plus 5, and it grows leftward while
                // keeping its right edge at int_X + 20. For example, text 35 wide gives a width of
                // 40 starting at int_X - 20.
                SizeF strSize_Summary = gfx_Stats.MeasureString(str_Stats, font_Summary);
                //calculate circle size, default is 20
                if (strSize_Summary.Width > 20)
                    rect_Circle = new Rectangle(Convert.ToInt16(int_X + 20 - (strSize_Summary.Width + 5)), int_Y, Convert.ToInt16(((strSize_Summary.Width + 5))), 20);
                else
                    rect_Circle = new Rectangle(int_X, int_Y, 20, 20);

                if (Globals.IsNumeric(str_Stats))
                {
                    // Values outside the Int16 range throw here and end up in the catch block.
                    int_Stats = Convert.ToInt16(str_Stats);
                    if (int_Stats > 0)
                    {
                        gradBrush_Stats = new LinearGradientBrush(rect_Circle, Color.ForestGreen, Color.LightGreen, LinearGradientMode.ForwardDiagonal);
                    }
                    else
                    {
                        gradBrush_Stats = new LinearGradientBrush(rect_Circle, Color.Maroon, Color.MistyRose, LinearGradientMode.ForwardDiagonal);
                    }
                }
                else
                    gradBrush_Stats = new LinearGradientBrush(rect_Circle, Color.Aquamarine, Color.Blue, LinearGradientMode.ForwardDiagonal);

                gfx_Stats.FillEllipse(gradBrush_Stats, rect_Circle);
                gfx_Stats.DrawEllipse(Pens.Black, rect_Circle);

                // The text rectangle is shifted 3 pixels down inside the badge and centred
                // horizontally by the StringFormat.
                gfx_Stats.DrawString(str_Stats, font_Summary, Brushes.White, new Rectangle(rect_Circle.X, rect_Circle.Y + 3, rect_Circle.Width, rect_Circle.Height), strFrmt_Summary);
                gradBrush_Stats.Dispose();
            }
            catch (Exception ex)
            {
                Globals.ThrowError(ex, System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
            finally
            {
                strFrmt_Summary.Dispose();
                font_Summary.Dispose();
            }
        }

        /// <summary>
        /// The second argument is used as the side of the square each corner arc is drawn in, so it
        /// acts as a diameter, and each straight edge is inset by half of it (integer division).
        /// For a 100 by 50 rectangle and a value of 20, the corner squares are 20 by 20 and the top
        /// edge runs from X+10 to X+90.
        /// </summary>
        public static GraphicsPath GetRoundedRectangle(Rectangle rect_Border, int int_CornerDiameter)
        {
            int int_X = rect_Border.X;
            int int_Y = rect_Border.Y;
            int int_Width = rect_Border.Width;
            int int_Height = rect_Border.Height;
            int int_Radius = int_CornerDiameter;
            GraphicsPath gpth_RoundedRect = new GraphicsPath();
            try
            {
                RectangleF rectf_OuterRect = new RectangleF(int_X, int_Y, int_Width, int_Height);
                RectangleF rectf_ArcHolder = new RectangleF(rectf_OuterRect.Location, new SizeF(int_Radius, int_Radius));
                // The corner arcs are added from the top left round to the bottom left, each
                // followed by a straight edge. In an open figure, GraphicsPath links each added
                // segment to the end of the previous one, and CloseFigure joins the end back to
                // the start.
                gpth_RoundedRect.AddArc(rectf_ArcHolder, 180, 90);//Draw top Left
                gpth_RoundedRect.AddLine((int_X + Convert.ToInt16((int_Radius / 2))), int_Y, ((int_X + int_Width) - Convert.ToInt16(int_Radius / 2)), int_Y);//Draw top line
                // Moving only the X or Y of the single holder square walks it to each corner in
                // turn: top right, bottom right, then bottom left.
                rectf_ArcHolder.X = rectf_OuterRect.Right - int_Radius;
                gpth_RoundedRect.AddArc(rectf_ArcHolder, 270, 90);//Draw top Right

                gpth_RoundedRect.AddLine(int_X + int_Width, (int_Y + Convert.ToInt16(int_Radius / 2)), int_X + int_Width, int_Y + int_Height - Convert.ToInt16(int_Radius / 2));//Draw line down to bottom

                rectf_ArcHolder.Y = rectf_OuterRect.Bottom - int_Radius;
                gpth_RoundedRect.AddArc(rectf_ArcHolder, 0, 90);//Draw bottom right

                gpth_RoundedRect.AddLine(int_X + Convert.ToInt16(int_Radius / 2), (int_Y + int_Height), ((int_X + int_Width) - Convert.ToInt16(int_Radius / 2)), int_Y + int_Height);//Draw bottom line
                rectf_ArcHolder.X = rectf_OuterRect.Left;
                gpth_RoundedRect.AddArc(rectf_ArcHolder, 90, 90);//Draw bottom left
                gpth_RoundedRect.AddLine(int_X, (int_Y + Convert.ToInt16(int_Radius / 2)), int_X, ((int_Y + int_Height) - Convert.ToInt16(int_Radius / 2)));//Draw line up to top

                gpth_RoundedRect.CloseFigure();
            }
            catch (Exception ex)
            {
                Globals.ThrowError(ex, System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
            // The caller owns and must dispose the returned path. If ThrowError returns, the path
            // built so far is still returned.
            return gpth_RoundedRect;
        }

        /// <summary>
        /// Draws a connector from pt1 to pt2 that ends in an arrowhead. It is dashed for a
        /// reference event, drawn with a fine custom dash for a default action, and solid
        /// otherwise; the reference-event check wins if both flags are set.
        /// </summary>
        public static void DrawLine(Graphics gfx_Line, Point pt1, Point pt2, Color LineColor, int LineWidth, bool bln_ReferenceEvent, bool bln_DefaultAction, bool bln_Split)
        {
            GraphicsPath path = new GraphicsPath();
            Point[] line;
            float[] fltArr_Vals = new float[2];
            line = new Point[4];
            Pen pen_Connector = new Pen(LineColor);

            try
            {
                pen_Connector.Width = LineWidth;
                pen_Connector.StartCap = LineCap.Round;
                pen_Connector.EndCap = LineCap.ArrowAnchor;
                if (bln_ReferenceEvent)
                {
                    pen_Connector.DashStyle = DashStyle.Dash;
                }
                else if (bln_DefaultAction)
                {
                    // Dash and gap lengths are in units of the pen width, so 0.5 gives a dash and
                    // a gap each half as long as the line is wide.
                    fltArr_Vals[0] = .5F;
                    fltArr_Vals[1] = .5F;
                    pen_Connector.DashPattern = fltArr_Vals;
                    pen_Connector.DashStyle = DashStyle.Custom;
                }
                // A split connector draws no curve between the points. Instead a 15-pixel stub
                // leaves pt1 downward and another enters pt2 from above, each tagged with a badge
                // showing the same new letter. The badges sit 10 pixels left of the point so that
                // a 20-wide circle centres on the stub. The upper badge spans pt2.Y - 38 to pt2.Y
                // - 18, leaving 3 pixels above the stub.
                if (bln_Split)
                {
                    str_SplitCount = GetNextLetter(str_SplitCount);
                    gfx_Line.DrawLine(pen_Connector, pt1.X, pt1.Y, pt1.X, pt1.Y + 15);
                    DrawStats(gfx_Line, pt1.X - 10, pt1.Y + 18, str_SplitCount);
                    DrawStats(gfx_Line, pt2.X - 10, pt2.Y - 38, str_SplitCount);
                    gfx_Line.DrawLine(pen_Connector, pt2.X, pt2.Y - 15, pt2.X, pt2.Y);
                }
                else
                {
                    // Otherwise a four-point cardinal spline with a low tension of 0.2 runs
                    // through pt1, two inner control points and pt2.
                    line[0] = pt1;
                    // Black connectors place their inner points 3 pixels in from each end
                    // horizontally and min(16, dy/3) pixels vertically; a drop of 30, for example,
                    // gives 10.
                    if (pen_Connector.Color == Color.Black)
                    {
                        line[1] = new Point(pt1.X + 3, pt1.Y + Math.Min(16, (pt2.Y - pt1.Y) / 3));
                        line[2] = new Point(pt2.X - 3, pt2.Y - Math.Min(16, (pt2.Y - pt1.Y) / 3));
                    }
                    else
                    {
                        // Coloured connectors are drawn partly transparent with alpha 200. Their
                        // inner points move toward the other end by max(4, dx/15) horizontally and
                        // abs(max(16, dy/5)) vertically. From (0,0) to (300,200) this gives
                        // (20,40) and (280,160).
                        pen_Connector.Color = Color.FromArgb(200, LineColor.R, LineColor.G, LineColor.B);
                        if (pt1.X > pt2.X)
                        {
                            line[1] = new Point((pt1.X - Math.Max(4, (pt1.X - pt2.X) / 15)), pt1.Y + Math.Abs(Math.Max(16, (pt2.Y - pt1.Y) / 5)));
                            line[2] = new Point((pt2.X + Math.Max(4, (pt1.X - pt2.X) / 15)), pt2.Y - Math.Abs(Math.Max(16, (pt2.Y - pt1.Y) / 5)));
                        }
                        else
                        {
                            line[1] = new Point(pt1.X + Math.Max(4, (pt2.X - pt1.X) / 15), pt1.Y + Math.Abs(Math.Max(16, (pt2.Y - pt1.Y) / 5)));
                            line[2] = new Point(pt2.X - Math.Max(4, (pt2.X - pt1.X) / 15), pt2.Y - Math.Abs(Math.Max(16, (pt2.Y - pt1.Y) / 5)));
                        }
                    }
                    line[3] = pt2;

                    gfx_Line.DrawCurve(pen_Connector, line, .2F);
                }
            }
            catch (Exception ex)
            {
                Globals.ThrowError(ex, System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
            finally
            {
                pen_Connector.Dispose();
                path.Dispose();
            }
        }

        /// <summary>
        /// Maps an element type to an icon bitmap; for Action or Event the connector name, matched
        /// case-insensitively, also picks the icon. Unknown connectors fall back to the generic
        /// icon, while an unrecognised type returns null.
        /// </summary>
        public static Image GetConnectorImage(string str_Connector, string str_Type, bool bln_SyntheticEvent)
        {
            Bitmap img_Icon = null;
            try
            {
                if (str_Type == "Action")
                {
                    switch (str_Connector.ToLower())
                    {
                        case "human":
                            img_Icon = Properties.Resources.connector_interact_action;
                            break;
                        case "email":
                            img_Icon = Properties.Resources.connector_email_action;
                            break;
                        case "http":
                            img_Icon = Properties.Resources.connector_http_action;
                            break;
                        case "ftp":
                            img_Icon = Properties.Resources.connector_ftp_action;
                            break;
                        case "file":
                            img_Icon = Properties.Resources.connector_file_action;
                            break;
                        case "rdbms":
                            img_Icon = Properties.Resources.connector_rdbms_action;
                            break;
                        case "mq":
                            img_Icon = Properties.Resources.connector_mq_action;
                            break;
                        default:
                            img_Icon = Properties.Resources.connector_generic_action;
                            break;
                    }
                }
                else if (str_Type == "Event")
                {
                    switch (str_Connector.ToLower())
                    {
                        case "human":
                            img_Icon = Properties.Resources.connector_interact_event;
                            break;
                        case "email":
                            img_Icon = Properties.Resources.connector_email_event;
                            break;
                        case "http":
                            img_Icon = Properties.Resources.connector_http_event;
                            break;
                        case "ftp":
                            img_Icon = Properties.Resources.connector_ftp_event;
                            break;
                        case "file":
                            img_Icon = Properties.Resources.connector_file_event;
                            break;
                        case "rdbms":
                            img_Icon = Properties.Resources.connector_rdbms_event;
                            break;
                        case "mq":
                            img_Icon = Properties.Resources.connector_mq_event;
                            break;
                        default:
                            img_Icon = Properties.Resources.connector_generic_event;
                            break;
                    }
                }
                else if (str_Type == "Expanded Rule")
                {
                    img_Icon = Properties.Resources.ip_expanded;
                }
                else if (str_Type == "Collapsed Rule")
                {
                    img_Icon = Properties.Resources.ip_collapsed;
                }
                else if (str_Type == "Step")
                {
                    img_Icon = Properties.Resources.step;
                }
                else if (str_Type == "Monitor Scheme")
                {
                    img_Icon = Properties.Resources.branch_view;
                }
                else if (str_Type == "Event Flow")
                {
                    img_Icon = Properties.Resources.event_flow;
                }
                else if (str_Type == "Time Delay")
                {
                    img_Icon = Properties.Resources.stopwatch;
                }
                else if (str_Type == "Subflow")
                {
                    img_Icon = Properties.Resources.branch_element;
                }
            }
            catch (Exception ex)
            {
                QuaroRix.Utilities.Globals.ThrowError(ex, System.Reflection.MethodBase.GetCurrentMethod().Name);
            }
            // White pixels in the chosen bitmap are made transparent before it is returned. The
            // null check covers unmatched types and failures caught above.
            if(img_Icon != null)
                img_Icon.MakeTransparent(Color.White);
            return img_Icon;
        }
    }
}
