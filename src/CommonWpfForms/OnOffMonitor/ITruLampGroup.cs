/*
 * Defines a group of lamp states, named by a LampGroup value, that are added and then switched
 * individually or together.
 */
using Lornevia.CommonAndInterfaces.ManagedInterfaces;

namespace Lornevia.FormsAndControls.CommonWpfForms.OnOffMonitor
{
    public interface ITruLampGroup
    {
        LampGroup LampGroup { get; }
        void AddLamp(ITruLampState truLampState);
        void TurnOnLamp(int lampIndex, bool on);
        void TurnOnAll(bool on);
        void TurnOnBelowOrEqual(int lampIndex, bool actualIdOn);
    }
}
