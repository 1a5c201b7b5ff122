using System;
using System.Collections;
using System.Data;
using System.Drawing;
using System.Globalization;
using System.Reflection;

using QuaroRix.Utilities;

namespace QuaroRix.Charting
{
    /// <summary>
    /// One series of a chart: the event it counts, the colour it is drawn in, and its points.
    /// </summary>
    public class ChartDataItem
    {
        //Fields
        //--------------------------------------

        private string str_ID;
        private string str_Name;
        private Color clr_DataColor;
        private ArrayList arr_Data = new ArrayList();

        //Properties
        //--------------------------------------

        /// <summary>
        /// Gets/Sets the name shown in the chart's legend.
        /// </summary>
        public string Name
        {
            get { return str_Name; }
            set { str_Name = value; }
        }
        /// <summary>
        /// Gets/Sets the colour the line and its legend are drawn in.
        /// </summary>
        public Color DataColor
        {
            get { return clr_DataColor; }
            set { clr_DataColor = value; }
        }
        /// <summary>
        /// Gets/Sets the points of the series, a list of PointF.
        /// </summary>
        public ArrayList Data
        {
            get { return arr_Data; }
            set { arr_Data = value; }
        }

        //Constructor
        //--------------------------------------

        /// <summary>
        /// Creates a new series with no points.
        /// </summary>
        /// <param name="ID">The ID of the event counted.</param>
        /// <param name="Name">The name shown in the legend.</param>
        /// <param name="Type">The kind of object counted.</param>
        /// <param name="DataColor">The colour of the line.</param>
        public ChartDataItem(string ID, string Name, string Type, Color DataColor)
        {
            str_ID = ID;
            str_Name = Name;
            clr_DataColor = DataColor;
        }

        //Methods
        //------------------------------------

        /// <summary>
        /// Splits the last int_Seconds seconds into int_Intervals equal intervals and counts the
        /// history_event rows of this event whose done_time falls in each of them.
        /// </summary>
        /// <param name="int_Intervals">The number of intervals (and points).</param>
        /// <param name="int_Seconds">The length of the whole period, in seconds, ending now.</param>
        /// <returns>
        /// One PointF per interval, oldest first: X is the interval's index (0 to int_Intervals - 1)
        /// and Y the number of rows in it. On an error every Y is 0.
        /// </returns>
        public ArrayList GetLineData(int int_Intervals, int int_Seconds)
        {
            ArrayList arr_Points = new ArrayList();
            int[] arr_Counts = new int[int_Intervals];
            DateTime dt_End = DateTime.Now;
            DateTime dt_Start = dt_End.AddSeconds(-int_Seconds);
            double dbl_Interval = (double)int_Seconds / int_Intervals;

            try
            {
                DataSet ds_History = Database.GetHistoryDataset("select done_time from history_event where event_id = ? and done_time >= ?",
                                                                str_ID,
                                                                dt_Start.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture));

                // A failed query has already been reported by Database and gives a DataSet with no
                // tables, which leaves every count at 0.
                if (ds_History.Tables.Count > 0)
                {
                    foreach (DataRow dr_Row in ds_History.Tables[0].Rows)
                    {
                        DateTime dt_Done = (DateTime)dr_Row[0];
                        // The query's start time is cut to whole seconds, so rows just before the
                        // start, and rows written after dt_End, are left out here.
                        if ((dt_Done < dt_Start) || (dt_Done > dt_End))
                            continue;
                        arr_Counts[Math.Min((int)((dt_Done - dt_Start).TotalSeconds / dbl_Interval), int_Intervals - 1)]++;
                    }
                }
            }
            catch (Exception ex)
            {
                arr_Counts = new int[int_Intervals];
                Globals.ThrowError(ex, MethodBase.GetCurrentMethod().Name);
            }

            for (int i = 0; i < int_Intervals; i++)
                arr_Points.Add(new PointF(i, arr_Counts[i]));

            return arr_Points;
        }
    }
}
