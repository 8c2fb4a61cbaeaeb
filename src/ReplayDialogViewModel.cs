using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Windows;
using System.Windows.Forms;
using Lornevia.CommonAndInterfaces.ManagedInterfaces;
using Lornevia.CommonAndInterfaces.Utility;
using Lornevia.CommonAndInterfaces.Utility.Logging;
using Lornevia.CommonAndInterfaces.Utility.Parameter.User;
using Lornevia.ScreenManagement.WindowManager.FormBase;

namespace Lornevia.FormsAndControls
{
    /// <summary>
    /// View model for the replay dialog: keeps the replay file list, the loop flag and the main
    /// operation in step with the parameters under OperationControl, and switches to replay when OK
    /// is accepted.
    /// </summary>
    public class ReplayDialogViewModel : FormBaseViewModel
    {
        private StringParameterProxy mainOperation = new StringParameterProxy();
        private IntParameterProxy loop = new IntParameterProxy();
        private StringParameterProxy fileList = new StringParameterProxy();

        /// <summary>
        /// Holds Service for language support
        /// </summary>
        private ILanguageManager languageManager;

        /// <summary>
        /// Class for file list elements
        /// </summary>
        public class FileListEntry
        {
            private string fileName;
            private string filePath;

            public FileListEntry(string fName, string directory)
            {
                fileName = fName;
                filePath = directory;
            }

            public string FileName { get { return this.fileName; } set { fileName = value; } }
            public string FilePath { get { return this.filePath; } set { filePath = value; } }
        }

        /// <summary>
        /// The list of files for replay.
        /// </summary>
        private ObservableCollection<FileListEntry> listOfFiles = new ObservableCollection<FileListEntry>();
        
        /// <summary>
        /// Select file dialog
        /// </summary>
        private OpenFileDialog openFileDialogReplay;

        /// <summary>
        /// Selected file in the list of files that should be replayed.
        /// </summary>
        private FileListEntry selectedFile = null;

        /// <summary>
        /// Index of selected file in list of files
        /// </summary>
        private int selectedFileIndex;

        /// <summary>
        /// True if remove file button is enababled
        /// </summary>
        private bool buttonRemoveEnabled = false;

        #region Properties

        public ObservableCollection<FileListEntry> ListOfFiles
        {
            get { return listOfFiles; }
            set { listOfFiles = value; Notify("ListOfFiles"); }
        }
        
        public bool FileLoop
        {
            get 
            {
                // Any loop value other than 1 shows as unchecked; setting the property writes only
                // 1 or 0.
                return (loop.GetValue() == 1);
            }
            set
            {
                loop.SetValue(value ? 1 : 0);
                Notify("FileLoop");
            }
        }

        public bool ButtonRemoveEnabled
        {
            get { return buttonRemoveEnabled; }
            set
            {
                buttonRemoveEnabled = value;
                Notify("ButtonRemoveEnabled");
            }
        }

        public bool ButtonUpEnabled
        {
            // Index 0 disables Up; a value of -1 (no selection) leaves it enabled.
            get { return !(SelectedFileIndex == 0); }
            // The value is ignored; the enabled state always comes from SelectedFileIndex, and the
            // setter only raises the change notice.
            set
            {
                Notify("ButtonUpEnabled");
            }
        }

        public bool ButtonDownEnabled
        {
            get
            {
                if (ListOfFiles == null)
                    return false;

                // With an empty list Count - 1 is -1, so Down stays disabled for any index of 0 or
                // more.
                if (SelectedFileIndex < ListOfFiles.Count - 1)
                    return true;

                return false;
            }
            set
            {
                Notify("ButtonDownEnabled");
            }
        }

        /// <summary>
        /// The selected file
        /// </summary>
        public FileListEntry SelectedFile
        {
            get { return selectedFile; }
            set
            {
                selectedFile = value;
                Notify("SelectedFile");
            }
        }

        /// <summary>
        /// Index of selected line index in list-view
        /// </summary>
        public int SelectedFileIndex
        {
            get { return selectedFileIndex; }
            set
            {
                selectedFileIndex = value;
                Notify("SelectedFileIndex");
                // Up and Down depend on the index, so they are notified here as well.
                Notify("ButtonUpEnabled");
                Notify("ButtonDownEnabled");
            }
        }
        #endregion

        #region Client of FormBaseViewModel
        public ReplayDialogViewModel()
            : base()
        {
            base.ApplyButtonVisibility = Visibility.Collapsed;
            this.HelpId = "es7_replay_file.html";
            
        }
        #region Client of FormBaseViewModel

        protected override void AcquireServices(System.IServiceProvider serviceProvider, object[] parameters)
        {
            languageManager = serviceProvider.GetService(typeof(ILanguageManager)) as ILanguageManager;
            base.AcquireServices(serviceProvider, parameters);
        }

