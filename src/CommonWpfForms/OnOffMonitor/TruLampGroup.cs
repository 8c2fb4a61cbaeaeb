using System.Collections.ObjectModel;
using Lornevia.CommonAndInterfaces.ManagedInterfaces;

namespace Lornevia.FormsAndControls.CommonWpfForms.OnOffMonitor
{
    /// <summary>
    /// A lamp group of the on/off monitor, its lamps in the order they were added.
    /// </summary>
    public class TruLampGroup : ITruLampGroup
    {
        private ObservableCollection<ITruLampState> lamps = new ObservableCollection<ITruLampState>();

        public LampGroup LampGroup { get; set; }

        public ObservableCollection<ITruLampState> Lamps
        {
            get { return this.lamps; }
        }

        public void AddLamp(ITruLampState truLampState)
        {
            this.lamps.Add(truLampState);
        }

        public void TurnOnLamp(int lampIndex, bool on)
        {
            this.lamps[lampIndex].IsOn = on;
        }

        public void TurnOnAll(bool on)
        {
            foreach (ITruLampState lamp in this.lamps)
            {
                lamp.IsOn = on;
            }
        }

        /// <summary>
        /// For sub items in sequence: the lamps below the index are on, the lamp at it is as
        /// actualIdOn says, and those above are off.
        /// </summary>
        public void TurnOnBelowOrEqual(int lampIndex, bool actualIdOn)
        {
            for (int i = 0; i < this.lamps.Count; i++)
            {
                this.lamps[i].IsOn = i < lampIndex || (i == lampIndex && actualIdOn);
            }
        }
    }
}
