/*
 * Holds one lamp's on/off flag, which can be read and set.
 */
namespace Lornevia.FormsAndControls.CommonWpfForms.OnOffMonitor
{
    public interface ITruLampState
    {
        bool IsOn { get; set; }
    }
}
