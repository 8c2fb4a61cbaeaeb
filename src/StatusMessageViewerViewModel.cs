/*
 * Holds five message viewer view models, one per message type, and forwards delete and acknowledge
 * commands to whichever one MessageTypeIndex selects, from 0 for errors to 4 for information. The
 * viewers are created in the constructor, started in AcquireServices through Initialize and
 * stopped in ReleaseServices through Terminate, so they live exactly as long as the form's
 * services. Two settings proxies under the "StatusMessageLogger/" prefix are registered and
 * subscribed in InitializeParameters. Their property setters commit the parameter set at once,
 * because the form shows only a Close button and has no OK or Apply step.
 */
using System;
using System.Windows;
using Lornevia.CommonAndInterfaces.Utility.Logging;
using Lornevia.CommonAndInterfaces.Utility.Parameter.User;
using Lornevia.FormsAndControls.CommonWpfForms.Properties;
using Lornevia.ScreenManagement.WindowManager.FormBase;
using System.Windows.Input;

namespace Lornevia.FormsAndControls
{
    /// <summary>
    /// Provides methods required by the GUI to show the status message form.
    /// </summary>
    internal class StatusMessageViewerViewModel : FormBaseViewModel
	{
        #region Fields

        private MessageViewerViewModel errorMessages;
        private MessageViewerViewModel systemAlarmMessages;
        private MessageViewerViewModel operationalAlarmMessages;
        private MessageViewerViewModel warningMessages;
        private MessageViewerViewModel informationMessages;

		// Parameter proxies
		private IntParameterProxy muteAllMessageSound = new IntParameterProxy();
		private IntParameterProxy noMessageDialogPopup = new IntParameterProxy();
		/// <summary>
		/// Starts at 3, so the warning viewer is selected when the form is opened without a message
		/// type parameter.
		/// </summary>
		private int messageTypeIndex = 3;

		// Commands for the delete/ack menu 
		private RelayCommand deleteSelectionCommand;
		private RelayCommand deleteAllCommand;
		private RelayCommand ackSelectionCommand;
		private RelayCommand acknowledgeAllCommand;
		#endregion

		#region Constructor

		/// <summary>
        /// <see cref="StatusMessageViewerViewModel"/> constructor.
        /// </summary>
		public StatusMessageViewerViewModel()
			: base()
		{
            // Create message viewer view models.
            errorMessages = new MessageViewerViewModel();
            systemAlarmMessages = new MessageViewerViewModel();
            operationalAlarmMessages = new MessageViewerViewModel();
            warningMessages = new MessageViewerViewModel();
            informationMessages = new MessageViewerViewModel();

            // Show no save button in ui!  
            this.ApplyButtonVisibility = Visibility.Collapsed;
            this.OkButtonVisibility = Visibility.Collapsed;
            this.CancelButtonName = Resources.CloseButton;
            this.HelpId = "es7_messages.html";
		}


		/// <summary>
		/// Provides initialization of status message logger business logic.
		/// </summary>
		/// <param name="integrator">Service provider used to create managed objects.</param>
		/// <returns>True if initialization succeeds otherwise false.</returns>
		public Boolean Initialize(System.IServiceProvider integrator)
		{
            // Each viewer is bound to the type of message it shows; the result is always true.
            errorMessages.Initialize(integrator, StatusMessageType.Error);
            systemAlarmMessages.Initialize(integrator, StatusMessageType.SystemAlarm);
            operationalAlarmMessages.Initialize(integrator, StatusMessageType.OperationalAlarm);
            warningMessages.Initialize(integrator, StatusMessageType.Warning);
            informationMessages.Initialize(integrator, StatusMessageType.Information);

			return true;
		}

		public bool Terminate()
		{
            // Stops all five viewers and always returns true; ReleaseServices calls it when the
            // form closes.
            errorMessages.Terminate();
            systemAlarmMessages.Terminate();
            operationalAlarmMessages.Terminate();
            warningMessages.Terminate();
            informationMessages.Terminate();

            return true;
		}

		#endregion

        #region Binding Properties
        
        public MessageViewerViewModel ErrorMessages { get { return this.errorMessages; } }
        public MessageViewerViewModel SystemAlarmMessages { get { return this.systemAlarmMessages; } }
        public MessageViewerViewModel OperationalAlarmMessages { get { return this.operationalAlarmMessages; } }
        public MessageViewerViewModel WarningMessages { get { return this.warningMessages; } }
        public MessageViewerViewModel InformationMessages { get { return this.informationMessages; } }
        #endregion

		#region Binding Properties
		/// <summary>
		/// Index into GetCurrentMessageViewer; a value outside 0 to 4 makes all four commands do
		/// nothing. AcquireServices writes the field directly, so that initial value raises no
		/// change notification.
		/// </summary>
		public int MessageTypeIndex
		{
			get { return this.messageTypeIndex; }
			set
			{
				this.messageTypeIndex = value;
				Notify("MessageTypeIndex");
			}
		}

		/// <summary>
		/// Setting a value commits the whole parameter set straight away through
		/// ParameterSet.AcceptChanges, since there is no OK step.
		/// </summary>
		public int MuteAllMessageSound
		{
			get
			{
				return this.muteAllMessageSound.GetValue();
			}
			set
			{
				this.muteAllMessageSound.SetValue(value);
				ParameterSet.AcceptChanges();
				Notify("MuteAllMessageSound"); // This is to update radiobuttons
			}
		}

