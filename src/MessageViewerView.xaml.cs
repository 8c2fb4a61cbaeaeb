/*
 * A message viewer: the control's code-behind forwards the list's selection and double-clicks to a
 * MessageViewerViewModel taken from its DataContext, and that view model wraps a MessageList tied
 * to a status message logger, acknowledging and deleting messages through it. Initialize must run
 * first, because it creates the list and finds the logger that Terminate, the commands and the
 * helper methods all use. The view reports every selection change to the view model, which keeps
 * the latest selection. The selection commands fall back on that stored selection when no list is
 * passed as the parameter.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Lornevia.CommonAndInterfaces.Utility.Logging;
using StatusMessage = Lornevia.CommonAndInterfaces.Interop.StatusMessageManagement.StatusMessage;

namespace Lornevia.FormsAndControls
{
    /// <summary>
    /// Interaction logic for MessageViewerView.xaml
    /// </summary>
    public partial class MessageViewerView : UserControl
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="MessageViewerView"/> class.
        /// </summary>
        public MessageViewerView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// A double-click deletes the selected messages, not all of them.
        /// </summary>
        private void listView1_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            DeleteMessages(false);
        }

        private void DeleteSelection(object sender, ExecutedRoutedEventArgs e)
        {
            DeleteMessages(false);
        }

        private void DeleteMessages(bool all)
        {
            // When the DataContext is not a MessageViewerViewModel, for example before it is set,
            // the call does nothing.
            MessageViewerViewModel vm = DataContext as MessageViewerViewModel;
            if (vm != null)
            {
                // The selection is copied into its own list of MessageViewModel items, so the view
                // model does not loop over the live SelectedItems collection. OfType drops any
                // item of another type.
                var selection = new List<MessageViewModel>(listView1.SelectedItems.OfType<MessageViewModel>());
                if (all)
                {
                    vm.DeleteAllCommand.Execute(null);
                }
                else
                {
                    vm.DeleteMessages(selection);
                }
            }
        }

        /// <summary>
        /// When all is true, every message that is not yet acknowledged is acknowledged through
        /// AcknowledgeAllCommand. Otherwise only the selected messages are acknowledged.
        /// </summary>
        private void AcknowledgeMessages(bool all)
        {
            MessageViewerViewModel vm = DataContext as MessageViewerViewModel;
            if (vm != null)
            {
                var selection = new List<MessageViewModel>(listView1.SelectedItems.OfType<MessageViewModel>());
                if (all)
                {
                    vm.AcknowledgeAllCommand.Execute(null);
                }
                else
                {
                    vm.AckMessages(selection);
                }
            }
        }

        /// <summary>
        /// The view model stores this list and uses it as the fallback target of the delete and
        /// acknowledge selection commands.
        /// </summary>
        private void listView1_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            MessageViewerViewModel vm = DataContext as MessageViewerViewModel;
            if (vm != null)
            {
                var selection = new List<MessageViewModel>(listView1.SelectedItems.OfType<MessageViewModel>());
                vm.SelectionChanged(selection);
            }
        }


    }

    /// <summary>
    /// View model for the status message viewer.
    /// </summary>
    [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling")]
    public class MessageViewerViewModel : System.ComponentModel.INotifyPropertyChanged
    {
        private MessageViewModel currentMessage;
        /// <summary>
        /// Holds whatever SelectionChanged was last given. The view passes a
        /// List&lt;MessageViewModel&gt;, which is the type Delete and Acknowledge cast it to.
        /// </summary>
        private object selection;
        /// <summary>
        /// The set of message types that both the list and DeleteAll are limited to.
        /// </summary>
        private StatusMessageType messageTypes;
        private ColumnsViewModel columnsInfo;
        private MessageList messages;
        private CommonAndInterfaces.Interop.StatusMessageManagement.IStatusMessageLogger logger;
        /// <summary>
        /// Occurs when a property value changes.
        /// </summary>
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Initializes a new instance of the <see cref="MessageViewerViewModel"/> class.
        /// </summary>
        public MessageViewerViewModel()
        {
            // The column model is created here, so Columns has a value for binding even before
            // Initialize runs.
            columnsInfo = new ColumnsViewModel();
        }

        /// <summary>
        /// Initializes the specified integrator.
        /// </summary>
        /// <param name="integrator">The integrator.</param>
        /// <param name="mt">The mt.</param>
        /// <returns></returns>
        public bool Initialize(System.IServiceProvider integrator, StatusMessageType mt)
        {
            // The type filter is kept, because DeleteAll uses it again later when it calls the
            // logger.
            messageTypes = mt;
            messages = new MessageList();
            logger = CommonAndInterfaces.Utility.ServiceLocator.LocateService<CommonAndInterfaces.Interop.StatusMessageManagement.IStatusMessageLogger>(integrator);
            // The list gets the same logger that the acknowledge and delete calls below use.
            messages.Initialize(logger, messageTypes);
            return true;
        }

        /// <summary>
        /// Terminates this instance.
        /// </summary>
        /// <returns></returns>
        public bool Terminate()
        {
            // Needs an earlier Initialize, since messages is null until then.
            messages.Terminate(logger);
            return true;
        }

        /// <summary>
        /// Gets the messages.
        /// </summary>
        /// <value>The messages.</value>
        public System.Collections.ObjectModel.ObservableCollection<MessageViewModel> Messages
        {
            get
            {
                return messages;
            }
        }

        /// <summary>
        /// Gets the columns.
        /// </summary>
        /// <value>The columns.</value>
        public ColumnsViewModel Columns
        {
            get
            {
                return columnsInfo;
            }
        }

        /// <summary>
        /// Gets or sets the current message.
        /// </summary>
        /// <value>The current message.</value>
        public MessageViewModel CurrentMessage
        {
            get { return currentMessage; }
            set
            {
                currentMessage = value;
                // Choosing a message also acknowledges it through the logger. When the value is
                // null, only the change notification is raised, because AckMessage ignores null.
                AckMessage(currentMessage);
                RaisePropertyChanged("CurrentMessage");
            }
        }


        /// <summary>
        /// The freeze button starts hidden until the value is set.
        /// </summary>
        private System.Windows.Visibility freezeButtonV = System.Windows.Visibility.Hidden;

        /// <summary>
        /// Gets or sets the freeze button visibility.
        /// </summary>
        /// <value>The freeze button visibility.</value>
        public System.Windows.Visibility FreezeButtonVisibility
        {
            get { return freezeButtonV; }
            set
            {
                freezeButtonV = value;
                RaisePropertyChanged("FreezeButtonVisibility");
            }
        }


        #region Commands

        private RelayCommand deleteSelectionCommand;
        /// <summary>
        /// Gets or sets the delete selection.
        /// </summary>
        /// <value>The delete selection.</value>
        public System.Windows.Input.ICommand DeleteSelectionCommand
        { get { return deleteSelectionCommand ?? (deleteSelectionCommand = new RelayCommand(param => Delete(param), param => CanDelete())); } }
        /// <summary>
        /// The target is chosen in this order: an IList parameter, then the stored selection, then
        /// the current message. For example, a parameter list holding two messages deletes both of
        /// them and ignores the stored selection.
        /// </summary>
        private void Delete(object param)
        {
            if (param != null)
            {
                var iList = param as System.Collections.IList;
                if (iList != null)
                {
                    // Items in the parameter list that are not MessageViewModel are skipped, and
                    // the return keeps the fallbacks from running as well.
                    this.DeleteMessages(new List<MessageViewModel>(iList.OfType<MessageViewModel>()));
                    return;
                }
            }
            if (selection != null)
            {
                List<MessageViewModel> list = selection as List<MessageViewModel>;
                DeleteMessages(list);
            }
            else if (currentMessage != null)
            {
                DeleteMessage(currentMessage);
            }

        }
        private bool CanDelete()
        { return true; }


        private RelayCommand deleteAllCommand;
        /// <summary>
        /// Gets or sets the delete all.
        /// </summary>
        /// <value>The delete all.</value>
        public System.Windows.Input.ICommand DeleteAllCommand
        { get { return deleteAllCommand ?? (deleteAllCommand = new RelayCommand(param => DeleteAll(param), param => CanDeleteAll())); } }

        private void DeleteAll(object param)
        {
            try
            {
                // The messageTypes flags are passed to the logger as uint, so only messages of the
                // configured types are deleted. Any exception from the logger is swallowed, so the
                // command gives no sign of it.
                logger.DeleteAllMessages((uint)messageTypes, null);
            }
            catch (Exception)
            { }
        }
        private bool CanDeleteAll()
        { return true; }

        private RelayCommand ackSelectionCommand;
        /// <summary>
        /// Gets or sets the acknowledge selection.
        /// </summary>
        /// <value>The acknowledge selection.</value>
        public System.Windows.Input.ICommand AcknowledgeSelectionCommand
        { get { return ackSelectionCommand ?? (ackSelectionCommand = new RelayCommand(param => Acknowledge(param), param => CanAcknowledge())); } }
        /// <summary>
        /// Uses the same order as Delete, an IList parameter first and then the stored selection.
        /// Unlike Delete, it does not fall back on the current message.
        /// </summary>
        private void Acknowledge(object param)
        {
            if (param != null)
            {
                var iList = param as System.Collections.IList;
                if (iList != null)
                {
                    this.AckMessages(new List<MessageViewModel>(iList.OfType<MessageViewModel>()));
                    return;
                }
            }
            if (selection != null)
            {
                List<MessageViewModel> list = selection as List<MessageViewModel>;
                AckMessages(list);
            }
        }
        private bool CanAcknowledge()
        { return true; }


        private RelayCommand acknowledgeAllCommand;
        /// <summary>
        /// Gets or sets the acknowledge all.
        /// </summary>
        /// <value>The acknowledge all.</value>
        public System.Windows.Input.ICommand AcknowledgeAllCommand
        { get { return acknowledgeAllCommand ?? (acknowledgeAllCommand = new RelayCommand(param => AcknowledgeAll(param), param => CanAcknowledgeAll())); } }
        /// <summary>
        /// Messages that are already acknowledged are skipped. If an exception is thrown, the loop
        /// stops and is swallowed, so the messages after the failing one stay unacknowledged.
        /// </summary>
        private void AcknowledgeAll(object param)
        {
            try
            {
                foreach (MessageViewModel msg in messages)
                {
                    if (!msg.Acked)
                        msg.Acknowledge(logger);
                }
            }
            catch (Exception)
            { }

        }
        private bool CanAcknowledgeAll()
        { return true; }


        private RelayCommand toggleFreezeUpdateCommand;
        /// <summary>
        /// Gets or sets the toggle freeze update.
        /// </summary>
        /// <value>The toggle freeze update.</value>
        public System.Windows.Input.ICommand ToggleFreezeUpdateCommand
        { get { return toggleFreezeUpdateCommand ?? (toggleFreezeUpdateCommand = new RelayCommand(param => ToggleFreeze(param), param => CanToggleFreeze())); } }
        private void ToggleFreeze(object param)
        {
        }
        private bool CanToggleFreeze()
        { return true; }

        #endregion

        #region Methods
        /// <summary>
        /// This is also called by the CurrentMessage setter, so choosing a message in the list
        /// acknowledges it.
        /// </summary>
        internal void AckMessage(MessageViewModel msg)
        {
            if (msg != null)
                msg.Acknowledge(logger);
        }

        internal void AckMessages(List<MessageViewModel> msgs)
        {
            // Null entries are skipped. Each of the other messages acknowledges itself through the
            // logger.
            foreach (MessageViewModel msg in msgs)
            {
                if (msg != null)
                    msg.Acknowledge(logger);
            }
        }

        internal void DeleteMessage(MessageViewModel msg)
        {
            if (msg != null)
                msg.Delete(logger);
        }

        internal void DeleteMessages(List<MessageViewModel> msgs)
        {

            // Each message deletes itself through the shared logger.
            foreach (MessageViewModel msg in msgs)
            {
                msg.Delete(logger);
            }

        }

        internal void SelectionChanged(object o)
        {
            // Only the reference is stored. It is read later, when a selection command runs
            // without a list parameter.
            selection = o;
        }
        #endregion

        private void RaisePropertyChanged(string name)
        {
            // The handler is copied to a local first, so a subscriber that leaves between the null
            // check and the call cannot cause a null call.
            var handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new System.ComponentModel.PropertyChangedEventArgs(name));
            }
        }
    }
}
