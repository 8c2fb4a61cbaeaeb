/*
 * Builds lamp-group and lamp-state view models for callers that see only the factory interface;
 * each call returns a new instance.
 */
using Lornevia.CommonAndInterfaces.ManagedInterfaces;

namespace Lornevia.FormsAndControls.CommonWpfForms.OnOffMonitor
{
    internal class TruOnOffStateViewModelFactory : ITruOnOffStateViewModelFactory
    {
        #region Implementation of ITruOnOffStateViewModelFactory

        /// <summary>
        /// Create a new TruLampGroup.
        /// </summary>
        public ITruLampGroup CreateTruLampGroup(LampGroup lampGroupName)
        {
            // The lamp group is set through an object initializer after construction, not passed
            // to a constructor.
            return new TruLampGroup { LampGroup = lampGroupName };
        }

        /// <summary>
        /// Create a new TruLampState.
        /// </summary>
        public ITruLampState CreateTruLampState()
        {
            return new TruLampState();
        }

        #endregion
    }
}
