using System.Collections;

namespace QuaroRix.DORMENEXObjects
{
    /// <summary>
    /// Holds chart settings and data points, with defaults.
    /// </summary>
    public class DORMENEXChart
    {
        private string str_Name = "Test Chart";
        private string str_X = "Time";
        private string str_Y = "Y Value";
        private ArrayList arr_Data = new ArrayList();
        /// <summary>
        /// The default is 6000000. Time and Intervals accept any value without a range check.
        /// </summary>
        private int int_Seconds = 6000000;
        private int int_Intervals = 10;

        /// <summary>
        /// Gets/Sets the name of the chart that will be displayed
        /// </summary>
        public string Name
        {
            get { return str_Name; }
            set { str_Name = value; }
        }
        /// <summary>
        /// Gets/Sets the label of the X Axis
        /// </summary>
        public string XLabel
        {
            get { return str_X; }
            set { str_X = value; }
        }
        /// <summary>
        /// Gets/Sets the label of the Y Axis
        /// </summary>
        public string YLabel
        {
            get { return str_Y; }
            set { str_Y = value; }
        }
        /// <summary>
        /// Gets/Sets the time format in seconds
        /// </summary>
        public int Time
        {
            get { return int_Seconds; }
            set { int_Seconds = value; }
        }
        /// <summary>
        /// Gets/Sets the number of intervals.
        /// </summary>
        public int Intervals
        {
            get { return int_Intervals; }
            set { int_Intervals = value; }
        }

        /// <summary>
        /// Setting this replaces the list that AddData appends to. A null list makes AddData throw.
        /// </summary>
        public ArrayList DataList
        {
            get { return arr_Data; }
            set { arr_Data = value; }
        }

        public void AddData(Charting.ChartDataItem NewItem)
        {
            arr_Data.Add(NewItem);
        }
    }
}
