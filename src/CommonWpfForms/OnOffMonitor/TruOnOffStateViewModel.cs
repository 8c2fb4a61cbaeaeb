using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Lornevia.CommonAndInterfaces.ManagedInterfaces;

namespace Lornevia.FormsAndControls.CommonWpfForms.OnOffMonitor
{
    /// <summary>
    /// The on/off monitor of one beamformer: a lamp group for each group its rules name, and the
    /// rule of each state it is told lights or darkens their lamps.
    /// </summary>
    public class TruOnOffStateViewModel
    {
        private IDictionary<int, StateToLampRule> rules;
        private ObservableCollection<ITruLampGroup> lampGroups = new ObservableCollection<ITruLampGroup>();

        /// <summary>
        /// A view model whose groups and lamps are made by the default factory.
        /// </summary>
        /// <param name="rules">The rule of each state number</param>
        public TruOnOffStateViewModel(IDictionary<int, StateToLampRule> rules)
            : this(rules, new TruOnOffStateViewModelFactory())
        {
        }

        /// <summary>
        /// Makes a group for each lamp group the rules name, with lamps up to its highest sub id
        /// (one lamp where no rule has a sub id).
        /// </summary>
        /// <param name="rules">The rule of each state number</param>
        /// <param name="factory">Makes the groups and lamps</param>
        public TruOnOffStateViewModel(IDictionary<int, StateToLampRule> rules, ITruOnOffStateViewModelFactory factory)
        {
            this.rules = rules;

            foreach (IGrouping<LampGroup, StateToLampRule> group in rules.Values.GroupBy(rule => rule.LampGroup).OrderBy(group => group.Key))
            {
                ITruLampGroup lampGroup = factory.CreateTruLampGroup(group.Key);
                int lampCount = group.Max(rule => rule.SubId ?? 0) + 1;

                for (int i = 0; i < lampCount; i++)
                {
                    lampGroup.AddLamp(factory.CreateTruLampState());
                }

                this.lampGroups.Add(lampGroup);
            }
        }

        /// <summary>
        /// The lamp groups, in the order of LampGroup.
        /// </summary>
        public ObservableCollection<ITruLampGroup> LampGroups
        {
            get { return this.lampGroups; }
        }

        /// <summary>
        /// Applies the rule of the state; a state with no rule changes nothing.
        /// </summary>
        /// <param name="state">The state number</param>
        public void ApplyState(int state)
        {
            StateToLampRule rule;

            if (!this.rules.TryGetValue(state, out rule))
            {
                return;
            }

            ITruLampGroup lampGroup = this.lampGroups.First(group => group.LampGroup == rule.LampGroup);

            if (rule.SubId == null)
            {
                lampGroup.TurnOnAll(rule.TurnIdOn);
            }
            else if (rule.SubItemsInSequence)
            {
                lampGroup.TurnOnBelowOrEqual(rule.SubId.Value, rule.TurnIdOn);
            }
            else
            {
                lampGroup.TurnOnLamp(rule.SubId.Value, rule.TurnIdOn);
            }
        }
    }
}
