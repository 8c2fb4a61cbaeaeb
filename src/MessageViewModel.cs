/*
 * Wraps one status message for display, reading each text field from the wrapped message on first
 * access and keeping it until Reset clears the cache. Assigning Message copies ID and type at once
 * but leaves the cached text alone, so a reused instance needs Reset before a new Message is
 * assigned or it shows the previous message's text. Acked is the only property that raises
 * PropertyChanged. Delete hands the instance back to MessagePool once the logger has removed the
 * message.
 */
using Lornevia.CommonAndInterfaces.Interop.ComponentManagement;
using Lornevia.CommonAndInterfaces.Interop.RemoteCommandManagement;
using Lornevia.CommonAndInterfaces.Interop.StatusMessageManagement;
using Lornevia.CommonAndInterfaces.Interop.StructuredParameterStorage;
using Lornevia.CommonAndInterfaces.Interop.TransceiverManagement;
using Lornevia.CommonAndInterfaces.Utility.Logging;
using System;
using System.ComponentModel;
using System.Timers;
using System.Windows;

namespace Lornevia.FormsAndControls
{
    public class MessageViewModel : INotifyPropertyChanged
    {
        private IStatusMessage3 message;

        #region Cached members

        /// <summary>
        /// A null here means the value has not yet been read from the message. Reset puts each of
        /// these fields back to that state.
        /// </summary>
        private bool? acked = null;
        private string application = null;
        private string source = null;
        private string content = null;
        private string time = null;
        private string date = null;
        private int id;
        private StatusMessageType messageType;

        #endregion

        public string Application
        {
            get
            {
                if (this.application == null)
                {
                    // The empty string is stored before the lookup, so a message that is not
                    // remote, or has no remote application, caches "" and skips the casts on later
                    // reads.
                    this.application = string.Empty;
                    var remote = this.message as IRemoteStatusMessage;

                    if (remote != null)
                    {
                        var remoteApp = remote.RemoteApplication as IRemoteApplication;

                        if (remoteApp != null)
                        {
                            this.application = remoteApp.UniqueName;
                        }
                    }
                }

                return application;
            }

            internal set { this.application = value; }
        }

        public string Source
        {
            get
            {
                // Unlike Application, a null coming from the message is not cached, so the getter
                // asks the message again on every read. Content, Time and Date behave the same
                // way.
                if (source == null)
                {
                    source = this.message.Source;
                }

                return source;
            }

            internal set { this.source = value; }
        }

        public string Content
        {
            get
            {
                if (content == null)
                {
                    content = this.message.MessageText;
                }

                return content;
            }

            internal set { this.content = value; }
        }

        public string Time
        {
            get
            {
                if (time == null)
                {
                    time = this.message.Time;
                }

                return time;
            }

            internal set { this.time = value; }
        }

        public string Date
        {
            get
            {
                if (date == null)
                {
                    date = this.message.Date;
                }

                return date;
            }

            internal set { this.date = value; }
        }

        public int ID
        {
            get { return id; }
        }

        public StatusMessageType MessageType
        {
            get { return messageType; }
        }

        public bool Acked
        {
            get
            {
                if (acked == null)
                {
                    // Any positive value counts as acknowledged: 0 gives false, and 1 or 2 give
                    // true.
                    this.acked = message.Acked > 0;
                }

                return (bool)acked;
            }

            set
            {
                // While acked is still null, null == false is false, so assigning false stores it
                // and raises the event even if the message itself reports 0.
                if (acked == value)
                {
                    return;
                }

                acked = value;
                RaisePropertyChanged("Acked");
            }
        }

        public IStatusMessage3 Message
        {
            get { return message; }
            set 
            { 
                // Assigning null keeps the previous id and messageType, because they are only
                // overwritten by a non-null message.
                message = value;
                if (message != null)
                {
                    this.id = message.ID;
                    this.messageType = (StatusMessageType)message.Type;
                }
            }
        }


        /// <summary>
        /// id and messageType are left as they are and stay readable until the next non-null
        /// Message assignment replaces them.
        /// </summary>
        public void Reset()
        {
            this.message = null;
            this.acked = null;
            this.application = null;
            this.source = null;
            this.content = null;
            this.time = null;
            this.date = null;
        }

        #region INotifyPropertyChanged

        public event PropertyChangedEventHandler PropertyChanged;

        protected void RaisePropertyChanged(string name)
        {
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new PropertyChangedEventArgs(name));
            }
        }
        #endregion

        internal void Acknowledge(IStatusMessageLogger logger)
        {
            try{
                // A failure is logged. Acked is not changed here and only changes through its
                // setter, so a message that failed stays shown as unacknowledged.
                logger.AcknowledgeMessage(this.message);
            }catch(Exception e){
                MsgLog.LogErrorMessage("Failed to acknowledge status message " + this.id + ": " + e.Message);
            }
        }

        internal void Delete(IStatusMessageLogger logger)
        {
            try
            {
                logger.DeleteMessage(this.message);
                // The reference is dropped before the instance goes back to the pool. If
                // DeleteMessage throws, the exception is swallowed and the instance is neither
                // cleared nor released.
                this.message = null;

                MessagePool.ReleaseMessage(this);
            }
            catch (Exception) { }
        }
    }
}
