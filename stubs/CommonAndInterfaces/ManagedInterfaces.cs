// Stand-in for the host's common library: the managed interfaces between the host and its panels
// and services (language, options, component life cycle, mode elements) and the lamp groups of the
// on/off monitor.
using System;
using System.Collections;
using Lornevia.CommonAndInterfaces.Interop.Parameter2;

namespace Lornevia.CommonAndInterfaces.ManagedInterfaces
{
    /// <summary>
    /// Gives the texts of the current language and tells its users when the language changes.
    /// </summary>
    public interface ILanguageManager
    {
        string GetString(string section, string key);
        void Advice(ILanguageUser user);
    }

    /// <summary>
    /// Told by the language manager when the language changes.
    /// </summary>
    public interface ILanguageUser
    {
        void OnLanguageChanged(object sender, EventArgs e);
    }

    /// <summary>
    /// Tells whether an option of the program is turned on.
    /// </summary>
    public interface IOptionsManager
    {
        bool RequestOptionState(string optionName);
    }

    /// <summary>
    /// A component that the host names, configures and starts.
    /// </summary>
    public interface IComponentInfo
    {
        string Name { get; set; }
        int Id { get; set; }
        string Description { get; set; }
        IEnumerable Children { get; }
        object GetChildByName(string child);
        bool LoadConfiguration(IHierarchicalParameterStg stg);
        bool AcquireServices(IServiceProvider integrator);
        bool Start();
        bool Stop();
        bool ReleaseServices();
    }

    /// <summary>
    /// The commands the host gives a running panel.
    /// </summary>
    public interface IComponentRunControl
    {
        void CreateZoomPane(object echogram);
        void OpenDialog(string dialogName, object storage);
        bool PaneViewButtonClick(string id);
    }

    /// <summary>
    /// A panel that the host places in its views.
    /// </summary>
    public interface IModeElement
    {
        string LongName { get; set; }
        bool DisplaySingleOnly { get; }
        bool HistoryTrack(double trackValue, bool force, int count);
        int ViewOrder { get; set; }
        bool Displayed { get; set; }
    }

    /// <summary>
    /// The lamp groups of the on/off monitor.
    /// </summary>
    public enum LampGroup
    {
        BeamformerPcsOnline,
        BeamformerServiceConnected,
        PowerSwitchesForTruRack,
        TruInitStates,
        WakeUpBeamformerPc
    }
}
