using Lornevia.CommonAndInterfaces.ManagedInterfaces;

namespace Lornevia.FormsAndControls.CommonWpfForms.OnOffMonitor
{
    /// <summary>
    /// State to lamp rule, to get the states that turn a lamp group lit or unlit.
    /// </summary>
    public class StateToLampRule
    {
        /// <summary>
        /// Stores the arguments as given without checks, so a null subId means the rule names no
        /// sub-item. The internal setters let code in this assembly change a rule after it is
        /// built.
        /// </summary>
        public StateToLampRule(LampGroup lampGroup, bool subItemsInSequence, int? subId, bool turnIdOn)
        {
            LampGroup = lampGroup;
            SubItemsInSequence = subItemsInSequence;
            // A null SubId is kept as null rather than turned into a default number.
            SubId = subId;
            TurnIdOn = turnIdOn;
        }


        /// <summary>
        /// Get lamp group.
        /// </summary>
        public LampGroup LampGroup { get; internal set; }

        /// <summary>
        /// Get a value indicating whether sub items of the current item should be falling in a required sequence.
        /// </summary>
        public bool SubItemsInSequence { get; internal set; }

        /// <summary>
        /// Get the sub id of the state.
        /// </summary>
        public int? SubId { get; internal set; }

        /// <summary>
        /// Get a value indicating whether to turn the id on or off.
        /// </summary>
        public bool TurnIdOn { get; internal set; }
    }
}
