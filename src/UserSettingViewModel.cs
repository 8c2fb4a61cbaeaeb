namespace Lornevia.FormsAndControls
{
    using System.Runtime.CompilerServices;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using Lornevia.CommonAndInterfaces.Interop.StateManager;
    using Lornevia.CommonAndInterfaces.Utility;
    using Lornevia.CommonAndInterfaces.ManagedInterfaces;
    using Lornevia.CommonAndInterfaces.Utility.Parameter.User;
    using Lornevia.CommonAndInterfaces.Utility.Logging;
    using Lornevia.ScreenManagement.WindowManager.CommandUtilities;
    using Lornevia.ScreenManagement.WindowManager.FormBase;
    using Lornevia.CommonAndInterfaces.Interop.Parameter;
    using Lornevia.CommonAndInterfaces.Interop.ComponentManagement;
    using System;
    using System.Windows;
    using Properties = Lornevia.FormsAndControls.CommonWpfForms.Properties;

    /// <summary>
    /// ViewModel (MVVM) for a user setting form.
    /// </summary>
    public class UserSettingViewModel : FormBaseViewModel
    {
        #region private fields
        /// <summary>
        /// Obtained in AcquireServices; every method that reads or writes settings assumes it is
        /// set, since none of them checks it for null.
        /// </summary>
        private IStateFileManager2 stateFileManager;
        /// <summary>
        /// Defaults used when the "SettingFileExt", "SettingFileDir" and "FactoryFileDir"
        /// parameters cannot be read from the state manager.
        /// </summary>
        private string extension = ".set";
        private string userSettingFilePath = "";
        private string factorySettingFilePath = "";
        /// <summary>
        /// True on a client station; this selects the combined "server;client" format for the last
        /// activated state name and the server-side prompts.
        /// </summary>
        private bool client = false;
        /// <summary>
        /// Follows the "StateManager/ServerConnected" parameter, so it is only current once
        /// InitializeParameters has subscribed to it.
        /// </summary>
        private bool serverConnected = false;
        private StringParameterProxy nameOfLastActivatedState = new WpfStringParameter();
        private IntParameterProxy clientConnected2Server = new IntParameterProxy();
        private CommandModel activateCommand;
        private CommandModel editCommand;
        private CommandModel deleteCommand;
        private CommandModel saveCommand;
        /// <summary>
        /// Bound lists of settings; entries are added, replaced or removed in place so that the
        /// view sees each change.
        /// </summary>
        private ObservableCollection<Setting> userSettings = new ObservableCollection<Setting>();
        private ObservableCollection<Setting> factorySettings = new ObservableCollection<Setting>();
        private Setting selectedUserSetting = null;
        private Setting selectedFactorySetting = null;
        /// <summary>
        /// The setting most recently chosen in either list; Edit, Delete and Activate all act on
        /// this one.
        /// </summary>
        private Setting selectedSetting = null;
        private bool editIsEnabled = false;
        private bool deleteIsEnabled = false;
        private bool activateIsEnabled = false;
        /// <summary>
        /// Holds the raw client part, with extension, until the property setter below overwrites it
        /// with the name stripped of its extension.
        /// </summary>
        private string lastActivatedState = null;
        private string lastActivatedServerState = null;
        #endregion private fields
        #region public properties
        public CommandModel ActivateCommandModel { get { return this.activateCommand; } }
        public CommandModel EditCommandModel { get { return this.editCommand; } }
        public CommandModel DeleteCommandModel { get { return this.deleteCommand; } }
        public CommandModel SaveCommandModel { get { return this.saveCommand; } }

        public Setting SelectedUserSetting
        {
            get
            {
                return this.selectedUserSetting;
            }
            set
            {
                // The user and factory selections exclude each other; choosing one clears the
                // other, and the null check stops the two setters from calling each other forever.
                this.selectedUserSetting = value;
                if (value != null)
                {
                    CurrentSelectedSetting(value);
                    SelectedFactorySetting = null;
                }
                Notify("SelectedUserSetting");
            }
        }
        public Setting SelectedFactorySetting
        {
            get
            {
                return this.selectedFactorySetting;
            }
            set
            {
                // Mirrors SelectedUserSetting: a non-null value clears the user list selection.
                this.selectedFactorySetting = value;
                if (value != null)
                {
                    CurrentSelectedSetting(value);
                    SelectedUserSetting = null;
                }
                Notify("SelectedFactorySetting");
            }
        }
        public bool EditIsEnabled
        {
            get
            {
                return this.editIsEnabled;
            }
            set
            {
                this.editIsEnabled = value;
                Notify("EditIsEnabled");
            }
        }
        public bool DeleteIsEnabled
        {
            get
            {
                return this.deleteIsEnabled;
            }
            set
            {
                this.deleteIsEnabled = value;
                Notify("DeleteIsEnabled");
            }
        }
        public bool ActivateIsEnabled
        {
            get
            {
                return this.activateIsEnabled;
            }
            set
            {
                this.activateIsEnabled = value;
                Notify("ActivateIsEnabled");
            }
        }
        public ObservableCollection<Setting> UserSettings
        {
            get
            {
                return this.userSettings;
            }
            set
            {
                this.userSettings = value;
                Notify("UserSettings");
            }
        }
        public ObservableCollection<Setting> FactorySettings
        {
            get
            {
                return this.factorySettings;
            }
            set
            {
                this.factorySettings = value;
                Notify("FactorySettings");
            }
        }
        public string LastActivatedState
        {
            get
            {
                return this.lastActivatedState;
            }
            set
            {
                this.lastActivatedState = value;
                Notify("LastActivatedState");
            }
        }
        public string LastActivatedServerState
        {
            get
            {
                return this.lastActivatedServerState;
            }
            set
            {
                this.lastActivatedServerState = value;
                Notify("LastActivatedServerState");
            }
        }
        /// <summary>
        /// Server-only parts of the view are hidden on a client station, and Client_Visibility is
        /// the inverse.
        /// </summary>
        public Visibility Server_Visibility
        {
            get
            {
                if( this.client )
                {
                    return Visibility.Collapsed;
                }

                return Visibility.Visible;
            }
        }
        public Visibility Client_Visibility
        {
            get
            {
                if ( this.client )
                {
                    return Visibility.Visible;
                }

                return Visibility.Collapsed;
            }
        }

        /// <summary>
        /// Message box used to ask the user for confirmation. A new message box is created when this is not set.
        /// </summary>
        public IMessageBoxForm ConfirmInput { get; set; }
        #endregion public fields
        #region constructors
        /// <summary>
        /// Constructs a UserSettingViewModel to be used by current project. This constructor will initialize invariant fields of the 
        /// form.
        /// </summary>
        /// <param name="screenOpacityStub">Screen opacity used by the form</param>
        protected UserSettingViewModel(ScreenOpacity screenOpacityStub)
        {
            // Set before Initialize so a derived form can supply its own opacity.
            ScreenOpacity = screenOpacityStub;
            Initialize();
        }

        public UserSettingViewModel()
        {
            Initialize();
            FormWidth = 500;
            SizeToContent = System.Windows.SizeToContent.Height;
        }

        /// <summary>
        /// Initializes the default form fields
        /// </summary>
        private void Initialize()
        {
            HelpId = "pi5_user_settings.html";

            CancelButtonName = Properties.Resources.CloseButton;
            ApplyButtonVisibility = System.Windows.Visibility.Collapsed;
            OkButtonVisibility = System.Windows.Visibility.Collapsed;

            this.activateCommand = new ActivateCommand(this);
            this.editCommand = new EditCommand(this);
            this.deleteCommand = new DeleteCommand(this);
            this.saveCommand = new SaveCommand(this);
        }
        #endregion constructors
        #region public members
        /// <summary>
        /// Deletes the selected setting from the user setting list and from the setting folder
        /// when the user confirms it.
        /// </summary>
        /// <param name="owner">The owner window</param>
        /// <param name="messageBoxForm">Message box asking the user to confirm the deletion</param>
        public void DeleteSetting(Window owner, IMessageBoxForm messageBoxForm)
        {
            if (MessageBoxResult.Yes == messageBoxForm.Show(owner, string.Format(Properties.Resources.DeleteSettingText, this.selectedSetting.Name), Properties.Resources.DeleteSettingCaption, MessageBoxButton.YesNo, MessageBoxImage.Exclamation))
            {
                // The entry leaves the list before the file is removed; if no file is found only
                // the list entry goes.
                UserSettings.Remove(this.selectedSetting);

                // Built from selectedSetting after it has been removed from the list; the field
                // still holds the removed entry.
                string settingPath = GetFullSettingPath(this.selectedSetting.Name, this.selectedSetting.IsDefaultSetting);

                if (FileExists(settingPath))
                {
                    FileDelete(settingPath);
                }

                // Nothing is selected once the setting is gone, so Edit, Delete and Activate are
                // off until another setting is selected.
                this.selectedSetting = null;
                ActivateIsEnabled = false;
                EditIsEnabled = false;
                DeleteIsEnabled = false;
            }
        }

        /// <summary>
        /// Lets the user rename the selected setting and renames the setting file accordingly.
        /// </summary>
        /// <param name="owner">The owner window</param>
        /// <param name="settingForm">Form to where the user can enter a new settings name</param>
        public void EditSetting(Window owner, IInputForm settingForm)
        {
            // Kept before the rename because ChangeSetting returns a new object and the file still
            // carries the old name.
            string oldName = this.selectedSetting.Name;

            Setting editedSetting = ChangeSetting(owner, this.selectedSetting, settingForm);

            // A new name that another user setting has replaces that setting, as a save does, once
            // the user confirms it; declining leaves both as they are.
            Setting existingSetting = editedSetting == null || editedSetting == this.selectedSetting ? null : UserSettingNameExist(editedSetting);

            if (existingSetting != null)
            {
                IMessageBoxForm replaceForm = ConfirmInput == null ? new MessageBoxForm() : ConfirmInput;

                if (replaceForm.Show(owner, string.Format(Properties.Resources.ReplaceExistingSetting, editedSetting.Name), Properties.Resources.SettingCaption, MessageBoxButton.OKCancel, MessageBoxImage.Question) != MessageBoxResult.OK)
                {
                    return;
                }

                UserSettings.Remove(existingSetting);
                string existingSettingPath = GetFullSettingPath(existingSetting.Name, false);

                if (FileExists(existingSettingPath))
                {
                    FileDelete(existingSettingPath);
                }
            }

            if (editedSetting != null)
            {
                // Replacing the item at its index keeps the renamed setting in the same place in
                // the list.
                UserSettings[UserSettings.IndexOf(this.selectedSetting)] = editedSetting;
                SelectedUserSetting = editedSetting;

                string oldSettingPath = GetFullSettingPath(oldName, false);

                if (FileExists(oldSettingPath))
                {
                    // Only user files are renamed; Edit is disabled for factory settings in
                    // CurrentSelectedSetting.
                    FileMove(oldSettingPath, GetFullSettingPath(editedSetting.Name, false));
                }
            }
        }

        /// <summary>
        /// Saves the active state in the state manager as a user setting. On a client connected to a server
        /// the user may choose to save the server state as well.
        /// </summary>
        /// <param name="owner">The owner window</param>
        /// <param name="settingForm">Form to where the user can enter the settings name</param>
        public void SaveSetting(Window owner, IInputForm settingForm)
        {
            bool saveOnServer = false;

            // The server prompt is asked before the name prompt, so the user decides about the
            // server even if the name dialog is later cancelled.
            if (this.client && this.serverConnected)
            {
                IMessageBoxForm confirmForm = ConfirmInput == null ? new MessageBoxForm() : ConfirmInput;

                if (confirmForm.Show(owner, Properties.Resources.SaveServerSetting, Properties.Resources.SaveServerSettingSettingCaption, MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
                {
                    saveOnServer = true;
                }
            }

            Setting newSetting = ChangeSetting(owner, null, settingForm);

            if (newSetting != null)
            {
                // Cancel here means no replacement took place; it stays Cancel when no setting
                // with that name exists, which leads to a plain add.
                MessageBoxResult replaceResult = MessageBoxResult.Cancel;

                Setting existingSetting = UserSettingNameExist(newSetting);

                if (existingSetting != null)
                {
                    IMessageBoxForm replaceForm = ConfirmInput == null ? new MessageBoxForm() : ConfirmInput;

                    replaceResult = replaceForm.Show(owner, string.Format(Properties.Resources.ReplaceExistingSetting, newSetting.Name), Properties.Resources.SettingCaption, MessageBoxButton.OKCancel, MessageBoxImage.Question);

                    // Declining the overwrite aborts the save completely, with no list change and
                    // no file write.
                    if (replaceResult != MessageBoxResult.OK)
                    {
                        return;
                    }
                }

                if (MessageBoxResult.OK == replaceResult)
                {
                    UserSettings[UserSettings.IndexOf(existingSetting)] = newSetting;
                }
                else
                {
                    UserSettings.Add(newSetting);
                }

                SelectedUserSetting = newSetting;

                if (this.client && saveOnServer)
                {
                    // The server copy is written before the local one, and both use the same file
                    // name.
                    this.stateFileManager.SaveCurrentServerStateAs(newSetting.Name + this.extension, 1);
                }

                this.stateFileManager.SaveCurrentStateAs(newSetting.Name + this.extension, 1);

                // Refreshes the displayed names, because saving may change what the state manager
                // reports as last activated.
                FindLastActivatedState();
            }
        }

        /// <summary>
        /// Activates the selected setting in the state manager. On a client connected to a server
        /// the user may choose to activate the setting on the server as well.
        /// </summary>
        /// <param name="owner">The owner window</param>
        /// <param name="messageBoxForm">Message box form</param>
        public void ActivateSetting(Window owner, IMessageBoxForm messageBoxForm)
        {
            if (this.selectedSetting != null)
            {
                bool activateOnServer = false;
                bool serverSettingNotAvailable = false;

                if (this.client && this.serverConnected)
                {
                    IMessageBoxForm confirmForm = ConfirmInput == null ? new MessageBoxForm() : ConfirmInput;

                    if (confirmForm.Show(owner, Properties.Resources.ActivateServerSetting, Properties.Resources.SaveServerSettingSettingCaption, MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
                    {
                        activateOnServer = true;
                    }
                }

                try
                {
                    // The local state is activated first; if it throws, the server activation is
                    // skipped, the failure is logged and shown, and the buttons stay as they are.
                    this.stateFileManager.ActivateState(this.selectedSetting.Name + this.extension, false, null, false);

                    if (this.client && activateOnServer)
                    {
                        bool replaceServerSetting = true;
                        int returnCode = 0;

                        // Asks before replacing the server setting only when the server is running
                        // a different setting; if the names match it is replaced without asking.
                        if (this.selectedSetting.Name != this.lastActivatedServerState)
                        {
                            IMessageBoxForm replaceForm = ConfirmInput == null ? new MessageBoxForm() : ConfirmInput;

                            if (replaceForm.Show(owner, Properties.Resources.ReplaceServerSetting, Properties.Resources.SaveServerSettingSettingCaption, MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.No)
                            {
                                replaceServerSetting = false;
                            }
                        }

                        if (replaceServerSetting)
                        {
                            try
                            {
                                this.stateFileManager.ActivateServerState(this.selectedSetting.Name + this.extension, false, null, false, ref returnCode);

                                // A non-zero return code or an exception leaves local activation
                                // in force and appends a "not available" note to the displayed
                                // server name, once the names have been refreshed below.
                                if (returnCode != 0)
                                {
                                    serverSettingNotAvailable = true;
                                }
                            }
                            catch
                            {
                                serverSettingNotAvailable = true;
                                MsgLog.LogDebugMessage("LastActivatedServerState text: " + LastActivatedServerState + Properties.Resources.RequestedServerSettingNotAvailable);
                            }
                        }
                    }
                }
                catch (Exception e)
                {
                    MsgLog.LogDebugMessage("Failed when activating state: " + this.selectedSetting.Name);
                    messageBoxForm.Show(owner, e.Message, Properties.Resources.ActivateSettingCaption, MessageBoxButton.OK, MessageBoxImage.Error);
                    return;
                }

                FindLastActivatedState();

                if (serverSettingNotAvailable)
                {
                    LastActivatedServerState += Properties.Resources.RequestedServerSettingNotAvailable;
                }

                // All buttons are disabled after an activation; selecting a different setting
                // enables them again.
                ApplyIsEnabled = false;
                ActivateIsEnabled = false;
                EditIsEnabled = false;
                DeleteIsEnabled = false;
            }
        }
        #endregion public members
        #region private members
        /// <summary>
        /// Clears user setting and factory setting list, and fills them again from the filepath from the
        /// state manager.
        /// </summary>
        private void InitializeSettings()
        {
            UserSettings.Clear();
            FactorySettings.Clear();
            ActivateIsEnabled = false;
            EditIsEnabled = false;
            DeleteIsEnabled = false;
            
            object enumerator = null;
            this.stateFileManager.EnumListOfUserStates(ref enumerator);

            // The same enumerator variable is reset to null before the second call, so the factory
            // listing never reuses the user enumerator.
            FillSettingList(new ComEnumString(enumerator), UserSettings, false);
            
            enumerator = null;
            this.stateFileManager.EnumListOfDefaultStates(ref enumerator);
            
            FillSettingList(new ComEnumString(enumerator), FactorySettings, true);

            FindLastActivatedState();
        }

        /// <summary>
        /// Finds last activated state
        /// </summary>
        private void FindLastActivatedState()
        {
            IStateManagerAcc stateManagerAcc = stateFileManager as IStateManagerAcc;
            
            if (stateManagerAcc != null)
            {
                string lastActivatedState;
                stateManagerAcc.GetNameOfLastActivatedState(out lastActivatedState);

                if (!string.IsNullOrEmpty(lastActivatedState))
                {
                    if (client)
                    {
                        // On a client the name has the form "server;client", for example
                        // "A.set;B.set" shows client B and server A. Having no ';' would throw
                        // IndexOutOfRangeException.
                        this.lastActivatedState = lastActivatedState.Split(';')[1];
                        LastActivatedState = System.IO.Path.GetFileNameWithoutExtension(this.lastActivatedState);
                        lastActivatedServerState = lastActivatedState.Split(';')[0];
                        LastActivatedServerState = System.IO.Path.GetFileNameWithoutExtension(lastActivatedServerState);
                    }
                    else
                    {
                        // Only the extension is dropped, so a name such as "a.b.set" appears as
                        // "a.b".
                        LastActivatedState = System.IO.Path.GetFileNameWithoutExtension(lastActivatedState);
                    }
                }
            }
        }

        /// <summary>
        /// Fill the setting list from the setting enumerator.
        /// </summary>
        /// <param name="settingEnumerator">Enumerator to retrieve files in value path folder</param>
        /// <param name="settingList">List of settings to fill</param>
        /// <param name="isFactorySetting">True if the folder is the factory setting folder</param>
        private void FillSettingList(ComEnumString settingEnumerator, ObservableCollection<Setting> settingList, bool isFactorySetting)
        {
            if (settingEnumerator.IsOK())
            {
                foreach (string settingName in settingEnumerator)
                {
                    //Remove file extension
                    string name = System.IO.Path.GetFileNameWithoutExtension(settingName);
                    
                    //Find and convert last write time to local time
                    DateTime dateTime = FileGetLastWriteTime(GetFullSettingPath(name, isFactorySetting));

                    settingList.Add(new Setting(name, dateTime, isFactorySetting));
                }
            }
        }
        
        /// <summary>
        /// If the new selected setting is not the same as the current selected set the new setting to curretnt selected
        /// and enable the setting buttons
        /// </summary>
        /// <param name="selectedSetting"></param>
        private void CurrentSelectedSetting(Setting selectedSetting)
        {
            // Selecting the same setting again does not re-enable buttons that an activation has
            // disabled.
            if (!(this.selectedSetting == selectedSetting))
            {
                this.selectedSetting = selectedSetting;
                ApplyIsEnabled = true;
                ActivateIsEnabled = true;
                // Factory settings can be activated but never renamed or deleted.
                EditIsEnabled = !selectedSetting.IsDefaultSetting;
                DeleteIsEnabled = !selectedSetting.IsDefaultSetting;
            }
        }
        
        /// <summary>
        /// Get full file path including file name for a setting with file extension (setting/factory setting).
        /// </summary>
        /// <param name="settingName">The file name without extension</param>
        /// <param name="isFactorySetting">True if factory setting, false if user setting</param>
        /// <returns>Full setting file path</returns>
        private string GetFullSettingPath(string settingName, bool isFactorySetting)
        {
            IInstallationInfo2 installationInfo = (IInstallationInfo2)ServiceProvider;

            // An empty application data root falls back to the installation root.
            string dataCatalog = installationInfo.ApplicationDataRootCatalog;

            if (dataCatalog.Length == 0)
            {
                dataCatalog = installationInfo.InstallationRootCatalog;
            }
            
            // A rooted directory is joined directly, so it must end with a separator; a relative
            // one is placed under the data root. For example "Settings" gives
            // root/Settings/name.set.
            if (isFactorySetting && System.IO.Path.IsPathRooted(factorySettingFilePath))
            {
                return factorySettingFilePath + settingName + extension;
            }
            else if (!isFactorySetting && System.IO.Path.IsPathRooted(userSettingFilePath))
            {
                return userSettingFilePath + settingName + extension;
            }

            return System.IO.Path.GetFullPath(dataCatalog + "/" + (isFactorySetting ? factorySettingFilePath: userSettingFilePath) + "/" + settingName + extension);
        }

        /// <summary>
        /// Change setting name and return a setting object with the new name.
        /// </summary>
        /// <param name="owner">The owner window</param>
        /// <param name="setting">The setting to change, if null a new setting will be created</param>
        /// <param name="settingForm">Form to where the user can enter a new settings name</param>
        /// <returns></returns>
        private Setting ChangeSetting(Window owner, Setting setting, IInputForm settingForm)
        {
            Setting nSetting = null;

            // A new setting is offered a free "User N" name as the default.
            Setting currentSetting = setting != null ? setting : new Setting(CreateNewSettingName(), System.DateTime.Now, false);

            settingForm.InputCaption = Properties.Resources.SettingCaption;

            settingForm.InputLabel = Properties.Resources.SettingLabel;

            settingForm.InputString = currentSetting.Name;

            if (settingForm.Show(owner, false))
            {
                string newName = settingForm.InputString;

                if (currentSetting.Name != newName)
                {
                    // A changed name gives a new object stamped with the current time; an
                    // unchanged name returns the same instance, which the replace and index
                    // lookups depend on.
                    nSetting = new Setting(newName, System.DateTime.Now, currentSetting.IsDefaultSetting);
                }
                else
                {
                    nSetting = currentSetting;
                }
            }

            // Null means the user cancelled the name dialog.
            return nSetting;
        }

        /// <summary>
        /// Create a new setting name for a new setting that already does not exist.
        /// </summary>
        /// <returns>New setting name</returns>
        private string CreateNewSettingName()
        {
            int nameNumber = 1;
            List<int> userSettingNumbers = new List<int>(10);

            foreach (Setting setting in UserSettings)
            {
                string[] settingNames = setting.Name.Split(' ');

                // Only names of the form "User <int>" count; other names, and parts that are not
                // numbers, are ignored.
                if (settingNames.Length > 1 && settingNames[0] == "User")
                {
                    try
                    {
                        userSettingNumbers.Add(int.Parse(settingNames[1]));
                    }
                    catch (FormatException) { }
                }
            }

            if (userSettingNumbers.Count > 0)
            {
                // Takes the lowest free number starting at 1. With numbers {1,2,4} the loop checks
                // 1 to 4 and picks 3; with {1,2,3} it picks 4.
                for (int uNumber = 1; uNumber < userSettingNumbers.Count + 2; uNumber++)
                {
                    if (!userSettingNumbers.Contains(uNumber))
                    {
                        nameNumber = uNumber;
                        break;
                    }
                }
            }

            return "User " + nameNumber.ToString();
        }

        /// <summary>
        /// Returns the user setting with the same name as the given setting.
        /// </summary>
        /// <param name="newSetting">The setting whose name is looked for</param>
        /// <returns>The existing user setting, or null if there is none</returns>
        private Setting UserSettingNameExist(Setting newSetting)
        {
            foreach (Setting setting in UserSettings)
            {
                // Exact, case-sensitive match, so "user 1" and "User 1" count as different names.
                if (newSetting.Name == setting.Name)
                {
                    return setting;
                }
            }

            return null;
        }

        /// <summary>
        /// Check if the file exists
        /// </summary>
        /// <param name="filename">Filepath of the file</param>
        /// <returns></returns>
        protected virtual bool FileExists(string filename)
        {
            return System.IO.File.Exists(filename);
        }
        /// <summary>
        /// Deletes the file refered to in filename
        /// </summary>
        /// <param name="filename">Path of the to the file</param>
        protected virtual void FileDelete(string filename)
        {
            System.IO.File.Delete(filename);
        }

        /// <summary>
        /// Moves a file from a sourse file to a destination file
        /// </summary>
        /// <param name="sourceFile">Path of the source file</param>
        /// <param name="destinationFile">Destination path to where the file will be moved to</param>
        protected virtual void FileMove(string sourceFile, string destinationFile)
        {
            System.IO.File.Move(sourceFile, destinationFile);
        }

        /// <summary>
        /// Gets the last write time of the file at filepath <param name="filename"></param>
        /// </summary>
        /// <param name="filename">File path to the file from where the date is to be retrieved</param>
        /// <returns>The last write date of the file at path <param name="filename"></param></returns>
        protected virtual DateTime FileGetLastWriteTime(string filename)
        {
            return System.IO.File.GetLastWriteTime(filename);
        }

        /// <summary>
        /// Updates the last activated state when the name of the last activated state changes.
        /// </summary>
        /// <param name="sender">Sender of event</param>
        /// <param name="args">the event arguments</param>
        private void nameOfLastActivatedState_ValueChangeEvent(object sender, ParameterProxy.ValueChangeEventArgs args)
        {
            FindLastActivatedState();
        }

        private void clientConnected2Server_ValueChangeEvent(object sender, ParameterProxy.ValueChangeEventArgs args)
        {
            // Any positive value counts as connected.
            if ((int)args.parameterValue > 0)
            {
                this.serverConnected = true;
            }
            else
            {
                this.serverConnected = false;
            }
        }
        #endregion private members
        #region protected members
        /// <summary>
        /// Acquire the neccesary interfaces
        /// </summary>
        /// <param name="serviceProvider">Serviceprovider</param>
        /// <param name="parameters">array of objects</param>
        protected override void AcquireServices(IServiceProvider serviceProvider, Object[] parameters)
        {
            IParameterProvider parameterProvider = null;

            this.stateFileManager = serviceProvider.GetService(typeof(IStateFileManager2)) as IStateFileManager2;

            if (this.stateFileManager != null)
            {
                parameterProvider = this.stateFileManager as IParameterProvider;
            }

            if (parameterProvider != null)
            {
                try
                {
                    // If any of these reads fails, the values read before it stay set and the rest
                    // keep their defaults; the failure is only logged.
                    extension = (string)parameterProvider.GetParameter("SettingFileExt");
                    userSettingFilePath = (string)parameterProvider.GetParameter("SettingFileDir");
                    factorySettingFilePath = (string)parameterProvider.GetParameter("FactoryFileDir");
                    client = (bool)parameterProvider.GetParameter("Client");
                }
                catch (Exception e)
                {
                    MsgLog.LogDebugMessage("UserSetting form: Failed to get setting file dir information in AcquireServices" + e.Message);
                }
            }

            // Needs the directories and the client flag above, and it runs before the base class
            // acquires its services.
            InitializeSettings();

            base.AcquireServices(serviceProvider, parameters);
        }

        /// <summary>
        /// Accept changes on the UserSetting form
        /// </summary>
        /// <returns>True</returns>
        protected override bool AcceptChanges()
        {
            // We do not have any additional steps to accept changes
            base.AcceptChanges();

            return true;
        }

        protected override void InitializeParameters()
        {
            // Any change to the last activated state from elsewhere refreshes the displayed names.
            this.ParameterSet.Add(this.nameOfLastActivatedState.Initialize("StateManager/LastActivatedStateNames"));
            this.nameOfLastActivatedState.ValueChangeEvent += nameOfLastActivatedState_ValueChangeEvent;

            this.ParameterSet.Add(this.clientConnected2Server.Initialize("StateManager/ServerConnected"));
            this.clientConnected2Server.ValueChangeEvent += clientConnected2Server_ValueChangeEvent;

            // Subscribes under the server application prefix after both parameters have been added
            // to the set.
            this.ParameterSet.Subscribe(this.ServerApplicationPrefix);
    
            base.InitializeParameters();
        }
        #endregion protected members
    }
}
