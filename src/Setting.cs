namespace Lornevia.FormsAndControls
{
    using System;

    /// <summary>
    /// A setting object with a name, last changed time,
    /// and true if the setting is a factory setting.
    /// 
    /// This object is used in the UserSettingViewModel and
    /// UserSettingsView to populate the listboxes with settings.
    /// </summary>
    public class Setting
    {
        #region private fields
        /// <summary>
        /// Name without extension; the file name is this plus the configured extension.
        /// </summary>
        private string name = "";
        /// <summary>
        /// The file's last write time for listed settings; the creation time for new or renamed
        /// ones.
        /// </summary>
        private DateTime dateTime;
        /// <summary>
        /// True for factory settings, which the view model treats as read-only.
        /// </summary>
        private bool isDefaultSetting;
        #endregion private fields
        #region public properties
        /// <summary>
        /// The name of the setting file
        /// </summary>
        public string Name
        {
            get
            {
                return this.name;
            }
            set
            {
                this.name = value;
            }
        }
        /// <summary>
        /// The last time the setting file was changed
        /// </summary>
        public DateTime DateTime
        {
            get
            {
                return this.dateTime;
            }
            set
            {
                this.dateTime = value;
            }
        }
        /// <summary>
        /// True if the setting is a factory setting, false if it is a setting
        /// created by the user.
        /// </summary>
        public bool IsDefaultSetting
        {
            get
            {
                return this.isDefaultSetting;
            }
            set
            {
                this.isDefaultSetting = value;
            }
        }
        #endregion public properties
        #region constructors
        /// <summary>
        /// Constructor for a Setting object
        /// </summary>
        /// <param name="name">The name of the setting file</param>
        /// <param name="dateTime">The date and time of the last time the setting file was changed</param>
        /// <param name="isDefaultSetting">A setting to true if it is a factory setting and false if it is a user created setting</param>
        public Setting(string name, DateTime dateTime, bool isDefaultSetting)
        {
            // The constructor does no validation, so a null or empty name is accepted as given.
            this.name = name;
            this.dateTime = dateTime;
            this.isDefaultSetting = isDefaultSetting;
        }
        #endregion constructors
    }
}
