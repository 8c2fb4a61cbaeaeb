using System;
using Lornevia.ScreenManagement.WindowManager.FormBase;
using Lornevia.CommonAndInterfaces.Utility.Parameter.User;
using System.ComponentModel;
using System.Collections.ObjectModel;
using System.Collections.Generic;

using Lornevia.CommonAndInterfaces.ManagedInterfaces;
using Lornevia.CommonAndInterfaces.Utility;
using Lornevia.CommonAndInterfaces.Utility.Logging;

namespace Lornevia.FormsAndControls.CommonWpfForms
{
	/// <summary>
	/// Form view model for Control panel, Synchronization.
	/// </summary>

	public class SynchronizationViewModel : FormBaseViewModel, IDataErrorInfo
	{
		#region private members

		/// <summary>
		/// The language manager is used to translate the port names.
		/// </summary>
		private ILanguageManager languageManager;

		// List of available ports
		private ObservableCollection<string> portList = new ObservableCollection<string>();

		// Dictionary for port names for selection list and interfaces
		private Dictionary<string, string> portDictionary = new Dictionary<string, string>();
	
		/// <summary>
		/// The previous list of available ports.
		/// </summary>
		private string portListString;

		// Is Standalone mode selectable
		private bool standaloneEnabled = true;

		// Is Master mode selectable
		private bool masterEnabled = true;

		// Is Slave mode selectable
		private bool slaveEnabled = true;

		/// <summary>
		/// The mode used before activation of GPT AUX port
		/// </summary>
		private SynchronizationModeEnum backupSyncMode;

		/// <summary>
		/// Is GPT sync using external triggering option valid.
		/// </summary>
		private bool _useGPTAux = true;

		/// <summary>
		/// Name of the GPT Auxiliary Port
		/// </summary>
		private string auxPort = "GPT Auxilliary Port";

		// The SyncDelay parameter
		private IntParameterProxy paramSyncDelay = new IntParameterProxy();

		// The sync port parameter
		private WpfStringParameter paramSyncPort = new WpfStringParameter();

		// The sync mode, standalone etc. parameter
		private IntParameterProxy paramSyncMode = new IntParameterProxy();

		// A string parameter that contains the available ports (e.g. 'Serial ttyS0,Serial ttyS1,Serial ttyS2,Serial ttyS3,')
		private StringParameterProxy availablePorts = new StringParameterProxy();

		// Bit field for sync mode
		[FlagsAttribute]
		private enum ParameterSyncModeFlags
		{
			InternalPeriodic = 1,
			InternalContinuous = 2,
			Master = 4,
			Slave = 8,
			Suspended = 16,
			InternalSingle = 32,

			/// <summary>
			/// Combined mask used to recognise Standalone; any one of the three internal bits is
			/// enough.
			/// </summary>
			AnyInternal = InternalPeriodic | InternalContinuous | InternalSingle
		};

		// Activation of GPT AUX port
		private IntParameterProxy paramAuxTrig = new IntParameterProxy(); 
		
		#endregion

		#region public methods

		/// <summary>
		/// Constructor
		/// </summary>
		public SynchronizationViewModel()
		{
			HelpId = "wes_synchronization.html";
		}

		#endregion

		#region properties