		/// <summary>
		/// Behaves like MuteAllMessageSound: the value is written through the proxy and committed
		/// at once.
		/// </summary>
		public int NoMessageDialogPopup
		{
			get
			{
				return this.noMessageDialogPopup.GetValue();
			}
			set
			{
				this.noMessageDialogPopup.SetValue(value);
				ParameterSet.AcceptChanges();
				Notify("NoMessageDialogPopup"); // This is to update radiobuttons
			}
		}

		/// <summary>
		/// Each of the four commands is created on its first read and then cached, so the view
		/// always gets the same instance. CanExecute always returns true, so the menu item stays
		/// enabled even when no viewer is selected.
		/// </summary>
		public ICommand DeleteSelectionCommand
		{
			get
			{
				if (this.deleteSelectionCommand == null)
					deleteSelectionCommand = new RelayCommand(
						param => this.Delete(param),
						param => this.CanDelete()
					);

				return deleteSelectionCommand;
			}
		}

		/// <summary>
		/// The command parameter is passed unchanged to the selected viewer's own delete-selection
		/// command.
		/// </summary>
		private void Delete(object param)
		{
			MessageViewerViewModel viewModel = GetCurrentMessageViewer();
			if (viewModel != null)
				viewModel.DeleteSelectionCommand.Execute(param);
		}

		private bool CanDelete()
		{
			return true;
		}

		public ICommand DeleteAllCommand
		{
			get
			{
				if (this.deleteAllCommand == null)
					deleteAllCommand = new RelayCommand(
						param => this.DeleteAll(param),
						param => this.CanDeleteAll()
					);

				return deleteAllCommand;
			}
		}

		private void DeleteAll(object param)
		{
			MessageViewerViewModel viewModel = GetCurrentMessageViewer();
			if (viewModel != null)
				viewModel.DeleteAllCommand.Execute(param);
		}

		private bool CanDeleteAll()
		{
			return true;
		}

		public ICommand AcknowledgeSelectionCommand
		{
			get
			{
				if (this.ackSelectionCommand == null)
					ackSelectionCommand = new RelayCommand(
						param => this.Acknowledge(param),
						param => this.CanAcknowledge()
					);

				return ackSelectionCommand;
			}
		}

		private void Acknowledge(object param)
		{
			MessageViewerViewModel viewModel = GetCurrentMessageViewer();
			if (viewModel != null)
				viewModel.AcknowledgeSelectionCommand.Execute(param);
		}

		private bool CanAcknowledge()
		{
			return true;
		}

		public ICommand AcknowledgeAllCommand
		{
			get
			{
				if (this.acknowledgeAllCommand == null)
					acknowledgeAllCommand = new RelayCommand(
						param => this.AcknowledgeAll(param),
						param => this.CanAcknowledgeAll()
					);

				return acknowledgeAllCommand;
			}
		}

		private void AcknowledgeAll(object param)
		{
			MessageViewerViewModel viewModel = GetCurrentMessageViewer();
			if (viewModel != null)
				viewModel.AcknowledgeAllCommand.Execute(param);
		}

		private bool CanAcknowledgeAll()
		{
			return true;
		}

		/// <summary>
		/// This method initialized all the Parameters used for subscription
		/// The parameter "list" will be fetched by calling the base.Subscribe function
		/// </summary>
		protected override void InitializeParameters()
		{
			// Both proxies share this prefix, giving parameter names such as
			// "StatusMessageLogger/MuteAllMessageSound".
			string parameterPrefix = "StatusMessageLogger/";

			ParameterSet.Add(muteAllMessageSound.Initialize(parameterPrefix + "MuteAllMessageSound"));
			ParameterSet.Add(noMessageDialogPopup.Initialize(parameterPrefix + "NoMessageDialogPopup"));


			// The proxies are added before Subscribe so that the subscription includes them, and
			// the base initialization runs last.
			ParameterSet.Subscribe(base.ServerApplicationPrefix);

			base.InitializeParameters();
		}

		#endregion
		#region Implementation of FormBaseViewModel

		protected override void AcquireServices(System.IServiceProvider serviceProvider, object[] parameters)
		{
			// The viewers are initialized before base.AcquireServices runs.
			Initialize(serviceProvider);

			if (parameters != null)
			{
				// Only the first parameter is read, and it is taken to be a StatusMessageType. For
				// example, Warning sets the index to 3. A type that is not listed here leaves the
				// index unchanged.
				StatusMessageType type = (StatusMessageType)parameters[0];

				if (type == StatusMessageType.Error)
					this.messageTypeIndex = 0;
				else if (type == StatusMessageType.SystemAlarm)
					this.messageTypeIndex = 1;
				else if (type == StatusMessageType.OperationalAlarm)
					this.messageTypeIndex = 2;
				else if (type == StatusMessageType.Warning)
					this.messageTypeIndex = 3;
				else if (type == StatusMessageType.Information)
					this.messageTypeIndex = 4;
			}

			base.AcquireServices(serviceProvider, parameters);
		}


		protected override void ReleaseServices()
		{
			Terminate();
		}

		#endregion

		/// <summary>
		/// Uses the same index mapping as AcquireServices, in the opposite direction. Any index
		/// outside 0 to 4 returns null, and the command handlers check for that.
		/// </summary>
		private MessageViewerViewModel GetCurrentMessageViewer()
		{
			switch (messageTypeIndex)
			{
				case 0: return this.errorMessages;
				case 1: return this.systemAlarmMessages;
				case 2: return this.operationalAlarmMessages;
				case 3: return this.warningMessages;
				case 4: return this.informationMessages;
			}
			return null;
		}
	}
}