        protected override bool AcceptChanges()
        {
            OkButtonCursor = OurCursors.Processing;
            // The order matters: the operation goes to Inactive first, the pending parameter
            // changes are committed, and only then is Replay set, so replay starts with the
            // committed file list and loop setting.
            mainOperation.Set("Inactive"); // This will make transceiver manager stop passive operation
            bool retValue = base.AcceptChanges();
            mainOperation.Set("Replay"); // This will make transceiver manager start replay operation
            return retValue;
        }

        protected override void InitializeParameters()
        {
            ParameterSet.Add(mainOperation.Initialize("OperationControl/MainOperation"));
            ParameterSet.Add(loop.Initialize("OperationControl/FileLoop"));
            ParameterSet.Add(fileList.Initialize("OperationControl/ReplayFile"));

            // Changes coming from the server rebuild the list in fileList_ValueChangeEvent, and
            // failed updates of the loop flag are handled in loop_ValueChangeEvent.
            fileList.ValueChangeEvent += new StringParameterProxy.ValueChangeEventHandler(fileList_ValueChangeEvent);
            loop.ValueChangeEvent += new IntParameterProxy.ValueChangeEventHandler(loop_ValueChangeEvent);

            ParameterSet.Subscribe(base.ServerApplicationPrefix);

            base.InitializeParameters();
        }

        internal void AddFile()
        {
            if (this.openFileDialogReplay == null)
            {
                this.openFileDialogReplay = new OpenFileDialog();
                this.openFileDialogReplay.Filter = "raw files (*.raw)|*.raw|All files (*.*)|*.*";
                this.openFileDialogReplay.Multiselect = true;
                this.openFileDialogReplay.RestoreDirectory = true; // Restore the directory, otherwise it will be in the last selected directory.
            }

            if (this.openFileDialogReplay.ShowDialog() == DialogResult.OK)
            {
                //the selet index is the first element added. 
                int selectIndex = -1;
                List<string> sortedList = new List<string>();
                bool notInsertedYet;
                //sort the new list before the strings are added one by one to the list view.
                foreach (string fileString in openFileDialogReplay.FileNames)
                {
                    notInsertedYet = true;
                    foreach (string sortString in sortedList)
                    {
                        // This is an insertion sort using culture-aware string comparison. For
                        // example, picking c, a, b gives [c], then [a, c], then [a, b, c].
                        if (fileString.CompareTo(sortString) < 0)
                        {
                            // Inserting while looping over sortedList is allowed here only because
                            // of the break right after it, which leaves the loop before the
                            // enumerator is used again.
                            sortedList.Insert(sortedList.IndexOf(sortString), fileString);
                            notInsertedYet = false;
                            break;
                        }
                    }

                    if (notInsertedYet)
                    {
                        sortedList.Add(fileString);
                    }
                }

                //add the now sorted list of filestings
                foreach (string fileString in sortedList)
                {
                    if (selectIndex == -1)
                    {
                        selectIndex = AddFileToListView(fileString);
                    }
                    else
                    {
                        AddFileToListView(fileString);
                    }
                }

                // The whole list is written back on every change, as a single string separated by
                // semicolons.
                this.fileList.SetValue(GenerateFileList());
                OkIsEnabled = true;
                ButtonRemoveEnabled = true;
            }
        }

        internal void RemoveFile(IList iList)
        {
            try
            {
                // The selection is copied first, because removing entries from ListOfFiles can
                // change the bound selection list while it is being looped over.
                List<FileListEntry> entryList = new List<FileListEntry>();

                foreach (FileListEntry entry in iList)
                {
                    entryList.Add(entry);
                }

                foreach (FileListEntry entry in entryList)
                {
                    this.ListOfFiles.Remove(entry);
                }

                this.fileList.SetValue(GenerateFileList());

                // Disable the remove button is no files in the list.
                if (ListOfFiles.Count > 0)
                {
                    // After any removal the selection goes back to the first row.
                    SelectedFileIndex = 0;
                }
                else
                {
                    OkIsEnabled = false;
                    ButtonRemoveEnabled = false;
                }
            }
            catch (Exception e)
            {
                MsgLog.LogDebugMessage("Exception removing file. " + e.Message);
            }
        }

        internal void FileUp(IList iList)
        {
            if (iList == null) { return; }
            if (iList.Count == 0) { return; }

            //convert the list, in the order of the file list, to know first element in selected files.
            List<FileListEntry> entryList = new List<FileListEntry>();
            foreach (FileListEntry entry in iList)
            {
                entryList.Add(entry);
            }
            entryList.Sort((a, b) => ListOfFiles.IndexOf(a).CompareTo(ListOfFiles.IndexOf(b)));

            // Only the position of the first selected entry is checked; when it is already at the
            // top, nothing moves at all.
            int firstSelectedIndex = ListOfFiles.IndexOf(entryList[0]);
            if (firstSelectedIndex < 1) { return; }

            int lastIndexUsed = 0;

            //go from the first item in selected files, down in list and move up the files.
            foreach (FileListEntry entry in entryList)
            {
                lastIndexUsed = ListOfFiles.IndexOf(entry);
                // Entries are moved top-first, each into the place of the entry above them.
                // SelectedFileIndex ends at the last entry that moved.
                if (lastIndexUsed > 0) //if the first entry is actually at index=0 we should not do anything
                {
                    this.ListOfFiles.Remove(entry);
                    this.ListOfFiles.Insert(lastIndexUsed - 1, entry);
                    SelectedFileIndex = lastIndexUsed - 1;
                }
            }

            fileList.SetValue(GenerateFileList());
        }


