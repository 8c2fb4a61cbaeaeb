using System;
using System.Collections.Generic;
using System.ComponentModel;
using Lornevia.CommonAndInterfaces.Interop.TransceiverManagement;

namespace Lornevia.FormsAndControls.CommonWpfForms
{
    /// <summary>
    /// A transceiver in the installation list, with a Channel for each of its channels.
    /// </summary>
    public class Transceiver : INotifyPropertyChanged
    {
        public delegate void InstallationChangedEventHandler(object sender, EventArgs e);

        /// <summary>
        /// Raised when the transducer of one of its channels or its IP address changes.
        /// </summary>
        public event InstallationChangedEventHandler OnInstallationChanged;

        public event PropertyChangedEventHandler PropertyChanged;

        private string version;
        private string ipAddress;
        private string softwareVersion;
        private string marketSegment;
        private string status;
        private List<Channel> channelList = new List<Channel>();

        /// <summary>
        /// Takes the transceiver's information and makes its channels.
        /// </summary>
        /// <param name="transceiver">The transceiver, installed or found</param>
        /// <param name="transceiverManager">The manager that knows it</param>
        public Transceiver(ITransceiverAvailable transceiver, ITransceiverManager3 transceiverManager)
        {
            // The type is set before the channels are made, because their tables depend on it.
            this.Type = transceiver.Type;
            this.EthernetAddress = transceiver.EthernetAddress;
            this.Identity = transceiver.Identity;
            this.version = transceiver.Version;
            this.ipAddress = transceiver.IPAddress;
            this.softwareVersion = transceiver.SoftwareVersion;
            this.marketSegment = transceiver.MarketSegment;
            this.status = transceiver.Status;

            foreach (IChannel ch in transceiver.Channels)
            {
                Channel channel = new Channel(ch, this);
                channel.OnInstallationChanged += new Channel.InstallationChangedEventHandler(channel_OnInstallationChanged);
                this.channelList.Add(channel);
            }
        }

        public string Type { get; private set; }
        public string EthernetAddress { get; private set; }

        /// <summary>
        /// The name its configuration is stored under.
        /// </summary>
        public string Identity { get; private set; }

        public string Version { get { return this.version; } }
        public string MarketSegment { get { return this.marketSegment; } }
        public string Status { get { return this.status; } }
        public List<Channel> ChannelList { get { return this.channelList; } }

        public string IPAddress
        {
            get { return this.ipAddress; }
            set
            {
                bool changed = this.ipAddress != value;
                this.ipAddress = value;
                Notify("IPAddress");

                if (changed && OnInstallationChanged != null)
                    OnInstallationChanged(this, EventArgs.Empty);
            }
        }

        public string SoftwareVersion
        {
            get { return this.softwareVersion; }
            set { this.softwareVersion = value; Notify("SoftwareVersion"); }
        }

        /// <summary>
        /// The number of channels with a transducer.
        /// </summary>
        public int TransducersSelected
        {
            get
            {
                int selected = 0;

                foreach (Channel channel in this.channelList)
                {
                    if (channel.TransducerSelected)
                        selected++;
                }

                return selected;
            }
        }

        /// <summary>
        /// Takes the live information of the same transceiver found on the network, and the
        /// channels it has that this one does not hold (by ChannelId), in the found order, since
        /// the configuration numbers the channels by their position.
        /// </summary>
        /// <param name="found">The transceiver as found</param>
        public void Merge(Transceiver found)
        {
            List<Channel> channels = new List<Channel>();

            foreach (Channel foundChannel in found.ChannelList)
            {
                Channel channel = this.channelList.Find(own => own.ChannelId == foundChannel.ChannelId);

                if (channel == null)
                {
                    channel = foundChannel;
                    channel.OnInstallationChanged += new Channel.InstallationChangedEventHandler(channel_OnInstallationChanged);
                }

                channels.Add(channel);
            }

            // Its own channels that were not found stay, after the found ones.
            channels.AddRange(this.channelList.FindAll(own => !channels.Contains(own)));
            this.channelList = channels;

            this.version = found.Version;
            this.marketSegment = found.MarketSegment;
            this.status = found.Status;
            SoftwareVersion = found.SoftwareVersion;
            Notify("Version");
            Notify("MarketSegment");
            Notify("Status");
            Notify("ChannelList");
        }

        private void channel_OnInstallationChanged(object sender, EventArgs e)
        {
            Notify("TransducersSelected");

            if (OnInstallationChanged != null)
                OnInstallationChanged(this, e);
        }

        private void Notify(string propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
