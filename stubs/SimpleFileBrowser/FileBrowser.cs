// Stand-in for the Simple File Browser asset (not its code): a small working folder dialog of its
// own GameObjects, a path field with Load and Cancel buttons, that the host's input drives.
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.UI;

namespace SimpleFileBrowser
{
    public class FileBrowser
    {
        public enum PickMode { Files, Folders }

        public class Filter
        {
            public string mName;
            public string[] mExtensions;

            public Filter(string aName, string[] aExtensions)
            {
                mName = aName;
                mExtensions = aExtensions;
            }
        }

        public static bool Success { get; private set; }
        public static string[] Result { get; private set; }

        static List<Filter> mFilters = new List<Filter>();
        static string mDefaultFilter;
        static Dictionary<string, string> mQuickLinks = new Dictionary<string, string>();
        static GameObject mDialog;

        public static void SetFilters(bool aShowAllFilesFilter, params Filter[] aFilters)
        {
            mFilters = new List<Filter>(aFilters);
            if (aShowAllFilesFilter) mFilters.Add(new Filter("All Files", new string[0]));
        }

        public static void SetDefaultFilter(string aExtension) { mDefaultFilter = aExtension; }

        /// <summary>
        /// Adds a named link to a folder; false when the folder does not exist or the name is taken.
        /// </summary>
        public static bool AddQuickLink(string aName, string aPath, object aIcon)
        {
            if (!Directory.Exists(aPath) || mQuickLinks.ContainsKey(aName)) return false;
            mQuickLinks[aName] = aPath;
            return true;
        }

        /// <summary>
        /// Shows the dialog and waits until it closes. Success is true and Result holds the full
        /// path only when Load is pressed on an existing folder (or file, in Files mode).
        /// </summary>
        public static IEnumerator WaitForLoadDialog(PickMode aPickMode, bool aAllowMultiSelection, string aInitialPath, string aInitialFilename, string aTitle, string aLoadButtonText)
        {
            Success = false;
            Result = null;
            mDialog = new GameObject("FileBrowser");
            Text title = AddChild("Text_Title").AddComponent<Text>();
            title.text = aTitle;
            InputField path = AddChild("InputField_Path").AddComponent<InputField>();
            path.text = Path.Combine(aInitialPath ?? Directory.GetCurrentDirectory(), aInitialFilename ?? "");
            Button load = AddChild("Button_Load").AddComponent<Button>();
            GameObject label = new GameObject("Text");
            label.transform.SetParent(load.transform, false);
            label.AddComponent<Text>().text = aLoadButtonText;
            Button cancel = AddChild("Button_Cancel").AddComponent<Button>();
            load.onClick.AddListener(() =>
            {
                string p = path.text.Trim();
                Success = aPickMode == PickMode.Folders ? Directory.Exists(p) : File.Exists(p);
                if (Success) Result = new string[] { Path.GetFullPath(p) };
                Close();
            });
            cancel.onClick.AddListener(Close);
            Debug.Log("FileBrowser " + aTitle + ": " + aLoadButtonText + " or Cancel");
            while (mDialog != null) yield return null;
        }

        static GameObject AddChild(string aName)
        {
            GameObject g = new GameObject(aName);
            g.transform.SetParent(mDialog.transform, false);
            return g;
        }

        static void Close()
        {
            Object.Destroy(mDialog);
            mDialog = null;
        }
    }
}
