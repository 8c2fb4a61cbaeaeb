/*
 * Backs the transceiver installation form. The constructor fills the communication mode choices
 * and loads transducer beam data from TrList.xml into a static list. AcquireServices and
 * InitializeParameters then bind the parameter proxies, browse with the manager's current mode and
 * IP settings, and build the displayed list. UpdateTransceiverList merges installed transceivers
 * with newly found ones. Any external parameter change, reorder or transceiver installation change
 * enables Apply. AcceptChanges then asks for confirmation, sets MainOperation from "Normal" to
 * "Inactive", rewrites the configuration storage from the list and rebuilds the list.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;

using Lornevia.CommonAndInterfaces.Interop.StructuredParameterStorage;
using Lornevia.CommonAndInterfaces.Interop.Parameter2;
using Lornevia.CommonAndInterfaces.Interop.SounderOperationManagement;
using Lornevia.CommonAndInterfaces.Interop.TransceiverManagement;
using Lornevia.CommonAndInterfaces.ManagedInterfaces;
using Lornevia.CommonAndInterfaces.Utility.Logging;
using Lornevia.CommonAndInterfaces.Utility.Parameter.User;
using Lornevia.ScreenManagement.WindowManager.FormBase;
using Lornevia.CommonAndInterfaces.Utility;

namespace   Lornevia.FormsAndControls.CommonWpfForms
{
	public class TransceiverInstallationViewModel : FormBaseViewModel
	{
        /// <summary>
        /// Obtained in AcquireServices and used directly by browsing, downloading, saving and list
        /// building, so those paths need it set first.
        /// </summary>
        private ITransceiverManager3 transceiverManager;
		private ISounderOperationControl sounderOperationControl;

		/// <summary>
		/// Order matters: SaveConfiguration numbers transceivers by their position here, so moving
		/// an item up or down changes its saved TransceiverNumber.
		/// </summary>
		private ObservableCollection<Transceiver> transceiverList = new ObservableCollection<Transceiver>();
		private Transceiver selectedTransceiver;

		/// <summary>
		/// Items are added point-to-point first, then broadcast, so their indices are 0 and 1.
		/// </summary>
		private List<string> communicationModes = new List<string>();

		/// <summary>
		/// Backs CommunicationMode; reads and writes go through the
		/// TransceiverMgr/CommunicationMode parameter bound in InitializeParameters.
		/// </summary>
		private IntParameterProxy        broadcast          = new IntParameterProxy();
		private StringParameterProxy     availableIPAddresses = new StringParameterProxy();
		/// <summary>
		/// Kept in step with availableIPAddresses by availableIPs_ValueChangeEvent rather than
		/// rebuilt, so existing entries keep their order.
		/// </summary>
		private ObservableCollection<string> localIPAddresses = new ObservableCollection<string>();
		private StringParameterProxy     localIPAddress     = new StringParameterProxy();
		private StringParameterProxy     remoteIPAddress    = new StringParameterProxy();
		private bool advancedBrowsingControl = true;

		private Window parentWindow;
		
        public ObservableCollection<Transceiver> TransceiverList { get { return transceiverList; } }
		/// <summary>
		/// Notifies on every set, even when the same item is assigned; MoveTransceiverUp and
		/// MoveTransceiverDown rely on this to refresh the bound selection.
		/// </summary>
		public Transceiver SelectedTransceiver { get { return selectedTransceiver; } set { selectedTransceiver = value; Notify("SelectedTransceiver"); } }

		public List<string> CommunicationModes { get { return communicationModes; } }
		public int         CommunicationMode { get { return broadcast.GetValue(); } set { broadcast.SetValue(value); Notify("CommunicationMode"); } }

		public ObservableCollection<string> LocalIPAddresses { get { return localIPAddresses; } }
		public string                   LocalIPAddress { get { return localIPAddress.GetValue(); } set { localIPAddress.SetValue(value); Notify("LocalIPAddress"); } }
		public string                   RemoteIPAddress { get { return remoteIPAddress.GetValue(); } set { remoteIPAddress.SetValue(value); Notify("RemoteIPAddress"); } }

        /// <summary>
        /// The setter raises the change for the derived AdvancedBrowsingVisiblity, which is what
        /// the view binds to, rather than for itself.
        /// </summary>
        public bool                     AdvancedBrowsingControl { get { return advancedBrowsingControl; } set { advancedBrowsingControl = value; Notify("AdvancedBrowsingVisiblity"); } }
		public Visibility               AdvancedBrowsingVisiblity { get { return advancedBrowsingControl ? Visibility.Visible : Visibility.Collapsed; } }

		public TransceiverInstallationViewModel(Window parentWindow)
			: base()
		{
			this.parentWindow = parentWindow;
			FormWidth = 600;
			SizeToContent = System.Windows.SizeToContent.Height;
			HelpId = "wes_transceiver_installation.html";
			AcceptCursor = OurCursors.Processing;
		
			communicationModes.Add(Lornevia.FormsAndControls.CommonWpfForms.Properties.Resources.CommunicationModePointToPoint);
			communicationModes.Add(Lornevia.FormsAndControls.CommonWpfForms.Properties.Resources.CommunicationModeBroadcast);
			Notify("CommunicationModes");

            // Path is formed by plain concatenation with a backslash under the application root.
            string fileName = ApplicationProperties.ApplicationRootPath + "\\TrList.xml";
			XmlStructuredStorage xmlStg;
			IHierarchicalParameterStg2 hStg2;

            try
            {
                // Read the TrList.xml file defining the transducer beam pattern parameters for standard Lornevia transducers
                xmlStg = XmlStructuredStorage.CreateFromFile(fileName);
                // The storage is used through the IHierarchicalParameterStg2 navigation interface.
                hStg2 = xmlStg as IHierarchicalParameterStg2;

                // The static list is replaced only when the TransducerData node exists. If it is
                // absent, or the file read fails, the list keeps whatever an earlier instance
                // loaded.
                if (hStg2.NavigateDown("TransducerData"))
                {
                    transducerList.Clear();
                    foreach (IHierarchicalParameterStg2 tr in hStg2.GetSubStoragesByName("Transducer"))
                    {
                        TransducerDescription description = new TransducerDescription();
                        description.Load(tr);
                        transducerList.Add(description);
                    }
                    // Returns to the root so the storage position is balanced after the
                    // NavigateDown.
                    hStg2.NavigateUp();
                }
            }
            catch (IOException)
            {
                // Only IOException is caught here and logged. The form still opens, and channels
                // are then saved without beam data unless an earlier load filled the list.
                string message = string.Format("{0} not found", fileName);
                MsgLog.LogErrorMessage(message);
            }
		}

		protected override void AcquireServices(IServiceProvider serviceProvider, object[] parameters)
		{
			// The service is requested by ITransceiverManager and cast with as, so the field is
			// null when the service does not implement ITransceiverManager3.
			transceiverManager = serviceProvider.GetService(typeof(ITransceiverManager)) as ITransceiverManager3;
			sounderOperationControl = serviceProvider.GetService(typeof(ISounderOperationControl)) as ISounderOperationControl;
			base.AcquireServices(serviceProvider, parameters);
		}
			
		protected override bool AcceptChanges()
		{
			if (ApplyIsEnabled)
			{
				IMessageBoxForm mbForm = new MessageBoxForm();
				// The whole save path runs only when Apply is enabled and the user answers Yes.
				MessageBoxResult result = mbForm.Show(parentWindow, Lornevia.FormsAndControls.CommonWpfForms.Properties.Resources.TransceiverInstallationChange, Lornevia.FormsAndControls.CommonWpfForms.Properties.Resources.TransceiverInstallationConfirmation,
						  MessageBoxButton.YesNo, MessageBoxImage.Question);
				if (result == MessageBoxResult.Yes)
				{
					// Saving and rebuilding also need sounderOperationControl to expose
					// IParameterProviderDN. Otherwise a Yes answer changes nothing here.
					IParameterProviderDN pprovDN = sounderOperationControl as IParameterProviderDN;
					if (pprovDN != null)
					{
						int status;
						Object value;
						pprovDN.GetParameter_r("MainOperation", out value, out status);
						// Normal operation is stopped before the configuration is rewritten. Any
						// other value of MainOperation is left unchanged.
						String mainOp = (String)value;
						if (mainOp == "Normal")
							pprovDN.SetParameter_r("MainOperation", "Inactive", out status);

						SaveConfiguration();
						MsgLog.LogDebugMessage("Transceiver Installation changed");
						transceiverManager.BuildListOfInstalledTransceivers();
						UpdateTransceiverList();
					}
				}
			}


			// Runs whatever the user answered in the dialog.
			return base.AcceptChanges();
		}

		protected override void ReleaseServices()
		{
			if (sounderOperationControl != null)
			{
				// Only the sounder control reference is dropped; transceiverManager stays set.
				sounderOperationControl = null;
			}
			base.ReleaseServices();
		}

		protected override void InitializeParameters()
		{
			// Parameters in TransceiverMgr
			string basePath = "TransceiverMgr";
			ParameterSet.Add(broadcast.Initialize(basePath + "/CommunicationMode"));
			// Each proxy's ValueChangeEvent handler either enables Apply for EXTERNAL changes or
			// refreshes the matching bound property for other change types.
			broadcast.ValueChangeEvent += new ParameterProxy.ValueChangeEventHandler(broadcast_ValueChangeEvent);

			// Parameters in RemoteCommandDispatcher
			ParameterSet.Add(availableIPAddresses.Initialize("RemoteCommandDispatcher/AvailableIPAddresses"));
			availableIPAddresses.ValueChangeEvent += new ParameterProxy.ValueChangeEventHandler(availableIPs_ValueChangeEvent);

			ParameterSet.Add(localIPAddress.Initialize(basePath + "/LocalIP"));
			localIPAddress.ValueChangeEvent += new ParameterProxy.ValueChangeEventHandler(localIPAddress_ValueChangeEvent);
			ParameterSet.Add(remoteIPAddress.Initialize(basePath + "/RemoteIP"));
			remoteIPAddress.ValueChangeEvent += new ParameterProxy.ValueChangeEventHandler(remoteIPAddress_ValueChangeEvent);
		
			// Subscription happens only after all four proxies are in ParameterSet, so every one
			// of them is covered.
			ParameterSet.Subscribe(ServerApplicationPrefix);


			base.InitializeParameters();

			// The browse settings are read straight from the manager, not from the proxies, so the
			// first browse uses the manager's current mode and IP pair.
			IParameterProviderDN pprovDN = transceiverManager as IParameterProviderDN;
			if (pprovDN != null)
			{
				int status;
				Object value;

				pprovDN.GetParameter_r("CommunicationMode", out value, out status);
				int cm = (int)value;
				pprovDN.GetParameter_r("LocalIP", out value, out status);
				string localIp = (string)value;
				pprovDN.GetParameter_r("RemoteIP", out value, out status);
				string remoteIp = (string)value;
				// The browse must run before UpdateTransceiverList so the available enumeration
				// reflects these settings.
				transceiverManager.BrowseAvailableTransceivers(localIp, remoteIp, cm);

				UpdateTransceiverList();
				// Preselects the first entry so the edit, download and move commands have a
				// target; with an empty list nothing is selected.
				if (TransceiverList.Count > 0)
					SelectedTransceiver = TransceiverList[0];
			}
		}

		/// <summary>
		/// Parameter change handlers: an EXTERNAL change marks the form dirty, and any other change
		/// type only refreshes the bound property.
		/// </summary>
		void broadcast_ValueChangeEvent(object sender, ParameterProxy.ValueChangeEventArgs args)
		{
			if (args.changeType == ParameterProxy.ChangeType.EXTERNAL)
			{
				ApplyIsEnabled = true;
			}
			else
			{
				Notify("CommunicationMode");
			}
		}

		void localIPAddress_ValueChangeEvent(object sender, ParameterProxy.ValueChangeEventArgs args)
		{
			if (args.changeType == ParameterProxy.ChangeType.EXTERNAL)
			{
				ApplyIsEnabled = true;
			}
			else
			{
				Notify("LocalIPAddress");
			}
		}

		void remoteIPAddress_ValueChangeEvent(object sender, ParameterProxy.ValueChangeEventArgs args)
		{
			if (args.changeType == ParameterProxy.ChangeType.EXTERNAL)
			{
				ApplyIsEnabled = true;
			}
			else
			{
				Notify("RemoteIPAddress");
			}
		}

		// Handle change of available local IP addresses.
		public void availableIPs_ValueChangeEvent(object sender, ParameterProxy.ValueChangeEventArgs args)
		{
			// The value is a comma-separated list. Empty entries are skipped, so "a,,b" gives a and
			// b. Addresses no longer in it leave the collection, and new ones are appended once;
			// those that stay keep their place, so a chosen address stays chosen.
			string[] ips = args.parameterValue.ToString().Split(new char[] { ',' });

			// Except is materialised with ToList because removing from localIPAddresses while
			// enumerating a query over it would invalidate the enumeration.
			foreach (string oldIp in localIPAddresses.Except(ips).ToList())
				localIPAddresses.Remove(oldIp);

			foreach (string ip in ips)
			{
				if (ip.Length > 0 && !localIPAddresses.Contains(ip))
					localIPAddresses.Add(ip);
			}

			// The collection is updated before this check for both change types, so the list is
			// current even when only Apply is enabled.
			if (args.changeType == ParameterProxy.ChangeType.EXTERNAL)
			{
				ApplyIsEnabled = true;
			}
			else
			{
				Notify("LocalIPAddresses");
			}
		}

        public void Button_Browse_Click(Object sender, RoutedEventArgs e)
		{
			// Browses with the values currently held in the proxies, so unapplied edits to mode or
			// IP addresses take effect in the browse right away.
			transceiverManager.BrowseAvailableTransceivers(localIPAddress.GetValue(), remoteIPAddress.GetValue(), broadcast.GetValue());
			UpdateTransceiverList();
		}
		
        internal void MoveTransceiverUp(Object sender, RoutedEventArgs e)
		{
			Transceiver tr = selectedTransceiver;

			if (tr != null)
			{
				int index = transceiverList.IndexOf(tr);
				// index is greater than 0, so the first item does not move. For example, index 2
				// moves to 1 and the selection stays on the same object.
				if (index > 0)
				{
					transceiverList.Move(index, index - 1);
					Notify("SelectedTransceiver");
					ApplyIsEnabled = true;
				}
			}
		}

        internal void MoveTransceiverDown(Object sender, RoutedEventArgs e)
		{
			Transceiver tr = selectedTransceiver;
			
			if (tr != null)
			{
				int index = transceiverList.IndexOf(tr);
				// The last item is not moved. For example, with 3 items, index 2 fails the test
				// and index 1 moves to 2.
				if (index < transceiverList.Count - 1)
				{
					transceiverList.Move(index, index + 1);
					Notify("SelectedTransceiver");
					ApplyIsEnabled = true;
				}
			}
		}

		#region UI Commands
		private RelayCommand editIPAddressCommand;
		public RelayCommand EditIPAddressCommand
		{
			get
			{
				if (editIPAddressCommand == null)
					editIPAddressCommand = new RelayCommand((param) => EditIPAddress());

				return editIPAddressCommand;
			}
		}

		private void EditIPAddress()
		{
			Transceiver tr = selectedTransceiver;

			if (tr != null)
			{
				IInputIPAddressForm dlg = Lornevia.CommonAndInterfaces.Utility.Instantiator.CreateInputIPAddressForm();
				// The dialog is shown with an empty label and prefilled with the transceiver's
				// current address.
				dlg.InputLabel = "";
				dlg.InputString = tr.IPAddress;

				// The address is written back only when Show returns true. Cancelling leaves
				// tr.IPAddress unchanged.
				if (dlg.Show(parentWindow, false))
				{
					tr.IPAddress = dlg.InputString;
				}
			}
		}

		private RelayCommand downloadTransceiverSoftwareCommand;
		public RelayCommand DownloadTransceiverSoftwareCommand
		{
			get
			{
				if (downloadTransceiverSoftwareCommand == null)
					downloadTransceiverSoftwareCommand = new RelayCommand((param) => DownloadTransceiverSoftware());

				return downloadTransceiverSoftwareCommand;
			}
		}

		private void DownloadTransceiverSoftware()
		{
			Transceiver tr = selectedTransceiver;

			if (tr != null)
			{
				String swVersion = "";
				// swVersion starts empty and comes back by ref. An empty result leaves the shown
				// SoftwareVersion unchanged.
				transceiverManager.ProgramTransceiver(tr.Type, tr.Version, tr.IPAddress, ref swVersion);
				if (swVersion != "")
				{
					tr.SoftwareVersion = swVersion;
				}
			}
		}
		#endregion

		private void SaveConfiguration()
		{
			try
			{
				IParameterProviderDN pprovDN = transceiverManager as IParameterProviderDN;
				if (pprovDN != null)
				{
					int status;
					// Reinitialization is requested before the configuration storage is fetched
					// and rewritten.
					pprovDN.SetParameter_r("ReinitializeCommunication", 1, out status);
					Object value;
					pprovDN.GetParameter_r("ConfigurationStorage", out value, out status);
					// The storage object is fetched from the manager's ConfigurationStorage
					// parameter and used through IHierarchicalParameterStg3.
					IHierarchicalParameterStg3 configurationStorage = value as IHierarchicalParameterStg3;
					// Clear all configuration data 
					configurationStorage.DeleteSubStorage("*");

					// Store current configuration data
					int transceiverNumber = 0;
					foreach (Transceiver tr in transceiverList)
					{
                        // Transceivers with no selected transducers are skipped. transceiverNumber
                        // still advances for them, so saved numbers follow list positions:
                        // skipping the first gives the second TransceiverNumber 2.
                        if (tr.TransducersSelected > 0)
                        {
                            string trConfigurationName = tr.Identity;
                            // Values are written only when navigation into the node named by
                            // tr.Identity succeeds. Each successful NavigateDown is paired with a
                            // NavigateUp below.
                            if (configurationStorage.NavigateDown(trConfigurationName))
                            {
                                configurationStorage.SetValue("EthernetAddress", tr.EthernetAddress);
                                configurationStorage.SetValue("IPAddress", tr.IPAddress);
                                configurationStorage.SetValue("Version", tr.Version);
                                configurationStorage.SetValue("TransceiverSoftwareVersion", tr.SoftwareVersion);
                                configurationStorage.SetValue("TransceiverNumber", transceiverNumber + 1);
                                configurationStorage.SetValue("MarketSegment", tr.MarketSegment);
                                // Channels under each transceiver
                                if (configurationStorage.NavigateDown("Channels"))
                                {
                                    int channelNumber = 0;
                                    foreach (Channel ch in tr.ChannelList)
                                    {
                                        string configurationName = tr.Type + " " + (transceiverNumber + 1).ToString() + "-" + (channelNumber + 1).ToString() + " " + tr.IPAddress + " " + ch.Transducer;
                                        if (ch.TransducerSelected && configurationStorage.NavigateDown(configurationName))
                                        {
                                            // Retrieve beam pattern parameters
                                            foreach (TransducerDescription trdesc in transducerList)
                                            {
                                                // Beam values come from the TransducerDescription
                                                // whose Name matches the channel's transducer. With
                                                // no match nothing is written for the channel, and
                                                // with several matches the last one wins.
                                                if (ch.Transducer == trdesc.Name)
                                                {
                                                    configurationStorage.SetValue("ChannelIdLong", ch.ChannelId);
                                                    configurationStorage.SetValue("Frequency", ch.Frequency);
                                                    configurationStorage.SetValue("TransducerName", ch.Transducer);
                                                    configurationStorage.SetValue("BeamType", ch.beamType);
                                                    configurationStorage.SetValue("BandWidth", ch.bandWidth);
                                                    configurationStorage.SetValue("MaxTxPowerTransducer", trdesc.MaxTxPower);
                                                    configurationStorage.SetValue("MaxTxPowerTransceiver", ch.maxTxPower);
                                                    configurationStorage.SetValue("Gain", trdesc.Gain);
                                                    configurationStorage.SetValue("PulseLength", ch.pulseDuration);
                                                    configurationStorage.SetValue("SampleInterval", ch.sampleInterval);
                                                    configurationStorage.SetValue("SaCorrection", trdesc.SaCorrection);
                                                    configurationStorage.SetValue("AngleSensitivityAlongship", trdesc.AngleSensitivityAlongship);
                                                    configurationStorage.SetValue("AngleSensitivityAthwartship", trdesc.AngleSensitivityAthwartship);
                                                    configurationStorage.SetValue("AngleOffsetAlongship", trdesc.OffsetAlongship);
                                                    configurationStorage.SetValue("AngleOffsetAthwartship", trdesc.OffsetAthwartship);
                                                    configurationStorage.SetValue("EquivalentBeamAngle", trdesc.Equivalent2WayBeamAngle);
                                                    configurationStorage.SetValue("BeamWidthAlongship", trdesc.ThreedBBeamwidthAlongship);
                                                    configurationStorage.SetValue("BeamWidthAthwartship", trdesc.ThreedBBeamwidthAthwartship);
                                                    configurationStorage.SetValue("DirectivityDropAt2XBeamWidth", trdesc.DirectivityDropAt2XBeamWidth);
                                                }
                                            }
                                            configurationStorage.NavigateUp();
                                        }
                                        channelNumber++;
                                    }
                                    configurationStorage.NavigateUp();
                                }
                                configurationStorage.NavigateUp();
                            }
                        }
						transceiverNumber++;
					}

					Storage.NavigateUp();
				}
			}
			catch (Exception ex)
			{
				// Any exception is logged and not rethrown, so AcceptChanges still goes on to
				// rebuild the list and call the base class.
				MsgLog.LogExMessage("Exception in SaveConfiguration", ex, MessageType.ERROR, true);
			}
		}

		public void UpdateTransceiverList()
		{
			// Placeholders for the ref arguments. The manager replaces them with enumerators,
			// which ComEnumUnknown walks.
			object installedTransceivers = new object();
			object availableTransceivers = new object();

			transceiverManager.BuildListOfInstalledTransceivers();
			transceiverManager.EnumInstalledTransceivers(ref installedTransceivers);

			// Get the list of found and available transceivers
			transceiverList.Clear();

			foreach (object o in new ComEnumUnknown(installedTransceivers))
			{
				// Every enumerated item is wrapped as ITransceiverAvailable together with the
				// manager.
				Transceiver tr = new Transceiver(o as ITransceiverAvailable, transceiverManager);
				// Add the transceiver to the list of transceivers
				transceiverList.Add(tr);
			}

			transceiverManager.EnumAvailableTransceivers(ref availableTransceivers);
			ObservableCollection<Transceiver> newList = new ObservableCollection<Transceiver>();
			foreach (object o in new ComEnumUnknown(availableTransceivers))
			{
				Transceiver tr = new Transceiver(o as ITransceiverAvailable, transceiverManager);
				newList.Add(tr);
			}

			// Where there is a match update information in the existing installed transceivers
			foreach (Transceiver tr in transceiverList)
			{
				foreach (Transceiver tr2 in newList)
				{
					// Each installed entry takes in data from every found entry with the same
					// Ethernet and IP address. A found entry with the same Ethernet address but a
					// different IP is not merged.
					if (DuplicateTransceiver(tr, tr2))
					{
						tr.Merge(tr2);
					}
				}
			}

			// Finally add all new transceivers to the list
			foreach (Transceiver tr2 in newList)
			{
				// Found entries already matched to an installed entry are not added again. For
				// example, with installed {X/A} and found {X/A, X/B}, only X/B is appended.
				if (!ListContainsTransceiver(transceiverList, tr2))
				{
					transceiverList.Add(tr2);
				}
			}

			foreach (Transceiver tr in transceiverList)
			{
				// Subscribes every entry, including the newly created installed ones, so any
				// installation change enables Apply.
				tr.OnInstallationChanged += new Transceiver.InstallationChangedEventHandler(transceiver_OnInstallationChanged);
			}
				
		}

		void transceiver_OnInstallationChanged(object sender, EventArgs e)
		{
			ApplyIsEnabled = true;
		}

		/// <summary>
		/// Linear scan using the same Ethernet-plus-IP test as the merge step.
		/// </summary>
		private Boolean ListContainsTransceiver(ObservableCollection<Transceiver> list, Transceiver transceiver)
		{
			bool contains = false;

			foreach (Transceiver tr in list)
			{
				if (DuplicateTransceiver(tr, transceiver))
				{
					contains = true;
					break;
				}
			}
			return contains;
		}

		private Boolean DuplicateTransceiver(Transceiver tr1, Transceiver tr2)
		{
			// Both addresses must be equal, as compared by string equality.
			if (tr1.EthernetAddress == tr2.EthernetAddress && tr1.IPAddress == tr2.IPAddress)
			{
				return true;
			}
			else
			{
				return false;
			}
		}

		/// <summary>
		/// Static, so it is shared by all instances. It is filled by the constructor and read by
		/// SaveConfiguration to add transducer beam parameters to each selected channel.
		/// </summary>
		internal static List<TransducerDescription> transducerList = new List<TransducerDescription>();
	}
}