		/// <summary>
		/// Gets or sets the Sync mode. Master/Slave/Internal.
		/// </summary>
		/// <value>The sync mode.</value>
		public SynchronizationModeEnum SyncMode
		{
			get
			{
				// The stored value is a bit field; Master wins over Slave, and Slave over any
				// internal bit, so a value of 12 (Master | Slave) reads as Master. A value with
				// only Suspended set, or zero, reads as Undefined.
				ParameterSyncModeFlags value = (ParameterSyncModeFlags)paramSyncMode.GetValue();

				SynchronizationModeEnum mode = SynchronizationModeEnum.Undefined;

				if ((value & ParameterSyncModeFlags.Master) != 0)
				{
					mode = SynchronizationModeEnum.Master;
				}
				else if ((value & ParameterSyncModeFlags.Slave) != 0)
				{
					mode = SynchronizationModeEnum.Slave;
				}
				else if ((value & ParameterSyncModeFlags.AnyInternal) != 0)
				{
					mode = SynchronizationModeEnum.Standalone;
				}

				return mode;
			}

			set
			{
				// Only the Master and Slave bits are touched, so the internal and Suspended bits
				// survive a mode change. Example: 1 (InternalPeriodic) set to Master becomes 5,
				// and back to Standalone becomes 1 again.
				ParameterSyncModeFlags currentValue = (ParameterSyncModeFlags)paramSyncMode.GetValue();

				switch (value)
				{
					case SynchronizationModeEnum.Master:
						currentValue &= ~ParameterSyncModeFlags.Slave;
						currentValue |= ParameterSyncModeFlags.Master;
						paramSyncMode.SetValue((int)currentValue);
						break;

					case SynchronizationModeEnum.Slave:
						currentValue &= ~ParameterSyncModeFlags.Master;
						currentValue |= ParameterSyncModeFlags.Slave;					
						paramSyncMode.SetValue((int)currentValue);
						break;

					// Standalone only clears Master and Slave; if no internal bit was set before,
					// the getter will then report Undefined rather than Standalone.
					case SynchronizationModeEnum.Standalone:
						currentValue &= ~ParameterSyncModeFlags.Master;
						currentValue &= ~ParameterSyncModeFlags.Slave;
						paramSyncMode.SetValue((int)currentValue);
						break;
				}
			}
		}

		/// <summary>
		/// Gets or sets the syncronization delay.
		/// </summary>
		/// <value>The sync delay.</value>
		/// 
		public int SyncDelay
		{
			get
			{
				return paramSyncDelay.GetValue();
			}

			set
			{
				paramSyncDelay.SetValue(value);
			}
		}


