using System.Collections.Generic;
using System.Linq;
using Lornevia.CommonAndInterfaces.ManagedInterfaces;
using Lornevia.FormsAndControls.CommonWpfForms.OnOffMonitor;
using Xunit;

namespace Lornevia.FormsAndControls.Tests
{
    /// <summary>
    /// The on/off monitor: lamp groups made from the rules, lit by the states that arrive.
    /// </summary>
    public class TruOnOffStateViewModelTests
    {
        /// <summary>
        /// Each key is a state. Rules of TruInitStates pass true as the second argument, the
        /// sequence behaviour tested below; the other groups pass false.
        /// </summary>
        private TruOnOffStateViewModel viewModel = new TruOnOffStateViewModel(new Dictionary<int, StateToLampRule>
        {
            { 10, new StateToLampRule(LampGroup.TruInitStates, true, 2, true) },
            { 11, new StateToLampRule(LampGroup.TruInitStates, true, 2, false) },
            { 12, new StateToLampRule(LampGroup.TruInitStates, true, 0, true) },
            { 20, new StateToLampRule(LampGroup.PowerSwitchesForTruRack, false, 1, true) },
            { 21, new StateToLampRule(LampGroup.PowerSwitchesForTruRack, false, 0, true) },
            { 30, new StateToLampRule(LampGroup.BeamformerServiceConnected, false, null, true) },
            { 31, new StateToLampRule(LampGroup.BeamformerServiceConnected, false, null, false) },
        });

        [Fact]
        public void GroupsAreMadeFromTheRulesAndStatesLightTheirLamps()
        {
            // The groups come in this order, not in the order of the dictionary.
            Assert.Equal(new[] { LampGroup.BeamformerServiceConnected, LampGroup.PowerSwitchesForTruRack, LampGroup.TruInitStates },
                this.viewModel.LampGroups.Select(group => group.LampGroup));
            // A group has one lamp more than its highest sub ID: TruInitStates 2 gives 3 lamps,
            // PowerSwitchesForTruRack 1 gives 2. A group with only null sub IDs has one lamp.
            Assert.Equal(new[] { 1, 2, 3 }, this.viewModel.LampGroups.Select(group => Lamps(group.LampGroup).Length));

            this.viewModel.ApplyState(20);

            // State 20 lights lamp 1 only. Lamp 0 of this group stays off, and the other groups
            // are untouched.
            Assert.Equal(new[] { false, true }, Lamps(LampGroup.PowerSwitchesForTruRack));
            Assert.Equal(new[] { false, false, false }, Lamps(LampGroup.TruInitStates));
        }

        [Fact]
        public void ASequenceRuleLightsTheLampsBelowAndSetsItsOwn()
        {
            // State 10 (lamp 2, on) lights lamp 2 and all below it. State 11 (lamp 2, off) clears
            // only lamp 2. State 12 (lamp 0, on) keeps lamp 0 and clears the lamps above it.
            this.viewModel.ApplyState(10);
            Assert.Equal(new[] { true, true, true }, Lamps(LampGroup.TruInitStates));

            this.viewModel.ApplyState(11);
            Assert.Equal(new[] { true, true, false }, Lamps(LampGroup.TruInitStates));

            this.viewModel.ApplyState(12);
            Assert.Equal(new[] { true, false, false }, Lamps(LampGroup.TruInitStates));
        }

        [Fact]
        public void ARuleWithoutSubIdSetsTheWholeGroup()
        {
            // A null sub ID sets the whole group, here its single lamp.
            this.viewModel.ApplyState(30);
            Assert.Equal(new[] { true }, Lamps(LampGroup.BeamformerServiceConnected));

            this.viewModel.ApplyState(31);
            Assert.Equal(new[] { false }, Lamps(LampGroup.BeamformerServiceConnected));
        }

        [Fact]
        public void AStateWithoutRuleChangesNothing()
        {
            this.viewModel.ApplyState(21);

            // State 99 has no rule: nothing changes and no exception is thrown.
            this.viewModel.ApplyState(99);

            Assert.Equal(new[] { true, false }, Lamps(LampGroup.PowerSwitchesForTruRack));
            Assert.Equal(new[] { false, false, false }, Lamps(LampGroup.TruInitStates));
        }

        private bool[] Lamps(LampGroup lampGroup)
        {
            TruLampGroup group = (TruLampGroup)this.viewModel.LampGroups.Single(candidate => candidate.LampGroup == lampGroup);
            return group.Lamps.Select(lamp => lamp.IsOn).ToArray();
        }
    }
}
