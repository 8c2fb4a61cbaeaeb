using System;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using Lornevia.CommonAndInterfaces.Interop.Parameter2;
using Lornevia.CommonAndInterfaces.ManagedInterfaces;
using Lornevia.CommonAndInterfaces.Utility;
using Lornevia.CommonAndInterfaces.Utility.Logging;
using System.Collections;
using System.ComponentModel;

namespace Lornevia.FormsAndControls.CommonWpfForms.SnapShotAdministrator
{
    /// <summary>
    /// Interaction logic for SnapShotAdm.xaml
    /// </summary>
    public partial class SnapShotAdm : IComponentInfo, IComponentRunControl, INotifyPropertyChanged, IParameterSubscriber2, IModeElement, ILanguageUser
    {
        /// <summary>
        /// Folder scanned until the parameter server reports the configured one through
        /// NotifyValueChanged. The Open button also uses it until then.
        /// </summary>
        private string snapShotFolder = @"C:\Evnevio Base\Main\Source\Build\ES70ScreenDumps2";

        /// <summary>
        /// Bound to the ListBox. The setter raises the change so a replaced collection is rebound,
        /// but LoadImages refills the existing collection instead of replacing it.
        /// </summary>
        public ObservableCollection<SnapShot> SnapShotList
        {
            get
            {
                return snapShotList;
            }
            set 
            {
                snapShotList = value;
                Notify("SnapShotList");
            }
        }
        /// <summary>
        /// Built in AcquireServices from the prefix and frame path: "local" + "/" +
        /// "WindowManager/" + "SnapShotFolder" gives "local/WindowManager/SnapShotFolder".
        /// </summary>
        private string folderParameterString = "";
        private string serverApplicationPrefix = "local";
        private string mainFramePath = "WindowManager/";
        private ObservableCollection<SnapShot> snapShotList = new ObservableCollection<SnapShot>();
        
        private IParameterServerDN parameterServer;
        /// <summary>
        /// Set by Subscribe_r. NotifyValueChanged compares each incoming cookie with it to pick out
        /// folder updates.
        /// </summary>
        private int folderCookie = 0;
        private FileSystemWatcher watcher;
        private ILanguageManager languageManager;
        private ArrayList enumObjects = new ArrayList();
        
        /// <summary>
        /// Initializes a new instance of the <see cref="SnapShotAdm"/> class.
        /// </summary>
        public SnapShotAdm()
        {

            // DataContext is set before InitializeComponent so the XAML bindings (Caption, the
            // button labels, SnapShotList) resolve against this control from the start.
            DataContext = this;
            InitializeComponent();
            ComponentName = "Screen Copies";

        }

        #region IComponentInfo Members

        /// <summary>
        /// Gets or sets the name.
        /// </summary>
        /// <value>The name.</value>
        protected string ComponentName { get; set; }
        /// <summary>
        /// Gets or sets the description.
        /// </summary>
        /// <value>The description.</value>
        protected string ComponentDescription { get; set; }
        /// <summary>
        /// Gets or sets the id.
        /// </summary>
        /// <value>The id.</value>
        protected int ComponentId { get; set; }
        /// <summary>
        /// Gets or sets the integrator.
        /// </summary>
        /// <value>The integrator.</value>
        protected IServiceProvider Integrator { get; set; }
        /// <summary>
        /// Gets or sets the config STG.
        /// </summary>
        /// <value>The config STG.</value>
        protected IHierarchicalParameterStg ConfigStg { get; set; }

        /// <summary>
        /// Locates the service.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <returns></returns>
        public T LocateService<T>()
        {
            // Returns default(T), which is null for reference types, when no integrator is set or
            // after ReleaseServices has cleared it.
            return Integrator != null ? (T)Integrator.GetService(typeof(T)) : default(T);
        }

        /// <summary>
        /// Caption and the two labels below raise no change themselves, so every assignment is
        /// followed by Notify to update the bindings.
        /// </summary>
        public string Caption
        {
            get;
            set;
        }

        public string BrowserButtonLabel
        {
            get;
            set;
        }

        public string BackButtonLabel
        {
            get;
            set;
        }

        string IComponentInfo.Name
        {
            get { return ComponentName; }
            set { ComponentName = value; }
        }

