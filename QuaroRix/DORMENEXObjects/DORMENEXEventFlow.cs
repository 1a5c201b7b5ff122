/*
 * Holds an event flow's identity, folder and two ordered lists of DORMENEXRule objects, rules and
 * steps, and converts them into a DORMENEXMonitorScheme. Callers fill the lists through AddRule
 * and AddStep, then GetMonitorScheme copies both into a new scheme in insertion order.
 */
using QuaroRix.Utilities;
using System;
using System.Collections;
using System.Reflection;

namespace QuaroRix.DORMENEXObjects
{
    public class DORMENEXEventFlow
    {
        private string str_ID;
        private string str_Name;
        /// <summary>
        /// Not set by the constructor, so it stays null until assigned.
        /// </summary>
        private string str_Folder;
        private ArrayList arr_Rules;
        private ArrayList arr_Steps;

        public string ID
        {
            set { str_ID = value; }
            get { return str_ID; }
        }
        public string Name
        {
            set { str_Name = value; }
            get { return str_Name; }
        }
        public string Folder
        {
            set { str_Folder = value; }
            get { return str_Folder; }
        }
        public DORMENEXEventFlow(string ID, string Name)
        {
            this.str_ID = ID;
            this.str_Name = Name;
            this.arr_Rules = new ArrayList();
            this.arr_Steps = new ArrayList();
        }

        public void AddRule(DORMENEXRule NewRule)
        {
            this.arr_Rules.Add(NewRule);
        }
        /// <summary>
        /// Steps are held as DORMENEXRule objects, the same type as rules, but in their own list.
        /// </summary>
        public void AddStep(DORMENEXRule NewStep)
        {
            this.arr_Steps.Add(NewStep);
        }

        /// <summary>
        /// Returns the internal list itself, so changes made by the caller change this flow.
        /// </summary>
        public ArrayList GetRules()
        {
            return this.arr_Rules;
        }

        public ArrayList GetSteps()
        {
            return this.arr_Steps;
        }

        /// <summary>
        /// The scheme takes the flow's name and the type "Event Flow". If a cast or add fails, the
        /// error goes to Globals.ThrowError and, if that returns, the partly filled scheme is still
        /// returned.
        /// </summary>
        public DORMENEXMonitorScheme GetMonitorScheme()
        {
            var obj = new DORMENEXMonitorScheme(this.str_Name);

            try
            {
                obj.Type = "Event Flow";

                DORMENEXRule rul;
                for (int i = 0; i < this.arr_Rules.Count; i++)
                {
                    // The cast assumes only DORMENEXRule objects were added; anything else throws and
                    // lands in the catch below.
                    rul = (DORMENEXRule)this.arr_Rules[i];
                    obj.AddRule(rul);
                }
                for (int i = 0; i < this.arr_Steps.Count; i++)
                {
                    rul = (DORMENEXRule)this.arr_Steps[i];
                    obj.AddStep(rul);
                }
            }
            catch (Exception ex)
            {
                Globals.ThrowError(ex, MethodBase.GetCurrentMethod().Name);
            }
            return obj;
        }
    }
}
