/*
 * Holds one transducer's name, beam type and numeric beam parameters, all read from a hierarchical
 * parameter node by Load. Each number passes through Number, so every numeric value is parsed the
 * same way whatever the machine's culture. Until Load runs, the strings are null and every number
 * is 0; the setters are private, so Load is the only way to fill an instance.
 */
using System;
using System.Globalization;
using Lornevia.CommonAndInterfaces.Interop.StructuredParameterStorage;

namespace Lornevia.FormsAndControls.CommonWpfForms
{
    /// <summary>
    /// A transducer of TrList.xml with its beam pattern parameters.
    /// </summary>
    public class TransducerDescription
    {
        public string Name { get; private set; }

        /// <summary>
        /// The frequency in Hz.
        /// </summary>
        public double Frequency { get; private set; }

        /// <summary>
        /// "Split" for a split beam transducer, else a single beam one.
        /// </summary>
        public string Beamtype { get; private set; }

        public double MaxTxPower { get; private set; }
        public double Gain { get; private set; }
        public double SaCorrection { get; private set; }
        public double AngleSensitivityAlongship { get; private set; }
        public double AngleSensitivityAthwartship { get; private set; }
        public double OffsetAlongship { get; private set; }
        public double OffsetAthwartship { get; private set; }
        public double Equivalent2WayBeamAngle { get; private set; }
        public double ThreedBBeamwidthAlongship { get; private set; }
        public double ThreedBBeamwidthAthwartship { get; private set; }
        public double DirectivityDropAt2XBeamWidth { get; private set; }

        /// <summary>
        /// Reads each value from the transducer's node.
        /// </summary>
        /// <param name="storage">The transducer's node</param>
        public void Load(IHierarchicalParameterStg2 storage)
        {
            // Values are read in this order. Text that is not a number makes Convert throw a
            // FormatException, which leaves the properties read before it with new values and
            // those after it with their old ones.
            Name = storage.GetValue("Name");
            Beamtype = storage.GetValue("Beamtype");
            // Frequency goes through Number like the rest, so a node holding 38000 gives 38000.0
            // Hz.
            Frequency = Number(storage, "Frequency");
            MaxTxPower = Number(storage, "MaxTxPower");
            Gain = Number(storage, "Gain");
            SaCorrection = Number(storage, "SaCorrection");
            AngleSensitivityAlongship = Number(storage, "AngleSensitivityAlongship");
            AngleSensitivityAthwartship = Number(storage, "AngleSensitivityAthwartship");
            OffsetAlongship = Number(storage, "OffsetAlongship");
            OffsetAthwartship = Number(storage, "OffsetAthwartship");
            Equivalent2WayBeamAngle = Number(storage, "Equivalent2WayBeamAngle");
            ThreedBBeamwidthAlongship = Number(storage, "ThreedBBeamwidthAlongship");
            ThreedBBeamwidthAthwartship = Number(storage, "ThreedBBeamwidthAthwartship");
            DirectivityDropAt2XBeamWidth = Number(storage, "DirectivityDropAt2XBeamWidth");
        }

        /// <summary>
        /// Converts with the invariant culture, whose decimal separator is the period: "12.5" gives
        /// 12.5 on any machine. A comma counts as a group separator, so "1,5" gives 15. A null
        /// value gives 0.
        /// </summary>
        private static double Number(IHierarchicalParameterStg2 storage, string name)
        {
            return Convert.ToDouble(storage.GetValue(name), CultureInfo.InvariantCulture);
        }
    }
}
