namespace Lornevia.FormsAndControls
{
    using System.Collections.ObjectModel;
    using Lornevia.CommonAndInterfaces.Interop.StatusMessageManagement;

    /// <summary>
    /// The messages of some types, each in a view model from the MessagePool, following the
    /// logger: new messages are added, acknowledged ones show it and deleted ones leave.
    /// </summary>
    public class MessageList : ObservableCollection<MessageViewModel>
    {
        /// <summary>
        /// The types the list shows, as bits.
        /// </summary>
        private StatusMessageType messageTypes;

        /// <summary>
        /// Fills the list with the logger's messages of the types, and follows the logger.
        /// </summary>
        /// <param name="logger">The status message logger</param>
        /// <param name="messageTypes">The types to show</param>
        public void Initialize(IStatusMessageLogger logger, StatusMessageType messageTypes)
        {
            this.messageTypes = messageTypes;

            foreach (IStatusMessage3 message in logger.GetMessages((uint)messageTypes))
            {
                Add(MessagePool.GetMessage(message));
            }

            logger.MessageChanged += this.logger_MessageChanged;
        }

        /// <summary>
        /// Stops following the logger and gives the view models back to the pool.
        /// </summary>
        /// <param name="logger">The status message logger</param>
        public void Terminate(IStatusMessageLogger logger)
        {
            logger.MessageChanged -= this.logger_MessageChanged;

            foreach (MessageViewModel viewModel in this)
            {
                MessagePool.ReleaseMessage(viewModel);
            }

            Clear();
        }

        private void logger_MessageChanged(IStatusMessage3 message, StatusMessageChange change)
        {
            if ((message.Type & (int)this.messageTypes) == 0)
            {
                return;
            }

            if (change == StatusMessageChange.Added)
            {
                Add(MessagePool.GetMessage(message));
                return;
            }

            foreach (MessageViewModel viewModel in this)
            {
                if (viewModel.ID == message.ID)
                {
                    if (change == StatusMessageChange.Acknowledged)
                    {
                        viewModel.Acked = message.Acked > 0;
                    }
                    else
                    {
                        Remove(viewModel);
                        MessagePool.ReleaseMessage(viewModel);
                    }

                    return;
                }
            }
        }
    }
}