        /// <summary>
        /// Gets or sets the id.
        /// </summary>
        /// <value>The id.</value>
        public int Id
        {
            get { return ComponentId; }
            set { ComponentId = value; }
        }

        /// <summary>
        /// Gets or sets the description.
        /// </summary>
        /// <value>The description.</value>
        public string Description
        {
            get { return ComponentDescription; }
            set { ComponentDescription = value; }
        }

        /// <summary>
        /// Gets the children.
        /// </summary>
        /// <value>The children.</value>
        public IEnumerable Children
        {
            get { return enumObjects; }
        }

        /// <summary>
        /// Only children that implement IComponentInfo are compared by name. Returns null when none
        /// matches.
        /// </summary>
        public object GetChildByName(string child)
        {
            foreach (var item in Children)
            {
                IComponentInfo obj = item as IComponentInfo;
                if (obj != null)
                    if (obj.Name == child)
                        return item;
            }
            return null;
        }



        /// <summary>
        /// Loads the configuration.
        /// </summary>
        /// <param name="stg">The STG.</param>
        /// <returns></returns>
        public bool LoadConfiguration(IHierarchicalParameterStg stg)
        {
            ConfigStg = stg;
            return true;
        }

        /// <summary>
        /// Acquires the services.
        /// </summary>
        /// <param name="integrator"></param>
        /// <returns></returns>
        public bool AcquireServices(IServiceProvider integrator)
        {
            Integrator = integrator;
            if (Integrator != null)
            {
                parameterServer = Integrator.GetService(typeof(IParameterServerDN)) as IParameterServerDN;
                if (parameterServer != null)
                {
                    int err = 0;
                    // This only subscribes. The folder value arrives later through
                    // NotifyValueChanged, not from this call.
                    folderParameterString = serverApplicationPrefix + "/" + mainFramePath + "SnapShotFolder";
                    parameterServer.Subscribe_r(folderParameterString, this, out folderCookie, out err);
                }
                
                languageManager = LocateService<ILanguageManager>();
                if (languageManager != null)
                {
                    // Registers this control so OnLanguageChanged is called. Texts are loaded
                    // right away so the labels are filled before any language change.
                    languageManager.Advice(this);
                    LoadTexts();
                }
            }
            return true;
        }

        /// <summary>
        /// Starts this instance.
        /// </summary>
        /// <returns></returns>
        public bool Start()
        {
            return true;
        }

        /// <summary>
        /// Stops this instance.
        /// </summary>
        /// <returns></returns>
        public bool Stop()
        {
            return true;
        }


        /// <summary>
        /// Releases the services.
        /// </summary>
        /// <returns></returns>
        public bool ReleaseServices()
        {
            // The folder subscription and the watcher end here; AcquireServices subscribes again.
            // The language registration stays, as the language manager has no call to end it.
            if (parameterServer != null)
            {
                int err = 0;
                parameterServer.Unsubscribe_r(folderCookie, out err);
                parameterServer = null;
            }

            if (watcher != null)
            {
                watcher.Dispose();
                watcher = null;
            }

            Integrator = null;
            ConfigStg = null;
            return true;
        }

        #endregion
        