        internal void FileDown(IList iList)
        {
            if (iList == null) { return; }
            if (iList.Count == 0) { return; }

            //convert the list, in the order of the file list, to know last element in selected files.
            List<FileListEntry> entryList = new List<FileListEntry>();
            foreach (FileListEntry entry in iList)
            {
                entryList.Add(entry);
            }
            entryList.Sort((a, b) => ListOfFiles.IndexOf(a).CompareTo(ListOfFiles.IndexOf(b)));

            int lastSelectedIndex = ListOfFiles.IndexOf(entryList[entryList.Count - 1]);

            // The check uses the last selected entry; when it is already at the bottom, nothing
            // moves.
            if (lastSelectedIndex > (ListOfFiles.Count - 2)) { return; }

            int lastIndexUsed = 0;

            //go through the selected files from the bottom up and move down the files, so that no
            //file moves into the place of another selected one.
            entryList.Reverse();
            foreach (FileListEntry entry in entryList)
            {
                lastIndexUsed = ListOfFiles.IndexOf(entry);
                if (lastIndexUsed < (ListOfFiles.Count - 1)) //if the entry is actually at the last index we should not do anything
                {
                    this.ListOfFiles.Remove(entry);
                    this.ListOfFiles.Insert(lastIndexUsed + 1, entry);
                    SelectedFileIndex = lastIndexUsed + 1;
                }
            }

            fileList.SetValue(GenerateFileList());
        }

        private void loop_ValueChangeEvent(object sender, IntParameterProxy.ValueChangeEventArgs args)
        {
            // On a failed update Apply is enabled again so the user can retry, and the checkbox is
            // not refreshed.
            if (args.changeType == IntParameterProxy.ChangeType.ParameterUpdateFalied)
            {
                ApplyIsEnabled = true;
                return;
            }
            Notify("FileLoop");
        }

        private void fileList_ValueChangeEvent(object sender, StringParameterProxy.ValueChangeEventArgs args)
        {
            if (args.changeType == StringParameterProxy.ChangeType.ParameterUpdateFalied)
            {
                return;
            }
            if (args.parameterValue == null)
            {
                return;
            }

            // The list is rebuilt from the parameter every time. Paths that no longer exist are
            // dropped, and duplicates are skipped when they are added.
            ListOfFiles.Clear();

            string[] files = args.parameterValue.ToString().Split(';');
            bool missingFiles = false;            
            foreach (string s in files)
            {
                if (File.Exists(s))
                {
                    AddFileToListView(s);
                }
                else
                {
                    missingFiles = true;
                }
            }

            //update parameter value if there are missing files in the ini file
            if(missingFiles)
				fileList.SetValue(GenerateFileList());

		    if (ListOfFiles.Count > 0)
            {
                OkIsEnabled = true;
                ButtonRemoveEnabled = true;
            }
            else
            {
                OkIsEnabled = false;
                ButtonRemoveEnabled = false;
            }
        }

        /// <summary>
        /// Split a filepath into filename and directory and add it to the listview
        /// </summary>
        /// <param name="filePath">full path to file</param>
        private int AddFileToListView(string filePath)
        {
            string fileName = Path.GetFileName(filePath);
            string directory = Path.GetDirectoryName(filePath);
            
            //we dont add dublicate files
                foreach (FileListEntry entry in ListOfFiles)
                {
                    // Two entries are duplicates when both name and directory match, compared with
                    // case-sensitive string equality.
                    if (entry.FileName == fileName && entry.FilePath == directory)
                    {
                    	return ListOfFiles.IndexOf(entry);
                    }
                }

                ListOfFiles.Add(new FileListEntry(fileName, directory));
           
            return ListOfFiles.Count - 1;
        }

        /// <summary>
        /// Generates the file list for updating the parameter in transceiver manager.
        /// </summary>
        private string GenerateFileList()
        {
            string fileToReplay = null;
            foreach (FileListEntry entry in ListOfFiles)
            {
                // The path is joined with '/'. For example, directory C:\data and name a.raw give
                // C:\data/a.raw.
                string fullPath = entry.FilePath + "/" + entry.FileName;
                if (fileToReplay != null)
                
                    fileToReplay += ";";

                fileToReplay += fullPath;
            }

            // An empty list gives an empty string, never null.
            if (fileToReplay == null)
                fileToReplay = "";

            return fileToReplay;

        }

        #endregion
        #endregion
    }
}
