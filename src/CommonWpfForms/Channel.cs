/*
 * Wraps one transceiver channel for the WPF installation forms. The constructor reads the
 * channel's settings through its parameter-provider interface and then builds several values from
 * the frequency: the list of transducers that can be chosen, the bandwidth, and matching tables of
 * pulse durations and sample intervals. Setting FrequencyKHz rebuilds those values, but setting
 * Frequency only stores the number. Changing Transducer raises OnInstallationChanged. The enabling
 * flags read the owning Transceiver's Type and Status so the form can lock controls.
 */
using System;
using System.Windows;
using System.Collections.Generic;

namespace Lornevia.FormsAndControls.CommonWpfForms
{
    public class Channel
    {
        public delegate void InstallationChangedEventHandler(object sender, EventArgs e);
        /// <summary>
        /// Raised only from the Transducer setter, and only when the value actually changes. The
        /// EventArgs passed is null, so handlers must not dereference e.
        /// </summary>
        public event InstallationChangedEventHandler OnInstallationChanged;

        /// <summary>
        /// Used only in the constructor, where it is read through the parameter-provider interface.
        /// </summary>
        private Lornevia.CommonAndInterfaces.Interop.TransceiverManagement.IChannel channel;
        /// <summary>
        /// Read by the 200 kHz branch of the table rebuild and by the two enabling flags. The
        /// constructor must assign it before the first rebuild runs.
        /// </summary>
        private Transceiver transceiver;
        private string channelId;
        private string transducer;
        private double frequency;
        /// <summary>
        /// Holds a 0/1 code. Transducers whose Beamtype is "SPLIT" (in any case) map to 1 and all
        /// others map to 0; only transducers with a matching code are listed.
        /// </summary>
        public int beamType;
        public double bandWidth;
        public double maxTxPower;
        public double directivityDropAt2XBeamWidth;
        /// <summary>
        /// pulseDuration and sampleInterval always hold five entries each and are replaced together
        /// on every rebuild. Index i in one pairs with index i in the other.
        /// </summary>
        public double[] pulseDuration;
        public double[] sampleInterval;

        public Channel(Lornevia.CommonAndInterfaces.Interop.TransceiverManagement.IChannel ch, Transceiver tr)
        {
            channel = ch;
            transceiver = tr;

            // If the channel does not implement the provider interface, ChannelId stays null,
            // beamType stays 0 and frequency stays 0. The rebuild below then takes the
            // unexpected-frequency branch and logs "Unexpected frequency: 0 kHz".
            Lornevia.CommonAndInterfaces.Interop.Parameter2.IParameterProviderDN chParam = channel as Lornevia.CommonAndInterfaces.Interop.Parameter2.IParameterProviderDN;
            if (chParam != null)
            {
                channelId = channel.ChannelId;
                int intErrorMessage;

                // Frequency
                object objValue;
                // The error code from each read is not inspected. Each cast below needs the boxed
                // value to be exactly double, string or int, otherwise the constructor throws.
                chParam.GetParameter_r("Frequency", out objValue, out intErrorMessage);
                frequency = (double)objValue;
                // A reported frequency of 0 becomes 200000, so FrequencyKHz gives 200 and the 200
                // kHz tables are chosen.
                if (frequency == 0)
                    frequency = 200000;

                // transducer name
                chParam.GetParameter_r("TransducerName", out objValue, out intErrorMessage);
                transducer = (string)objValue;

                // BeamType
                chParam.GetParameter_r("BeamType", out objValue, out intErrorMessage);
                beamType = (int)objValue;

                // MaxTxPowerTransceiver
                chParam.GetParameter_r("MaxTxPowerTransceiver", out objValue, out intErrorMessage);
                maxTxPower = (double)objValue;

                // DirectivityDropAt2XBeamWidth
                chParam.GetParameter_r("DirectivityDropAt2XBeamWidth", out objValue, out intErrorMessage);
                directivityDropAt2XBeamWidth = (double)objValue;

            }
            // Runs whether or not parameters were read, so Transducers and both tables are
            // non-null after construction.
            UpdateFrequencyDependantArrays(frequency);
        }

