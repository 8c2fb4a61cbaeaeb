// Plain stand-in for the host's status message logger: keeps the logged messages and tells of
// each one added, acknowledged and deleted.
using System.Collections.Generic;
using Lornevia.CommonAndInterfaces.Interop.RemoteCommandManagement;
using Lornevia.CommonAndInterfaces.Interop.StatusMessageManagement;

namespace Lornevia.Services
{
    public class StatusMessageLogger : IStatusMessageLogger
    {
        private List<StatusMessage> messages = new List<StatusMessage>();
        private int lastId;

        public event StatusMessageChangedEventHandler MessageChanged;

        /// <summary>
        /// Logs a new message, giving it the next ID.
        /// </summary>
        public void LogMessage(StatusMessage message)
        {
            message.ID = ++this.lastId;
            this.messages.Add(message);
            this.Raise(message, StatusMessageChange.Added);
        }

        public IEnumerable<IStatusMessage3> GetMessages(uint typeMask)
        {
            return this.messages.FindAll(message => ((uint)message.Type & typeMask) != 0);
        }

        public void AcknowledgeMessage(IStatusMessage3 message)
        {
            StatusMessage kept = this.Find(message);

            if (kept != null && kept.Acked == 0)
            {
                kept.Acked = 1;
                this.Raise(kept, StatusMessageChange.Acknowledged);
            }
        }

        public void DeleteMessage(IStatusMessage3 message)
        {
            StatusMessage kept = this.Find(message);

            if (kept != null)
            {
                this.messages.Remove(kept);
                this.Raise(kept, StatusMessageChange.Deleted);
            }
        }

        public void DeleteAllMessages(uint typeMask, object reserved)
        {
            foreach (IStatusMessage3 message in this.GetMessages(typeMask))
            {
                this.DeleteMessage(message);
            }
        }

        private StatusMessage Find(IStatusMessage3 message)
        {
            return this.messages.Find(kept => kept.ID == message.ID);
        }

        private void Raise(IStatusMessage3 message, StatusMessageChange change)
        {
            StatusMessageChangedEventHandler handler = this.MessageChanged;

            if (handler != null)
            {
                handler(message, change);
            }
        }
    }

    /// <summary>
    /// Another application, named for the messages it sends.
    /// </summary>
    public class RemoteApplication : IRemoteApplication
    {
        public RemoteApplication(string uniqueName)
        {
            this.UniqueName = uniqueName;
        }

        public string UniqueName { get; private set; }
    }
}
