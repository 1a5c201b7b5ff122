using System;
using System.Web;
using System.Drawing;
using System.Web.Services;
using System.Windows.Forms;
using System.Text.RegularExpressions;
using QuaroRix.DORMENEXObjects;
using QuaroRix.Forms;
using QuaroRix.Utilities;
using IxleVan.WelroLiaPacket;
using IxleVan.SOAP;
using QuaroRix.Properties;

namespace QuaroRix.Utilities
{
    /// <summary>
    /// Globals is a class for common utility functions that can be accessed from any module.
    /// </summary>
    class Globals
    {
        //Static Properties and Functions
        //--------------------------------------

        public static Forms.MainForm frm_Main;

        /// <summary>
        /// This is the end colour of the gradient painted behind SendEventForm.
        /// </summary>
        public static Color ThemeColor = Color.FromArgb(136, 89, 166);

        /// <summary>
        /// Generates a new System GUID (globally universal ID).
        /// </summary>
        /// <remarks>
        /// In a perfect world, this ID should be unique all the time.
        /// </remarks>
        /// <returns></returns>
        public static string GetNewGUID()
        {
            return System.Guid.NewGuid().ToString();
        }

        /// <summary>
        /// Pops up a message box with an exception's details.
        /// </summary>
        /// <param name="err">The Exception object containing the details of the error</param>
        public static void ThrowError(Exception err, string str_Module)
        {
            // StackTrace is null on an exception that was never thrown, so only pass exceptions
            // that came from a catch.
            string str_FinalError = str_Module + ": " + 
                                    err.Source + ":" + 
                                    err.Message + "\r\n\r\n" + 
                                    err.StackTrace.ToString();
            MessageBox.Show(str_FinalError, 
                            "DORMENEX Event Flow Monitor Error", 
                            System.Windows.Forms.MessageBoxButtons.OK, 
                            System.Windows.Forms.MessageBoxIcon.Error);
        }

        /// <summary>
        /// Returns true if the text passed in is a number, false otherwise.
        /// Only the digits 0-9 are supported.
        /// </summary>
        /// <param name="text">The number to check.</param>
        public static bool IsNumeric(string text)
        {
            // In .NET, \d also matches other Unicode decimal digits. An empty string returns false
            // and null throws.
            return Regex.IsMatch(text, @"^\d+$");
        }

        /// <summary>
        /// Formats a double-precision number in the format: 3 Days 10 Hours, 5 Minutes, 2.2342 Seconds.
        /// </summary>
        /// <param name="dbl_value">The Time Value.</param>
        /// <returns>String representation of time.</returns>
        public static string GetTimeDelayString(double dbl_Value)
        {
            // The input is in days, where 1.0 is one day, and every unit is a whole count. For
            // example, 1.5 gives "1 Day 12 Hours ", with a trailing space. Zero or a negative
            // value gives an empty string.
            string str_Value = "";
            int days = 0;
            int hours = 0;
            int minutes = 0;
            int seconds = 0;
            double dbl_day = 1.0 / 24.0;
            double dbl_hour = 1.0 / 60.0 / 24.0;
            double dbl_minute = 1.0 / 60.0 / 60.0 / 24.0;

            try
            {
                while (dbl_Value >= 1.0)
                {
                    days++;
                    dbl_Value -= 1.0;
                }
                // dbl_day holds 1/24 of a day, so each pass of this loop counts one hour.
                while (dbl_Value >= dbl_day)
                {
                    hours++;
                    dbl_Value -= dbl_day;
                }
                // The loop step dbl_hour is one minute expressed in days. The threshold is that
                // minute less 58/60 of a second, so a remainder of about 59.04 s or more counts as
                // a whole minute. For example, 59.5 s gives 1 minute and leaves a slightly
                // negative remainder, so no seconds are added.
                while (dbl_Value >= dbl_hour - dbl_minute * 58.0 / 60.0)
                {
                    minutes++;
                    dbl_Value -= dbl_hour;
                }
                // dbl_minute holds one second in days, so any leftover under a second is dropped.
                while (dbl_Value >= dbl_minute)
                {
                    seconds++;
                    dbl_Value -= dbl_minute;
                }

                if (days > 0)
                {
                    if (days == 1)
                        str_Value += days + " Day ";
                    else
                        str_Value += days + " Days ";
                }
                if (hours > 0)
                {
                    if (hours == 1)
                        str_Value += hours + " Hour ";
                    else
                        str_Value += hours + " Hours ";
                }
                if (minutes > 0)
                {
                    if (minutes == 1)
                        str_Value += minutes + " Minute ";
                    else
                        str_Value += minutes + " Minutes ";
                }
                if (seconds > 0)
                {
                    if (seconds == 1)
                        str_Value += seconds + " Second ";
                    else
                        str_Value += seconds + " Seconds ";
                }
            }
            catch (Exception ex)
            {
                Globals.ThrowError(ex, System.Reflection.MethodInfo.GetCurrentMethod().Name);
            }

            return str_Value;
        }
        /// <summary>
        /// Sends a Wes-wmb event of the packet specified to the server specified in the server protocol .NET settings.
        /// When debugging or releasing, make sure to specify the server URL.
        /// </summary>
        /// <param name="str_Packet">The Packet to send with the event</param>
        /// <returns>True or False on failure/success</returns>
        public static bool SendDORMENEXEvent(string str_Packet)
        {
            SOAPInterface obj_Client = new SOAPInterface(Settings.Default.ServerURL);
            obj_Client.Timeout = 5000;

            try
            {
                obj_Client.processTaskEvent(str_Packet, "non_persistent", "non_durable");
                return true;
            }
            catch (Exception ex)
            {
                // A failed send is tried once more on the same client. If that also fails, the
                // first exception is the one shown, not the second.
                try
                {
                    obj_Client.processTaskEvent(str_Packet, "non_persistent", "non_durable");
                    return true;
                }
                catch
                {
                    Globals.ThrowError(ex, System.Reflection.MethodInfo.GetCurrentMethod().Name);
                }
            }

            return false;
        }
    }
}