        /// <summary>
        /// Updates the pulselength and sampleinterval arrays when frequency changes.
        /// </summary>
        private void UpdateFrequencyDependantArrays(double frequency)
        {
            // A new list is made on every rebuild, so anything holding the old list keeps the old
            // contents.
            Transducers = new List<string>();

            // Add "None" which indicates that transducer should be deselected.
            Transducers.Add("None");

            // Add all transducers that has a corresponding frequency
            int type;
            // Matches on exact double equality. A transducer listed at 38000 appears only when the
            // channel frequency is exactly 38000.
            foreach (TransducerDescription td in TransceiverInstallationViewModel.transducerList)
            {
                if (td.Frequency == frequency)
                {
                    type = 0;
                    // ToUpper makes "split", "Split" and "SPLIT" all map to code 1.
                    if (td.Beamtype.ToUpper() == "SPLIT")
                        type = 1;

                    if(type == beamType)
                                Transducers.Add(td.Name);
                }
            }

                

            // Store BandWidth corresponding to frequency here.  
            bandWidth = frequency / 10.0;



            // Just above, bandWidth is set to one tenth of the frequency, for example 38000 gives
            // 3800. The tables are chosen by FrequencyKHz, which truncates: 38000 gives 38, but
            // 37999.9 gives 37 and falls through to the fallback. In every branch but the 200 kHz
            // SBT case, each pulse value doubles from the one before, and the sample interval is a
            // quarter of the pulse at the same index. For example, at 38 kHz, 0.000256 / 4 =
            // 0.000064.
            if (FrequencyKHz == 12)
            {
                pulseDuration = new double[] { 0.001024, 
                                               0.002048, 
                                               0.004096, 
                                               0.008192, 
                                               0.016384 };
                sampleInterval = new double[] { 0.000256, 
                                                0.000512, 
                                                0.001024, 
                                                0.002048, 
                                                0.004096 };
            }
            else if (FrequencyKHz == 18)
            {
                pulseDuration = new double[] { 0.000512, 
                                               0.001024, 
                                               0.002048, 
                                               0.004096, 
                                               0.008192 };
                sampleInterval = new double[] { 0.000128, 
                                                0.000256, 
                                                0.000512, 
                                                0.001024, 
                                                0.002048 };
            }
            else if (FrequencyKHz == 27)
            {
                pulseDuration = new double[] { 0.000512, 
                                               0.001024, 
                                               0.002048, 
                                               0.004096, 
                                               0.008192 };
                sampleInterval = new double[] { 0.000128, 
                                                0.000256, 
                                                0.000512, 
                                                0.001024, 
                                                0.002048 };
            }
            else if (FrequencyKHz == 38)
            {
                pulseDuration = new double[] { 0.000256, 
                                               0.000512, 
                                               0.001024, 
                                               0.002048, 
                                               0.004096 };
                sampleInterval = new double[] { 0.000064, 
                                                0.000128, 
                                                0.000256, 
                                                0.000512, 
                                                0.001024 };
            }
            else if (FrequencyKHz == 50)
            {
                pulseDuration = new double[] { 0.000128, 
                                               0.000256, 
                                               0.000512, 
                                               0.001024, 
                                               0.002048 };
                sampleInterval = new double[] { 0.000032, 
                                                0.000064, 
                                                0.000128, 
                                                0.000256, 
                                                0.000512 };
            }
            else if (FrequencyKHz == 70)
            {
                pulseDuration = new double[] { 0.000128, 
                                               0.000256, 
                                               0.000512, 
                                               0.001024, 
                                               0.002048 };
                sampleInterval = new double[] { 0.000032, 
                                                0.000064, 
                                                0.000128, 
                                                0.000256, 
                                                0.000512 };
            }
            else if (FrequencyKHz == 120)
            {
                pulseDuration = new double[] { 0.000064, 
                                               0.000128, 
                                               0.000256, 
                                               0.000512, 
                                               0.001024 };
                sampleInterval = new double[] { 0.000016, 
                                                0.000032, 
                                                0.000064, 
                                                0.000128, 
                                                0.000256 };
            }
            else if (FrequencyKHz == 200)
            {
                // Only a Type exactly equal to "SBT" gets these pulses, with a constant 0.000020
                // sample interval for every pulse length. Any other type uses the same tables as
                // 120 kHz.
                if (transceiver.Type == "SBT")
                {
                    pulseDuration = new double[] { 0.000080, 
                                               0.000160, 
                                               0.000320, 
                                               0.000640, 
                                               0.001280 };
                    sampleInterval = new double[] { 0.000020, 
                                                    0.000020, 
                                                    0.000020, 
                                                    0.000020, 
                                                    0.000020 };
                }
                else
                {
                    pulseDuration = new double[] { 0.000064, 
                                               0.000128, 
                                               0.000256, 
                                               0.000512, 
                                               0.001024 };
                    sampleInterval = new double[] { 0.000016, 
                                                    0.000032, 
                                                    0.000064, 
                                                    0.000128, 
                                                    0.000256 };
                }
            }
            else if (FrequencyKHz == 333)
            {
                pulseDuration = new double[] { 0.000064, 
                                               0.000128, 
                                               0.000256, 
                                               0.000512, 
                                               0.001024 };
                sampleInterval = new double[] { 0.000016, 
                                                0.000032, 
                                                0.000064, 
                                                0.000128, 
                                                0.000256 };
            }
            else if (FrequencyKHz == 400)
            {
                pulseDuration = new double[] { 0.000064, 
                                               0.000128, 
                                               0.000256, 
                                               0.000512, 
                                               0.001024 };
                sampleInterval = new double[] { 0.000016, 
                                                0.000032, 
                                                0.000064, 
                                                0.000128, 
                                                0.000256 };
            }
            else if (FrequencyKHz == 710)
            {
                pulseDuration = new double[] { 0.000064, 
                                               0.000128, 
                                               0.000256, 
                                               0.000512, 
                                               0.001024 };
                sampleInterval = new double[] { 0.000016, 
                                                0.000032, 
                                                0.000064, 
                                                0.000128, 
                                                0.000256 };

            }
            else
            {
                // The fallback uses the same values as the 38 kHz tables. The arrays are assigned
                // before the debug log is written, so callers still get usable tables for any
                // unlisted frequency.
                pulseDuration = new double[] { 0.000256, 
                                               0.000512, 
                                               0.001024, 
                                               0.002048, 
                                               0.004096 };
                sampleInterval = new double[] { 0.000064, 
                                                0.000128, 
                                                0.000256, 
                                                0.000512, 
                                                0.001024 };

                string strMsg = "Unexpected frequency: " + FrequencyKHz.ToString() + " kHz";
                Lornevia.CommonAndInterfaces.Utility.Logging.MsgLog.LogDebugMessage(strMsg);
            }

        }

