using System;
using System.Windows.Forms;
using System.Collections;
using System.IO;

namespace QuaroRix.Utilities
{
    /// <summary>
    /// Utility class for handling the Most Recently Used file list.
    /// </summary>
    public static class FileSystem
    {
        public static ArrayList arr_MRU = new ArrayList();

        /// <summary>
        /// Add a new File name to the Most Recently Used list.
        /// </summary>
        /// <param name="NewFile">A new File name.</param>
        public static void AddMRU(String NewFile)
        {
            // An existing entry is moved to the front rather than duplicated, leaving the length
            // unchanged.
            if (arr_MRU.Contains(NewFile))
                arr_MRU.Remove(NewFile);
            else
            {
                // New entries trim the list to three first, so it holds at most four after the
                // insert.
                while (arr_MRU.Count >= 4)
                {
                    arr_MRU.RemoveAt(3);
                }
            }
            arr_MRU.Insert(0, NewFile);
        }

        /// <summary>
        /// Load the Most Recently Used list from the File System.
        /// </summary>
        public static void LoadMRU()
        {
            arr_MRU = new ArrayList();
            if (File.Exists(Application.StartupPath + "\\mru.txt"))
            {
                String[] mru = File.ReadAllLines(Application.StartupPath + "\\mru.txt");
                for (int i = 0; i < mru.Length; i++)
                {
                    // Blank lines are skipped, which also drops the empty lines left by the "\n\r"
                    // separator used when saving.
                    if (mru[i].Trim() != "")
                        arr_MRU.Add(mru[i]);
                }
            }
        }

        /// <summary>
        /// Save the Most Recently Used list to the File System.
        /// </summary>
        public static void SaveMRU()
        {
            String mru_List = "";
            for (int i = 0; i < arr_MRU.Count; i++)
            {
                // "\n\r" leaves a stray '\r' that ReadAllLines reads as an extra line, and LoadMRU
                // discards it as blank.
                mru_List += arr_MRU[i] + "\n\r";
            }
            System.IO.File.WriteAllText(Application.StartupPath + "\\mru.txt", mru_List);
        }
    }
}
