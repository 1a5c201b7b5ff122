/*
 * Draws one tab of a custom tab strip with GDI+: a rounded outline whose base flares into the
 * strip's baseline, a drop shadow, a gradient chosen by mouse state, an optional 16-pixel icon and
 * the name. CreatePath measures the name, sets Width and caches the outline at the current Left.
 * GetRegion and DrawTab both use that cached outline, and DrawTab builds it only when none exists
 * yet, so a moved or renamed tab needs another CreatePath call.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using QuaroRix.Utilities;
using System.Drawing.Drawing2D;
using System.Reflection;
using QuaroRix.Properties;

namespace QuaroRix.DORMENEXControls
{    
    public class TopTab
    {
        string str_ID = "";
        string str_Name = "";
        bool bln_Visible = true;
        int int_X = 0;
        int int_Width = 0;
        public Control obj_Control;
        /// <summary>
        /// Cached outline; null until CreatePath runs, and replaced, with the old one disposed, on
        /// each later call.
        /// </summary>
        GraphicsPath gp_Tab;
        Image img_Tab;

        public TopTab(string Name, Image TabIcon)
        {
            str_ID = Globals.GetNewGUID();
            str_Name = Name;
            img_Tab = TabIcon;
            
        }

        /// <summary>
        /// The GUID of the Tab.
        /// </summary>
        public string ID
        {
            get
            {
                return str_ID;
            }
            set
            {
                str_ID = value;
            }
        }

        /// <summary>
        /// The Display name of the tab.
        /// </summary>
        public string Name
        {
            get
            {
                return str_Name;
            }
            set
            {
                str_Name = value;
            }
        }

        /// <summary>
        /// The left coordinate of the Tab.
        /// </summary>
        public int Left
        {
            get
            {
                return int_X;
            }
            set
            {
                int_X = value;
            }
        }

        /// <summary>
        /// The width of the Tab.
        /// </summary>
        public int Width
        {
            get
            {
                return int_Width;
            }
            set
            {
                int_Width = value;
            }
        }

        /// <summary>
        /// Determines if the Tab is visible.
        /// </summary>
        public bool Visible
        {
            get
            {
                return bln_Visible;
            }
            set
            {
                bln_Visible = value;
            }
        }
        /// <summary>
        /// Determines a region of the tab.
        /// </summary>
        /// <returns>The Tab Region.</returns>
        public Region GetRegion()
        {
            // Returns null before the outline exists; otherwise each call returns a new Region,
            // which the caller must dispose.
            if (gp_Tab != null)
                return new Region(gp_Tab);
            else
                return null;
        }
        /// <summary>
        /// Create the outline of the tab.
        /// </summary>
        /// <param name="int_SpaceHeight">The height of the Tab Host panel.</param>
        public void CreatePath(int int_SpaceHeight)
        {
            // Must stay the same font and size as the one in DrawTab, or the measured width stops
            // fitting the drawn text.
            Font fnt_Label = new Font(Settings.Default.MainFont, 12.0f, FontStyle.Regular, GraphicsUnit.Pixel);
           
            SizeF sz_Size;
            Bitmap bm_Dummy = new Bitmap(1, 1);
            Graphics gfx_Dummy = Graphics.FromImage(bm_Dummy);
            try
            {

                if (gp_Tab != null)
                    gp_Tab.Dispose();
                gp_Tab = new GraphicsPath();
                sz_Size = gfx_Dummy.MeasureString(str_Name, fnt_Label);

                // Width is the text width plus 60 pixels: the name is drawn 38 pixels in from
                // Left, after the icon at 18, which leaves 22 pixels past the text for the right
                // side and its flare. A name measuring 40 pixels gives a Width of 100.
                int_Width = Convert.ToInt32(sz_Size.Width + 60);
                gp_Tab.AddLine(new Point(int_X, int_SpaceHeight + 5), new Point(int_X, int_SpaceHeight));
                // The outline starts at (Left, H+5), 5 pixels below the host height H, and rises
                // to (Left, H). This radius-10 arc then starts at the bottom of its circle and
                // sweeps back 90 degrees to (Left+10, H-10), giving the outward left flare.
                gp_Tab.AddArc(new Rectangle(int_X - 10, int_SpaceHeight - 20, 20, 20), 90, -90);
                gp_Tab.AddLine(int_X + 10, int_SpaceHeight - 10, int_X + 10, 10);
                gp_Tab.AddArc(new Rectangle(int_X + 10, 0, 20, 20), 180, 90);
                gp_Tab.AddLine(int_X + 20, 0, int_X + int_Width - 30, 0);
                gp_Tab.AddArc(new Rectangle(int_X + int_Width - 30, 0, 20, 20), 270, 90);
                gp_Tab.AddLine(int_X + int_Width - 10, 10, int_X + int_Width - 10, int_SpaceHeight - 10);
                gp_Tab.AddArc(new Rectangle(int_X + int_Width - 10, int_SpaceHeight - 20, 20, 20), 180, -90);
                gp_Tab.AddLine(new Point(int_X + int_Width, int_SpaceHeight), new Point(int_X + int_Width, int_SpaceHeight + 5));
                // Closing the figure joins (Left+Width, H+5) back to the start, so the shape and
                // its region include a 5-pixel strip below the host height.
                gp_Tab.CloseFigure();
            }
            catch (Exception e)
            {
                Globals.ThrowError(e, MethodBase.GetCurrentMethod().Name);
            }
            finally
            {
                gfx_Dummy.Dispose();
                bm_Dummy.Dispose();
                fnt_Label.Dispose();
            }
        }
        /// <summary>
        /// Draw the tab.
        /// </summary>
        /// <param name="gfx_Tab">The Grpahics object to draw the tab on.</param>
        /// <param name="str_Mode">The Mouse Over mode (Default, Selected, MouseOver).</param>
        /// <param name="int_SpaceWidth">The width of the Tab Host panel.</param>
        /// <param name="int_SpaceHeight">The height of the Tab Host panel.</param>
        public void DrawTab(Graphics gfx_Tab, string str_Mode, int int_SpaceWidth, int int_SpaceHeight)
        {
            Font fnt_Label = new Font(Settings.Default.MainFont, 12.0f, FontStyle.Regular, GraphicsUnit.Pixel);
            LinearGradientBrush lgb_Background;
            Rectangle rt_Grad;
            GraphicsPath gp_Shadow;
            Matrix mt_Translate = new Matrix();
            Pen p_Line = new Pen(Globals.ThemeColor);

            try
            {
                if (gp_Tab == null)
                    CreatePath(int_SpaceHeight);
                // The gradient spans the outline's full width from y = 0 to H, so every fill runs
                // top to bottom across the whole tab.
                rt_Grad = new Rectangle(int_X, 0, Convert.ToInt32(gp_Tab.GetBounds().Width), int_SpaceHeight + 1);

                // Mode strings are compared exactly; any value other than "MouseOver" or
                // "Selected" falls through to the theme-colored default gradient.
                if (str_Mode == "MouseOver")
                    lgb_Background = new LinearGradientBrush(rt_Grad, Color.White, Color.Coral, LinearGradientMode.Vertical);
                else if (str_Mode == "Selected")
                {
                    // For the selected tab a 2-pixel white strip is painted under its base, rows H
                    // and H+1, before the shape is drawn.
                    gfx_Tab.FillRectangle(Brushes.White, new Rectangle(int_X, int_SpaceHeight, int_Width, 2));
                    lgb_Background = new LinearGradientBrush(rt_Grad, Color.Gainsboro, Color.White, LinearGradientMode.Vertical);
                }
                else
                    lgb_Background = new LinearGradientBrush(rt_Grad, Globals.ThemeColor, Color.White, LinearGradientMode.Vertical);

                // The shadow is a copy of the outline shifted 4 pixels right and filled in
                // translucent black (alpha 100). It is painted first, so the tab covers all of it
                // except a sliver along the right edge.
                gp_Shadow = (GraphicsPath)gp_Tab.Clone();
                mt_Translate.Translate(4.0f, 0.0f);
                gp_Shadow.Transform(mt_Translate);
                using (SolidBrush sb_Shadow = new SolidBrush(Color.FromArgb(100, 0, 0, 0)))
                    gfx_Tab.FillPath(sb_Shadow, gp_Shadow);
                gfx_Tab.FillPath(lgb_Background, gp_Tab);
                gfx_Tab.DrawPath(p_Line, gp_Tab);
                if (str_Mode == "Selected")
                {
                    // Only the selected tab draws the strip's baseline, from 0 to its Left and
                    // from its right edge to the host width. This leaves a gap under the tab so it
                    // reads as joined to the area below.
                    gfx_Tab.DrawLine(p_Line, 0, int_SpaceHeight, int_X, int_SpaceHeight);
                    gfx_Tab.DrawLine(p_Line, int_X + int_Width, int_SpaceHeight, int_SpaceWidth, int_SpaceHeight);
                }
                using (SolidBrush sb_Text = new SolidBrush(Color.Black))
                    gfx_Tab.DrawString(str_Name, fnt_Label, sb_Text, int_X + 38, 4);
                if(img_Tab != null)
                    gfx_Tab.DrawImage(img_Tab, new Rectangle(int_X + 18, 4, 16, 16));

                // Sets the Graphics transform back to identity, including any transform the caller
                // had set; the shadow offset was applied to the cloned path, not to gfx_Tab.
                gfx_Tab.ResetTransform();
                gp_Shadow.Dispose();
                lgb_Background.Dispose();
            }
            catch (Exception e)
            {
                Globals.ThrowError(e, MethodBase.GetCurrentMethod().Name);
            }
            finally
            {
                p_Line.Dispose();
                mt_Translate.Dispose();
                fnt_Label.Dispose();
            }
        }
    }    
}