        /// <summary>
        /// Rebuilds the whole list from the current folder. Only "*.jpg" files directly in the
        /// folder are listed, not subfolders.
        /// </summary>
        private void LoadImages()
        {
            
            // The list is cleared first, so a missing folder leaves it empty. Exceptions other
            // than DirectoryNotFoundException reach the caller.
            snapShotList.Clear();

            try
            {
                string[] files = Directory.GetFiles(snapShotFolder, "*.jpg");

                foreach (string fileName in files)
                {
                    // The fixed height of 100 sets the row size. The width follows the thumbnail's
                    // aspect ratio.
                    Image image = new Image();

                    image.Height = 100;

                    var myUri = new Uri(fileName);

                    try // To prevent loading big images, use the thumbnails.
                    {
                        // DelayCreation avoids decoding the full image. Only an embedded thumbnail
                        // is used, the frame's first, then the container's. If neither exists or
                        // decoding fails, the entry is still added with an empty image, so every
                        // file keeps a row with its name.
                        var bitmapDecoder = BitmapDecoder.Create(myUri, BitmapCreateOptions.DelayCreation, BitmapCacheOption.Default);

                        if (bitmapDecoder.Frames[0].Thumbnail != null)
                            image.Source = bitmapDecoder.Frames[0].Thumbnail;
                        else if (bitmapDecoder.Thumbnail != null)
                            image.Source = bitmapDecoder.Thumbnail;

                    }
                    catch
                    {

                    }

                    SnapShot snapShot = new SnapShot();
                    snapShot.SnapShotImage = image;
                    // Keeps the part after the last backslash: "C:\dumps\a.jpg" gives "a.jpg".
                    // With no backslash, c is -1 and the whole string is kept. The full path is
                    // stored for the full-size view.
                    int c = fileName.LastIndexOf(@"\");
                    snapShot.SnapShotName = fileName.Substring(c + 1);
                    snapShot.SnapShotFullName = fileName;
                    snapShotList.Add(snapShot);
                }
            }
            catch (DirectoryNotFoundException)
            {
                MessageBox.Show("SnapShot directory not defined. Check configuration.");
                MsgLog.LogWarningMessageByID("ALA1", "SnapShotAdm: Directory not defined", "");
            }
            
            Notify("SnapShotList");
            
        }

        

        private void LoadTexts()
        {
            Caption = Properties.Resources.SnapShotAdmCaption;
            Notify("Caption");
            BrowserButtonLabel = Properties.Resources.OpenBrowserButton;
            Notify("BrowserButtonLabel");
            BackButtonLabel = Properties.Resources.BackButton;
            Notify("BackButtonLabel");
        }
        /// <summary>
        /// Holds the caption from before the file path is appended, so Back can restore it.
        /// </summary>
        string captionCopy = "";
        private void item_DoubleClick(object sender, RoutedEventArgs e)
        {
            // With no selected item, the cast gives null and reading its path throws. When that or
            // the image load fails, the catch logs it and leaves the list in view.
            try
            {
                // Get the selected screen copy
                SnapShot snapShot = (SnapShot)SnapShotListBox.SelectedItem;

                string fullName = snapShot.SnapShotFullName;
                // Unlike the thumbnails, this decodes the whole file at full size.
                image.Source = new BitmapImage(new Uri(fullName));
                
                OpenBrowser.Visibility = Visibility.Hidden;
                ImageView.Visibility = Visibility.Visible;
                BackButton.Visibility = Visibility.Visible;
                captionCopy = Caption;
                Caption = captionCopy + " " + fullName;
                Notify("Caption");
            }
            catch (Exception ex)
            {
                MsgLog.LogExMessage("SnapShotAdm: Cannot show the screen copy", ex, MessageType.WARNING, false);
            }
        }

        /// <summary>
        /// Undoes the double-click state and restores the caption saved there.
        /// </summary>
        private void BackButton_Click(object sender, RoutedEventArgs e)
        {
            ImageView.Visibility = Visibility.Hidden;
            BackButton.Visibility = Visibility.Hidden;
            OpenBrowser.Visibility = Visibility.Visible;
            Caption = captionCopy;
            Notify("Caption");
        }


        #region INotifyPropertyChanged Members

        /// <summary>
        /// Used for the properties that raise no change notification themselves.
        /// </summary>
        protected void Notify(string propName)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(propName));
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        #endregion

        #region IParameterSubscriber2 Members

        public void NotifyAttributeChanged(int lCookie, string bstrAttribName, object vAttribValue, object pIUnkParam)
        {
            throw new NotImplementedException();
        }
        /// <summary>
        /// Meant to be called from a thread other thant the GUI main thread.
        /// </summary>
        /// <param name="vPar"></param>
        /// <param name="lCookie"></param>
        /// <param name="dwlTime"></param>
        /// <param name="pIUnkParam"></param>
        public void NotifyValueChanged(int lCookie, object vPar, ulong dwlTime, object pIUnkParam)
        {
            try
            {
                // Only the folder subscription is handled. Other cookies are ignored.
                if (lCookie == folderCookie)
                {
                    snapShotFolder = System.Convert.ToString(vPar);

                    // One watcher is kept. Later folder updates only change its Path.
                    if (watcher == null)
                    {
                        watcher = new FileSystemWatcher();
                    }


                    // An empty or missing folder makes this assignment throw. The catch below then
                    // logs it, and LoadImages is not reached, so the list keeps its old entries.
                    watcher.Path = snapShotFolder;
                    watcher.Changed += new FileSystemEventHandler(OnFilesChanged);
                    watcher.Created += new FileSystemEventHandler(OnFilesChanged);
                    watcher.Deleted += new FileSystemEventHandler(OnFilesChanged);
                    watcher.Renamed += new RenamedEventHandler(OnFilesChanged);
                    // Watcher events come on a pool thread and are passed to the dispatcher by
                    // OnFilesChanged.
                    watcher.EnableRaisingEvents = true;

                    // The list and its images belong to the GUI thread, so they are rebuilt there.
                    this.Dispatcher.BeginInvoke(new Action(LoadImages));
                }
            }
            catch
            {
                MsgLog.LogDebugMessage("SnapShotAdm: Exception in NotifyValueChanged");
            }
        }

