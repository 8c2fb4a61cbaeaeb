/*
 * Creates lamp groups for a given LampGroup value, and single lamp states that a group accepts
 * through AddLamp.
 */
using Lornevia.CommonAndInterfaces.ManagedInterfaces;

namespace Lornevia.FormsAndControls.CommonWpfForms.OnOffMonitor
{
    public interface ITruOnOffStateViewModelFactory
    {
        ITruLampGroup CreateTruLampGroup(LampGroup lampGroupName);
        ITruLampState CreateTruLampState();
    }
}
