/*
 * Draws a line chart of a project's events on a custom-painted user control. RefreshChart builds a
 * new chart with one colored series per event. CreateLineChart fills each series' points, records
 * the largest Y in dbl_MaxValue and requests a repaint. Chart_Paint clears to white and draws the
 * title, then PaintGraph scales every series into a black plot area, lists the series that have
 * positive values and frames the area.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Collections;
using QuaroRix.DORMENEXObjects;
using System.Collections.Generic;
using QuaroRix.Utilities;
namespace QuaroRix.Charting
{
    public class ChartWindow : UserControl
    {
        private IContainer components = null;
        /// <summary>
        /// Largest Y over all series from the last CreateLineChart; PaintGraph scales heights by it
        /// and draws no lines while it is zero.
        /// </summary>
        private float dbl_MaxValue = 0;
        /// <summary>
        /// Null until RefreshChart runs; PaintGraph draws nothing while it is null.
        /// </summary>
        public DORMENEXChart obj_ChartInfo;

        public ChartWindow()
        {
            InitializeComponent();

            // These styles stop flicker, and ResizeRedraw repaints after a resize so the scaled
            // lines follow the new size.
            this.SetStyle(System.Windows.Forms.ControlStyles.OptimizedDoubleBuffer, true);
            this.SetStyle(System.Windows.Forms.ControlStyles.AllPaintingInWmPaint, true);
            this.SetStyle(System.Windows.Forms.ControlStyles.ResizeRedraw, true);
            this.SetStyle(System.Windows.Forms.ControlStyles.UserPaint, true);

            this.SetStyle(System.Windows.Forms.ControlStyles.SupportsTransparentBackColor, true);
        }
        
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Name = "Chart";
            this.Size = new Size(501, 406);
            this.Load += new EventHandler(this.Chart_Load);
            this.Paint += new PaintEventHandler(this.Chart_Paint);
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Replaces the chart on each call. With a null project or event table the chart stays
        /// empty and no repaint is requested. Series colors follow the position of each event in
        /// the table's key order.
        /// </summary>
        public void RefreshChart(DORMENEXProject obj_Project)
        {
            ChartDataItem cdi;
            DORMENEXBundle evt;
            int intIndex = 0;
            this.obj_ChartInfo = new DORMENEXChart();

            if ((obj_Project != null) && (obj_Project.arr_Events != null))
            {
                this.obj_ChartInfo.Name = "All Events in Project";
                this.obj_ChartInfo.YLabel = "Occurrences";

                foreach (object key in obj_Project.arr_Events.Keys)
                {
                    evt = (DORMENEXBundle)obj_Project.arr_Events[key];
                    cdi = new ChartDataItem(evt.ID, evt.Name, "Event", Drawing.GetColor(intIndex));
                    this.obj_ChartInfo.AddData(cdi);
                    intIndex++;
                }
                this.CreateLineChart();
            }
        }

        public void CreateLineChart()
        {
            ArrayList arr_Data = this.obj_ChartInfo.DataList;
            // Reset so a smaller data set is scaled to its own peak.
            this.dbl_MaxValue = 0;

            ChartDataItem cdi;
            for (int i = 0; i < arr_Data.Count; i++)
            {
                cdi = (ChartDataItem)arr_Data[i];
                cdi.Data = cdi.GetLineData(20, 60);

                foreach (PointF pf in cdi.Data)
                {
                    this.dbl_MaxValue = Math.Max(this.dbl_MaxValue, pf.Y);
                }
            }
            this.Invalidate();
        }

        #region Drawing
        private void Chart_Load(object sender, EventArgs e)
        {

        }

        private void PaintGraph(System.Drawing.Graphics gfx)
        {
            if (this.obj_ChartInfo != null)
            {
                ArrayList arr_Data = this.obj_ChartInfo.DataList;
                ChartDataItem cdi;
                GraphicsPath pth_;
                // Inset 4 px at the sides, 15 at the top and 3 at the bottom, giving 493 by 388 at
                // the default size.
                Rectangle rct_Area = new Rectangle(4, 15, this.Width - 8, this.Height - 18);
                PointF[] pnt_Points;
                int idx;
                // Series with a point above zero, without duplicates; only these get a legend
                // line.
                List<ChartDataItem> arr_Used = new List<ChartDataItem>();
                Font fnt_Data = new Font(global::QuaroRix.Properties.Settings.Default.MainFont, 10f, FontStyle.Regular, GraphicsUnit.Pixel);
                StringFormat sfmt_Default = new StringFormat();

                sfmt_Default.Alignment = StringAlignment.Center;
                gfx.FillRectangle(Brushes.Black, rct_Area);

                if (this.dbl_MaxValue > 0)
                {
                    for (int i = 0; i < arr_Data.Count; i++)
                    {
                        cdi = (ChartDataItem)arr_Data[i];
                        pnt_Points = new PointF[cdi.Data.Count];
                        idx = 0;

                        foreach (PointF tp in cdi.Data)
                        {
                            if ((tp.Y > 0) && (!arr_Used.Contains(cdi)))
                                arr_Used.Add(cdi);

                            // Y is flipped so larger values sit higher: in a 388 px area, Y equal
                            // to dbl_MaxValue lands at 18 + 388 - 6 - 378 = 22 and Y of zero at
                            // 400.
                            pnt_Points[idx] = new PointF((((float)tp.X) / (pnt_Points.Length - 1) * rct_Area.Width) + 3, 18 + (rct_Area.Height - 6 - (tp.Y / this.dbl_MaxValue * (rct_Area.Height - 10))));
                            idx++;
                        }
                        pth_ = new GraphicsPath();
                        pth_.AddLines(pnt_Points);
                        using (Pen pen_Line = new Pen(cdi.DataColor))
                            gfx.DrawPath(pen_Line, pth_);
                        pth_.Dispose();
                    }
                }
                // Legend lines sit 12 px apart, centered on half the height: three names on a 406
                // px control start at 185, 197 and 209.
                idx = 0;
                foreach (ChartDataItem chi in arr_Used)
                {
                    using (SolidBrush br_Label = new SolidBrush(chi.DataColor))
                        gfx.DrawString(chi.Name, fnt_Data, br_Label, new Rectangle(0, (this.Height / 2) - (arr_Used.Count * 6) + (idx * 12), this.Width, this.Height), sfmt_Default);
                    idx++;
                }

                // Frame just outside the plot area, drawn after the lines.
                using (Pen pen_Border = new Pen(Globals.ThemeColor))
                    gfx.DrawRectangle(pen_Border, new Rectangle(rct_Area.X - 2, rct_Area.Y - 2, rct_Area.Width + 3, rct_Area.Height + 3));
                fnt_Data.Dispose();
                sfmt_Default.Dispose();
            }
        }

        /// <summary>
        /// PaintGraph paints its black area over this white background and title, so the order
        /// matters.
        /// </summary>
        private void Chart_Paint(object sender, PaintEventArgs e)
        {
            Font fnt_Title = new Font(global::QuaroRix.Properties.Settings.Default.MainFont, 10f, FontStyle.Regular, GraphicsUnit.Pixel);
            StringFormat sfmt_Default = new StringFormat();
            Rectangle rct_Default = new Rectangle(0, 0, this.Width, this.Height);

            e.Graphics.FillRectangle(Brushes.White, rct_Default);
            e.Graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
            sfmt_Default.Alignment = StringAlignment.Center;
            using (SolidBrush br_Title = new SolidBrush(Globals.ThemeColor))
                e.Graphics.DrawString("Event Activity (Past Minute)", fnt_Title, br_Title, rct_Default, sfmt_Default);
            fnt_Title.Dispose();
            sfmt_Default.Dispose();
            this.PaintGraph(e.Graphics);
        }
        #endregion
    }
}
