// Stand-in for the host's common library: the status message types that the status message
// logger keeps and the message lists show.
using System.Collections.Generic;

namespace Lornevia.CommonAndInterfaces.Interop.StatusMessageManagement
{
    /// <summary>
    /// A status message; Type is one bit of the message types.
    /// </summary>
    public interface IStatusMessage3
    {
        int ID { get; }
        int Type { get; }
        string Source { get; }
        string MessageText { get; }
        string Time { get; }
        string Date { get; }

        /// <summary>
        /// Greater than zero once the message is acknowledged.
        /// </summary>
        int Acked { get; }
    }

    /// <summary>
    /// A status message that came from another application.
    /// </summary>
    public interface IRemoteStatusMessage
    {
        object RemoteApplication { get; }
    }

    /// <summary>
    /// What happened to a message in the logger.
    /// </summary>
    public enum StatusMessageChange
    {
        Added,
        Acknowledged,
        Deleted
    }

    /// <summary>
    /// Tells of a message that was added, acknowledged or deleted.
    /// </summary>
    public delegate void StatusMessageChangedEventHandler(IStatusMessage3 message, StatusMessageChange change);

    /// <summary>
    /// Keeps the program's status messages.
    /// </summary>
    public interface IStatusMessageLogger
    {
        /// <summary>
        /// Raised for each message added, acknowledged or deleted.
        /// </summary>
        event StatusMessageChangedEventHandler MessageChanged;

        /// <summary>
        /// The messages whose type is one of the bits of the mask, oldest first.
        /// </summary>
        IEnumerable<IStatusMessage3> GetMessages(uint typeMask);

        void AcknowledgeMessage(IStatusMessage3 message);
        void DeleteMessage(IStatusMessage3 message);

        /// <summary>
        /// Deletes every message whose type is one of the bits of the mask.
        /// </summary>
        void DeleteAllMessages(uint typeMask, object reserved);
    }

    /// <summary>
    /// A status message as the logger keeps it.
    /// </summary>
    public class StatusMessage : IStatusMessage3
    {
        public StatusMessage(int type, string source, string messageText, System.DateTime time)
        {
            this.Type = type;
            this.Source = source;
            this.MessageText = messageText;
            this.Time = time.ToString("HH:mm:ss");
            this.Date = time.ToString("yyyy-MM-dd");
        }

        /// <summary>
        /// Given by the logger when it logs the message.
        /// </summary>
        public int ID { get; set; }
        public int Type { get; private set; }
        public string Source { get; private set; }
        public string MessageText { get; private set; }
        public string Time { get; private set; }
        public string Date { get; private set; }
        public int Acked { get; set; }
    }

    /// <summary>
    /// A status message from another application.
    /// </summary>
    public class RemoteStatusMessage : StatusMessage, IRemoteStatusMessage
    {
        public RemoteStatusMessage(object remoteApplication, int type, string source, string messageText, System.DateTime time)
            : base(type, source, messageText, time)
        {
            this.RemoteApplication = remoteApplication;
        }

        public object RemoteApplication { get; private set; }
    }
}