		/// <summary>
		/// Gets the maximum sync delay.
		/// </summary>
		/// <value>The maximum sync delay.</value>
		public int MaximumSyncDelay
		{
			get
			{
				return 5000;
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether [standalone enabled].
		/// </summary>
		/// <value><c>true</c> if [standalone enabled]; otherwise, <c>false</c>.</value>
		public bool StandaloneEnabled
		{
			get
			{
				return standaloneEnabled;
			}

			set
			{
				standaloneEnabled = value;
				Notify("StandaloneEnabled");
							}
						}
		
		/// <summary>
		/// Gets or sets a value indicating whether [master enabled].
		/// </summary>
		/// <value><c>true</c> if [master enabled]; otherwise, <c>false</c>.</value>
		public bool MasterEnabled
		{
			get
			{
				return masterEnabled;
			}
			set
			{
				masterEnabled = value;
				Notify("MasterEnabled");
			}
		}

		
		/// <summary>
		/// Gets or sets a value indicating whether [slave enabled].
		/// </summary>
		/// <value><c>true</c> if [slave enabled]; otherwise, <c>false</c>.</value>
		public bool SlaveEnabled
		{
			get
			{
				return slaveEnabled;
			}
			set
			{
				slaveEnabled = value;
				Notify("SlaveEnabled");
			}
		}
		
		
		/// <summary>
		/// Gets or sets the sync port.
		/// </summary>
		/// <value>The sync port.</value>
		public string SyncPort
		{
			get
			{
				// While the aux trigger parameter is 1 the displayed port is the aux port,
				// whatever the stored sync port says.
				if (paramAuxTrig.GetValue() == 1)
				{
					return TranslateIO(auxPort);
				}
				else
				{
					return TranslateIO(paramSyncPort.GetValue());
				}
			}

			set
			{
				string port = value;
				// The incoming value may be a translated display name; the dictionary maps it back
				// to the physical port name, and an unknown name is used unchanged.
				if (portDictionary.ContainsKey(value))
				{
					port = portDictionary[value];
				}
				
				// All three modes are re-enabled first so each call starts from a clean state
				// before the branches below disable some of them.
				MasterEnabled = true;
				SlaveEnabled = true;
				StandaloneEnabled = true;

				// Leaving the aux port for a serial port switches the aux trigger to 2, and
				// choosing None switches it to 0; both only apply when aux was active.
				if (port.Contains("Ser") && paramAuxTrig.GetValue() == 1)
				{
					paramAuxTrig.SetValue(2); // External one-shot
				}
				else if (port.Contains("No") && paramAuxTrig.GetValue() == 1)
				{
					paramAuxTrig.SetValue(0); // Normal, selected None
					MasterEnabled = false;
					SlaveEnabled = false;
				}
				else if ( port == auxPort )
				{
					paramAuxTrig.SetValue(1); // GPT Aux
					MasterEnabled = false;
					StandaloneEnabled = false;
				}

				// The aux port itself is never written to the sync port parameter; only serial
				// ports and None are stored there.
				if ( port.Contains("Ser") || port == "None" )
				{
					paramSyncPort.SetValue(port);
				}
				Notify("SyncPort");
			}
		}
		
		/// <summary>
		/// Gets the available ports, for presentation in a list box.
		/// </summary>
		/// <value>The available ports.</value>
		public ObservableCollection<string> AvailablePorts
		{
			get 
			{
				return portList;
			}
		}

		#endregion

		#region protected methods

		/// <summary>
		/// Initializes the parameters.
		/// </summary>
		protected override void InitializeParameters()
		{
			FindServer();

			// A missing options manager leaves the aux option at its default of enabled.
			IOptionsManager omng = (IOptionsManager)ServiceProvider.GetService(typeof(IOptionsManager));
			if (omng != null)
			{
				// Check if GPT is supported
				_useGPTAux = omng.RequestOptionState("GPT_Control");
			}

			ParameterSet.Add(paramSyncDelay.Initialize("AcousticDeviceSynchroniser/SyncDelay"));
			ParameterSet.Add(paramSyncPort.Initialize("AcousticDeviceSynchroniser/SyncPort"));
			ParameterSet.Add(paramSyncMode.Initialize("AcousticDeviceSynchroniser/SyncMode"));
			ParameterSet.Add(availablePorts.Initialize("SensorIOControl/HWPortManager/AvailablePorts"));
			ParameterSet.Add(paramAuxTrig.Initialize("TransceiverMgr/ExternalTrig"));

			paramSyncDelay.ValueChangeEvent += new Lornevia.CommonAndInterfaces.Utility.Parameter.User.ParameterProxy.ValueChangeEventHandler(paramSyncDelay_ValueChangeEvent);
			paramSyncPort.ValueChangeEvent += new Lornevia.CommonAndInterfaces.Utility.Parameter.User.ParameterProxy.ValueChangeEventHandler(paramSyncPort_ValueChangeEvent);
			paramSyncMode.ValueChangeEvent += new Lornevia.CommonAndInterfaces.Utility.Parameter.User.ParameterProxy.ValueChangeEventHandler(paramSyncMode_ValueChangeEvent);
			availablePorts.ValueChangeEvent += new Lornevia.CommonAndInterfaces.Utility.Parameter.User.ParameterProxy.ValueChangeEventHandler(availablePorts_ValueChangeEvent);
			paramAuxTrig.ValueChangeEvent += new Lornevia.CommonAndInterfaces.Utility.Parameter.User.ParameterProxy.ValueChangeEventHandler(paramAuxTrig_ValueChangeEvent);

			// Subscribing comes after every handler is attached, so no initial value change is
			// missed.
			ParameterSet.Subscribe(ServerApplicationPrefix);
		}

		/// <summary>
		/// Accept the current edited values.
		/// </summary>
		/// <returns></returns>
		protected override bool AcceptChanges()
		{
			// After reset to factory default, the SetValue must be called explicitly to update the Operator Level (turn off SLAVE frgenerator)
			// The above has no effect if the parameter (in this case the SyncPort) is NO.
			try
			{
				// Writing Standalone and accepting it, then setting Slave and rejecting it, pushes
				// an explicit Standalone value to the server while leaving the local edit state
				// unaccepted; only done while the aux trigger is active.
				if (paramAuxTrig.GetValue() == 1)
				{
					SyncMode = SynchronizationModeEnum.Standalone;
					paramSyncMode.AcceptChanges();

					SyncMode = SynchronizationModeEnum.Slave;
					paramSyncMode.RejectChanges();
				}
			}
			catch (Exception ae)
			{
				// A failure here is only logged, so the base accept still runs.
				MsgLog.LogDebugMessage("SynchronizationViewModel:Exception in AcceptChanges. " + ae.Message);
			}
			
			return base.AcceptChanges();
		}
		#endregion

		#region private methods

		/// <summary>
		/// Handles the ValueChangeEvent event of the paramAuxTrig control.
		/// </summary>
		private void paramAuxTrig_ValueChangeEvent(object sender, Lornevia.CommonAndInterfaces.Utility.Parameter.User.ParameterProxy.ValueChangeEventArgs args)
		{
			if (args.changeType == Lornevia.CommonAndInterfaces.Utility.Parameter.User.ParameterProxy.ChangeType.Edit)
			{
				ApplyIsEnabled = true;
			}

			// Entering aux mode saves the current mode first so it can be restored when aux is
			// left; the save must precede the switch to Slave.
			if ((int)args.parameterValue == 1) // GPT AUX.
			{
				// Update the selection list with the correct configured port name.
				SyncPort = auxPort;

				// First back up the current sync mode
				backupSyncMode = SyncMode;

				// Set the operating mode to SLAVE, in sync with external events.
				SyncMode = SynchronizationModeEnum.Slave;
			}
			else
			{
				// Restore previuos operating mode if valid.
				if (backupSyncMode != SynchronizationModeEnum.Undefined)
				{
					SyncMode = backupSyncMode;
					backupSyncMode = SynchronizationModeEnum.Undefined;
				}
			}
		}

		/// <summary>
		/// Handles the ValueChangeEvent event of the availablePorts control.
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="args">The <see cref="Lornevia.CommonAndInterfaces.Utility.Parameter.User.ParameterProxy.ValueChangeEventArgs"/> instance containing the event data.</param>
		private void availablePorts_ValueChangeEvent(object sender, Lornevia.CommonAndInterfaces.Utility.Parameter.User.ParameterProxy.ValueChangeEventArgs args)
		{
			// An unchanged port string returns early, so the list is rebuilt only when the
			// server's value differs.
			if (availablePorts.GetValue() == portListString)
				return;

			portListString = availablePorts.GetValue();

			// Fill in the list for presentation
			ObservableCollection<string> newPortList = new ObservableCollection<string>();

			// Always add a 'None' option at the head of the list
			if (languageManager == null)
			{
				languageManager = ServiceLocator.LocateService<ILanguageManager>(ParameterServer);
			}

			string noneString = "None";
			if (languageManager != null)
			{
				noneString = languageManager.GetString("IO", "None");
			}

			// The None entry is always first, and maps its translated name back to the plain word
			// None used by the SyncPort setter.
			portDictionary[noneString] = "None";
			newPortList.Add(noneString);

			if (portListString != null)
			{
				// Build list of available ports.
				string[] AvailablePortsFromServer = portListString.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);

				// Skip network ports, not supported by this function, and translate the remaining port strings
				foreach (string port in AvailablePortsFromServer)
				{
					// Skip network ports
					if (port.StartsWith("Lan"))
						continue;

					// Locate well known port names and translate them.
					string p = TranslateIO(port);

					// If the same port name shows up as several interface names, only keep one to be used for all.
					if (newPortList.Contains(p))
						continue;

					// In addtion, populate port dictionary. Translated word shall map to physcis port name.
					portDictionary[p] = port;

					// Transfer to presentation list
					newPortList.Add(p);
				}
			}

			// Always add 'GPT AUX port' at end of the list
			if (_useGPTAux)
			{
				string gptaux = auxPort; 
				if (languageManager != null)
				{
					gptaux = languageManager.GetString("IO", auxPort);
				}

				portDictionary[gptaux] = auxPort;
				newPortList.Add(gptaux);
			}

			// A new collection replaces the old one, so both AvailablePorts and SyncPort are
			// notified to rebind the list and the selection.
			portList = newPortList;
			Notify("AvailablePorts");
			Notify("SyncPort");
		}

		private string TranslateIO(string s)
		{
			string res = s;

			if (languageManager != null && s != null)
			{
				// Only the first word is translated; 'Serial ttyS3' becomes the translated word
				// plus ' ttyS3', keeping the space from the split point.
				if (s.StartsWith("Serial") || s.StartsWith("Lan"))
				{
					// Format is 'Serial ttyS3'. The word 'Serial' shall be truncated and translated
					int index = s.LastIndexOf(' ');
					// A space at index 4 or earlier leaves the string untranslated; other names go
					// through the language manager whole.
					if (index > 4)
					{
						// Truncated word
						string tail = s.Substring(index);
						
						if (s.StartsWith("Serial"))
						{
							res = languageManager.GetString("IO", "Serial") + tail;
						}
						else
						{
							res = languageManager.GetString("IO", "Lan") + tail;
						}
					}
				}
				else
				{
					res = languageManager.GetString("IO", s);
				}
			}
			
			return res;
		}

		/// <summary>
		/// Handles the ValueChangeEvent event of the paramSyncPort control.
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="args">The <see cref="Lornevia.CommonAndInterfaces.Utility.Parameter.User.ParameterProxy.ValueChangeEventArgs"/> instance containing the event data.</param>
		private void paramSyncPort_ValueChangeEvent(object sender, Lornevia.CommonAndInterfaces.Utility.Parameter.User.ParameterProxy.ValueChangeEventArgs args)
		{
			if (args.changeType == Lornevia.CommonAndInterfaces.Utility.Parameter.User.ParameterProxy.ChangeType.Edit)
			{
				ApplyIsEnabled = true;
			}
			else
			{
				// A value coming from the server is routed through the SyncPort setter so the aux
				// trigger and enabled modes follow it.
				SyncPort = args.parameterValue.ToString();
			}
		}

		/// <summary>
		/// Handles the ValueChangeEvent event of the paramSyncMode control.
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="args">The <see cref="Lornevia.CommonAndInterfaces.Utility.Parameter.User.ParameterProxy.ValueChangeEventArgs"/> instance containing the event data.</param>
		private void paramSyncMode_ValueChangeEvent(object sender, Lornevia.CommonAndInterfaces.Utility.Parameter.User.ParameterProxy.ValueChangeEventArgs args)
		{
			Notify("SyncMode");

			if (args.changeType == Lornevia.CommonAndInterfaces.Utility.Parameter.User.ParameterProxy.ChangeType.Edit)
			{
				ApplyIsEnabled = true;
			}
		}

		/// <summary>
		/// Handles the ValueChangeEvent event of the paramSyncDelay control.
		/// </summary>
		/// <param name="sender">The sender.</param>
		/// <param name="args">The <see cref="Lornevia.CommonAndInterfaces.Utility.Parameter.User.ParameterProxy.ValueChangeEventArgs"/> instance containing the event data.</param>
		private void paramSyncDelay_ValueChangeEvent(object sender, Lornevia.CommonAndInterfaces.Utility.Parameter.User.ParameterProxy.ValueChangeEventArgs args)
		{
			Notify("SyncDelay");

			if (args.changeType == Lornevia.CommonAndInterfaces.Utility.Parameter.User.ParameterProxy.ChangeType.Edit)
			{
				ApplyIsEnabled = true;
			}
		}

		#endregion

		#region IDataErrorInfo Members

		/// <summary>
		/// Gets an error message indicating what is wrong with this object.
		/// </summary>
		/// <value></value>
		/// <returns>An error message indicating what is wrong with this object. The default is an empty string ("").</returns>
		public string Error
		{
			get { return string.Empty; }
		}

		/// <summary>
		/// Gets the <see cref="System.String"/> with the specified column name.
		/// </summary>
		/// <value></value>
		/// <returns>An error message indicating what is wrong with the property identified by the passed column name. The default is an empty string ("").</returns>
		public string this[string columnName]
		{
			get
			{
				// Range check for SyncDelay
				string result = null;
				// Only SyncDelay is validated; the allowed range is 0 to MaximumSyncDelay
				// inclusive, and null means no error.
				if (columnName == "SyncDelay")
				{
					if (SyncDelay < 0)
					{
						result = "SyncDelay is to low!";
					}
					else if (SyncDelay > MaximumSyncDelay)
					{
						result = "SyncDelay is to big!";
					}
				}
				return result;
			}
		}

		#endregion
	}
}