        /// <summary>
        /// Always starts with "None", followed by the names matching the frequency and beam code
        /// from the last rebuild.
        /// </summary>
        public List<string> Transducers { get; set; }

        public string ChannelId
        {
            get
            {
                return channelId;
            }
            set
            {
                channelId = value;
            }
        }

        public string Transducer
        {
            get
            {
                return transducer;
            }
            set
            {
                // Plain string equality, so assigning the current value again raises no event.
                // Assigning "None" stores it, and TransducerSelected then reports false.
                if (value != transducer)
                {
                    transducer = value;

                    if (OnInstallationChanged != null)
                        OnInstallationChanged(this, null);
                }

            }
        }

        public double Frequency
        {
            get
            {
                return frequency;
            }
            // Only stores the value. Transducers, bandWidth and both tables keep their values from
            // the last rebuild until FrequencyKHz is set.
            set
            {
                frequency = value;
            }
        }

        public int FrequencyKHz
        {
            get
            {
                return (int)(frequency / 1000.0);
            }
            set
            {
                // The value is in whole kHz, so 38 becomes 38000 before the lists and tables are
                // rebuilt from it.
                frequency = value * 1000;
                UpdateFrequencyDependantArrays(frequency);
            }
        }

        public bool TransducerSelected
        {
            get
            {
                // "None" is compared case-insensitively, matching the placeholder first entry of
                // Transducers.
                if (string.IsNullOrEmpty(this.transducer) || this.transducer.ToUpper() == "NONE")
                    return false;

                return true;
            }
        }

        public bool FrequencyChangeEnabled
        {
            get
            {
                // A case-sensitive substring test, so any Type containing "WBT" allows frequency
                // edits.
                if (transceiver.Type.Contains("WBT"))
                    return true;

                return false;
            }
        }

        public bool TransducerChangeEnabled
        {
            get
            {
                // Because && binds tighter than ||, this returns false only when no transducer is
                // selected and Status is exactly "Busy" or "Prohibited". Once a transducer is
                // selected it returns true for every status, so it can still be changed or set
                // back to "None".
                if ((transceiver.Status == "Busy" && !TransducerSelected)
                    || transceiver.Status == "Prohibited" && !TransducerSelected)
                    return false;

                return true;
            }
        }
    }
}