        /// <summary>
        /// Called from watcher thread. Make sure it is the GUI thread we access...
        /// </summary>
        /// <param name="source"></param>
        /// <param name="e"></param>
        private void OnFilesChanged(object source, FileSystemEventArgs e)
        {
            // Each watcher event queues a full reload at Input priority. Writing one file can
            // raise several Changed events, and each gives its own reload.
            this.Dispatcher.BeginInvoke(DispatcherPriority.Input, (DispatcherOperationCallback) delegate
                                            {
                                                LoadImages();
                                                return null;
                                            }, null);                    
        }
        #endregion

        private void OpenBrowser_Click(object sender, RoutedEventArgs e)
        {
            // Opens Explorer on the folder currently in use.
            ProcessUtilities.RunApplication(ProcessUtilities.WindowsPath() + @"explorer.exe", snapShotFolder, System.Diagnostics.ProcessWindowStyle.Normal, true);
        }


        #region IComponentRunControl Members
        public void CreateZoomPane(object echogram)
        {
            throw new NotImplementedException();
        }

        public void OpenDialog(string dialogName, object storage)
        {
            // do nothing here. Not used, as this object contains no other dialogs.
        }

        public bool PaneViewButtonClick(string id)
        {
            throw new NotImplementedException();
        }

        #endregion

        #region IModeElement Members

        /// <summary>
        /// LongName previously called Name. Name is now the name of the Panel. LongName is the "Panel id", 
        /// which previously was only a parameter in the panels. This parameter is now an internal class member .
        /// </summary>
        /// <value>The name of the long.</value>
        public string LongName
        {
            get { return ComponentName; }
            set { ComponentName = value; }
        }


        /// <summary>
        /// Should return true if it is allowed for only this panel to be displayed.
        /// </summary>
        /// <value><c>true</c> if [display single only]; otherwise, <c>false</c>.</value>
        public bool DisplaySingleOnly
        {
            // Always true, so this panel may be shown alone.
            get { return true; }
        }

        public bool HistoryTrack(double trackValue, bool force, int count)
        {
            return false; 
        }

        /// <summary>
        /// Gets or sets the view order.
        /// </summary>
        /// <value>The view order.</value>
        public int ViewOrder
        {
            get; set;
        }

        /// <summary>
        /// Gets or sets a value indicating whether this <see cref="IModeElement"/> is displayed.
        /// </summary>
        /// <value><c>true</c> if displayed; otherwise, <c>false</c>.</value>
        public bool Displayed
        {
            get { return true; }
            set 
            {
                
            }
        }

        #endregion
        
        #region ILanguageUser Members

        /// <summary>
        /// Reloads the texts and raises their changes so the bound labels update.
        /// </summary>
        public void OnLanguageChanged(object sender, EventArgs e)
        {
            LoadTexts();
        }

        #endregion
    }
}

/// <summary>
/// A screen copy shown in the list.
/// </summary>
[SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling")]
public class SnapShot
{
    /// <summary>
    /// Gets or sets the thumbnail image.
    /// </summary>
    /// <value>The thumbnail image.</value>
    public Image SnapShotImage
        { get; set; }
    /// <summary>
    /// Gets or sets the file name of the screen copy.
    /// </summary>
    /// <value>The file name of the screen copy.</value>
    public string SnapShotName
        { get; set; }
    public string SnapShotFullName
    { get; set; }

}
