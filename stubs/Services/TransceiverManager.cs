// Plain stand-in for the host's transceiver manager, a server that commands devices: there is no
// network here, addresses are only values. Its creator gives it the transceivers that answer a
// browse; the installed ones are read back from its configuration storage. An installed
// transceiver is "Installed" while it answers and "Lost" while it does not.
using System.Collections.Generic;
using System.Globalization;
using Lornevia.CommonAndInterfaces.Interop.Parameter2;
using Lornevia.CommonAndInterfaces.Interop.TransceiverManagement;
using Lornevia.CommonAndInterfaces.Utility;

namespace Lornevia.Services
{
    public class TransceiverManager : ServerBackedComponent, ITransceiverManager3
    {
        private List<AvailableTransceiver> answering = new List<AvailableTransceiver>();
        private List<AvailableTransceiver> available = new List<AvailableTransceiver>();
        private List<AvailableTransceiver> installed = new List<AvailableTransceiver>();
        private XmlStructuredStorage configurationStorage = new XmlStructuredStorage();

        /// <param name="server">The parameter server</param>
        /// <param name="path">The path of its parameters, with a trailing '/'</param>
        /// <param name="softwareVersion">The software version that programming a transceiver gives it</param>
        public TransceiverManager(ParameterServer server, string path, string softwareVersion)
            : base(server, path)
        {
            this.SoftwareVersion = softwareVersion;
        }

        public string SoftwareVersion { get; private set; }

        /// <summary>
        /// Adds a transceiver that answers a browse.
        /// </summary>
        public void AddTransceiver(AvailableTransceiver transceiver)
        {
            this.answering.Add(transceiver);
        }

        /// <summary>
        /// "ConfigurationStorage" is its own; the other parameters live on the parameter server.
        /// </summary>
        public override void GetParameter_r(string parameterName, out object value, out int errorCode)
        {
            if (parameterName == "ConfigurationStorage")
            {
                value = this.configurationStorage;
                errorCode = 0;
                return;
            }

            base.GetParameter_r(parameterName, out value, out errorCode);
        }

        #region ITransceiverManager3 Members

        public void BrowseAvailableTransceivers(string localIp, string remoteIp, int communicationMode)
        {
            this.available = new List<AvailableTransceiver>(this.answering);
        }

        /// <summary>
        /// Reads the installed transceivers from the configuration: a node a transceiver, named by
        /// its identity, with a node "Channels" holding a node a channel.
        /// </summary>
        public void BuildListOfInstalledTransceivers()
        {
            this.installed.Clear();

            foreach (XmlStructuredStorage node in this.configurationStorage.GetSubStoragesByName("*"))
            {
                List<IChannel> channels = new List<IChannel>();
                node.NavigateDown("Channels");

                foreach (XmlStructuredStorage channel in node.GetSubStoragesByName("*"))
                {
                    channels.Add(new StandInChannel(
                        channel.GetValue("ChannelIdLong"),
                        double.Parse(channel.GetValue("Frequency"), CultureInfo.InvariantCulture),
                        int.Parse(channel.GetValue("BeamType"), CultureInfo.InvariantCulture),
                        channel.GetValue("TransducerName"),
                        double.Parse(channel.GetValue("MaxTxPowerTransceiver"), CultureInfo.InvariantCulture),
                        double.Parse(channel.GetValue("DirectivityDropAt2XBeamWidth"), CultureInfo.InvariantCulture)));
                }

                node.NavigateUp();
                string identity = node.Name;
                this.installed.Add(new AvailableTransceiver(
                    identity.Substring(0, identity.LastIndexOf(' ')),
                    node.GetValue("Version"),
                    node.GetValue("IPAddress"),
                    node.GetValue("EthernetAddress"),
                    node.GetValue("TransceiverSoftwareVersion"),
                    node.GetValue("MarketSegment"),
                    "Lost",
                    channels.ToArray()));
            }
        }

        public void EnumInstalledTransceivers(ref object enumerator)
        {
            enumerator = this.installed.ToArray();
        }

        public void EnumAvailableTransceivers(ref object enumerator)
        {
            foreach (AvailableTransceiver transceiver in this.available)
            {
                transceiver.Installed = this.installed.Exists(installed => installed.EthernetAddress == transceiver.EthernetAddress);
            }

            enumerator = this.available.ToArray();
        }

        /// <summary>
        /// Gives the transceiver of that type at that address the manager's software version.
        /// </summary>
        public void ProgramTransceiver(string type, string version, string ipAddress, ref string softwareVersion)
        {
            AvailableTransceiver transceiver = this.available.Find(found => found.Type == type && found.IPAddress == ipAddress);

            if (transceiver != null)
            {
                transceiver.SoftwareVersion = this.SoftwareVersion;
                softwareVersion = this.SoftwareVersion;
            }
        }

        #endregion
    }

    /// <summary>
    /// A transceiver as the manager knows it; its identity is its type and Ethernet address.
    /// </summary>
    public class AvailableTransceiver : ITransceiverAvailable
    {
        private IChannel[] channels;
        private string status;

        public AvailableTransceiver(string type, string version, string ipAddress, string ethernetAddress, string softwareVersion, string marketSegment, string status, params IChannel[] channels)
        {
            this.Type = type;
            this.Version = version;
            this.IPAddress = ipAddress;
            this.EthernetAddress = ethernetAddress;
            this.SoftwareVersion = softwareVersion;
            this.MarketSegment = marketSegment;
            this.status = status;
            this.channels = channels;
        }

        public string Type { get; private set; }
        public string Version { get; private set; }
        public string IPAddress { get; private set; }
        public string EthernetAddress { get; private set; }
        public string SoftwareVersion { get; set; }
        public string MarketSegment { get; private set; }

        /// <summary>
        /// Set by the manager for a found transceiver that is installed.
        /// </summary>
        public bool Installed { get; set; }

        public string Status
        {
            get { return this.Installed ? "Installed" : this.status; }
        }

        public string Identity
        {
            get { return this.Type + " " + this.EthernetAddress; }
        }

        public IEnumerable<IChannel> Channels
        {
            get { return this.channels; }
        }
    }

    /// <summary>
    /// A channel of a transceiver, with the parameters its transceiver reports.
    /// </summary>
    public class StandInChannel : IChannel, IParameterProviderDN
    {
        private Dictionary<string, object> parameters = new Dictionary<string, object>();

        public StandInChannel(string channelId, double frequency, int beamType, string transducerName, double maxTxPower, double directivityDropAt2XBeamWidth)
        {
            this.ChannelId = channelId;
            this.parameters["Frequency"] = frequency;
            this.parameters["BeamType"] = beamType;
            this.parameters["TransducerName"] = transducerName;
            this.parameters["MaxTxPowerTransceiver"] = maxTxPower;
            this.parameters["DirectivityDropAt2XBeamWidth"] = directivityDropAt2XBeamWidth;
        }

        public string ChannelId { get; private set; }

        public void GetParameter_r(string parameterName, out object value, out int errorCode)
        {
            errorCode = this.parameters.TryGetValue(parameterName, out value) ? 0 : 1;
        }

        public void SetParameter_r(string parameterName, object value, out int errorCode)
        {
            errorCode = this.parameters.ContainsKey(parameterName) ? 0 : 1;

            if (errorCode == 0)
            {
                this.parameters[parameterName] = value;
            }
        }
    }
}
