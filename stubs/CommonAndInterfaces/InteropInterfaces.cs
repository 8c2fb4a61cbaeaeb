// Stand-in for the host's common library: the interop interfaces of its servers (state manager,
// parameter server, installation info, structured storage, transceiver manager, sounder operation
// control, status message logger and remote applications), as the forms call them.
using System;
using System.Collections;
using System.Collections.Generic;

namespace Lornevia.CommonAndInterfaces.Interop.StateManager
{
    /// <summary>
    /// Lists, saves and activates the stored states (settings) of the program.
    /// </summary>
    public interface IStateFileManager2
    {
        void EnumListOfUserStates(ref object enumerator);
        void EnumListOfDefaultStates(ref object enumerator);
        void SaveCurrentStateAs(string stateName, int flags);
        void SaveCurrentServerStateAs(string stateName, int flags);
        void ActivateState(string stateName, bool silent, object parameter, bool restart);
        void ActivateServerState(string stateName, bool silent, object parameter, bool restart, ref int returnCode);
    }

    /// <summary>
    /// Tells which state was activated last.
    /// </summary>
    public interface IStateManagerAcc
    {
        void GetNameOfLastActivatedState(out string stateName);
    }
}

namespace Lornevia.CommonAndInterfaces.Interop.Parameter
{
    /// <summary>
    /// Gives the value of one of a component's own parameters.
    /// </summary>
    public interface IParameterProvider
    {
        object GetParameter(string parameterName);
    }
}

namespace Lornevia.CommonAndInterfaces.Interop.ComponentManagement
{
    /// <summary>
    /// The folders the program is installed in and keeps its data in.
    /// </summary>
    public interface IInstallationInfo2
    {
        string ApplicationDataRootCatalog { get; }
        string InstallationRootCatalog { get; }
    }
}

namespace Lornevia.CommonAndInterfaces.Interop.Parameter2
{
    /// <summary>
    /// Reads and writes parameters by name; a non-zero error code means the call was refused.
    /// </summary>
    public interface IParameterProviderDN
    {
        void GetParameter_r(string parameterName, out object value, out int errorCode);
        void SetParameter_r(string parameterName, object value, out int errorCode);
    }

    /// <summary>
    /// The parameter server: parameters by path, and subscriptions that tell of their changes.
    /// </summary>
    public interface IParameterServerDN : IParameterProviderDN
    {
        void Subscribe_r(string parameterName, IParameterSubscriber2 subscriber, out int cookie, out int errorCode);
        void Unsubscribe_r(int cookie, out int errorCode);
    }

    /// <summary>
    /// Told of the changes of the parameters it subscribes, each under its cookie.
    /// </summary>
    public interface IParameterSubscriber2
    {
        void NotifyAttributeChanged(int lCookie, string bstrAttribName, object vAttribValue, object pIUnkParam);
        void NotifyValueChanged(int lCookie, object vPar, ulong dwlTime, object pIUnkParam);
    }

    /// <summary>
    /// A component's configuration storage, handed to it by the host.
    /// </summary>
    public interface IHierarchicalParameterStg
    {
    }
}

namespace Lornevia.CommonAndInterfaces.Interop.StructuredParameterStorage
{
    /// <summary>
    /// A tree of named nodes holding named values, read from the current node.
    /// </summary>
    public interface IHierarchicalParameterStg2
    {
        /// <summary>
        /// Enters the first child node of that name, which is made when there is none.
        /// </summary>
        bool NavigateDown(string name);

        /// <summary>
        /// Goes back to the parent node; false at the storage's own top.
        /// </summary>
        bool NavigateUp();

        /// <summary>
        /// The child nodes of that name ("*" for all), each as a storage of its own.
        /// </summary>
        IEnumerable GetSubStoragesByName(string name);

        /// <summary>
        /// The value of that name in the current node, as text, or null.
        /// </summary>
        string GetValue(string name);
    }

    /// <summary>
    /// A structured storage that can also be written.
    /// </summary>
    public interface IHierarchicalParameterStg3 : IHierarchicalParameterStg2
    {
        /// <summary>
        /// Deletes the child nodes of that name ("*" for all).
        /// </summary>
        void DeleteSubStorage(string name);

        void SetValue(string name, object value);
    }
}

namespace Lornevia.CommonAndInterfaces.Interop.TransceiverManagement
{
    /// <summary>
    /// The transceiver manager, as the host registers it.
    /// </summary>
    public interface ITransceiverManager
    {
    }

    /// <summary>
    /// Finds transceivers on the network, keeps the installed ones and programs their software.
    /// </summary>
    public interface ITransceiverManager3 : ITransceiverManager
    {
        void BuildListOfInstalledTransceivers();
        void EnumInstalledTransceivers(ref object enumerator);
        void EnumAvailableTransceivers(ref object enumerator);
        void BrowseAvailableTransceivers(string localIp, string remoteIp, int communicationMode);
        void ProgramTransceiver(string type, string version, string ipAddress, ref string softwareVersion);
    }

    /// <summary>
    /// A transceiver, installed or found on the network.
    /// </summary>
    public interface ITransceiverAvailable
    {
        string Type { get; }
        string Version { get; }
        string IPAddress { get; }
        string EthernetAddress { get; }
        string SoftwareVersion { get; }
        string MarketSegment { get; }
        string Status { get; }

        /// <summary>
        /// The name its configuration is stored under.
        /// </summary>
        string Identity { get; }

        /// <summary>
        /// Its channels; each also serves IParameterProviderDN.
        /// </summary>
        IEnumerable<IChannel> Channels { get; }
    }

    /// <summary>
    /// A channel of a transceiver.
    /// </summary>
    public interface IChannel
    {
        string ChannelId { get; }
    }
}

namespace Lornevia.CommonAndInterfaces.Interop.SounderOperationManagement
{
    /// <summary>
    /// The sounder's operation control; its parameters are read through IParameterProviderDN.
    /// </summary>
    public interface ISounderOperationControl
    {
    }
}

namespace Lornevia.CommonAndInterfaces.Interop.RemoteCommandManagement
{
    /// <summary>
    /// Another application that the program talks to.
    /// </summary>
    public interface IRemoteApplication
    {
        string UniqueName { get; }
    }
}
