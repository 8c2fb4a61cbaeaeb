using System.ComponentModel;

namespace Lornevia.FormsAndControls.CommonWpfForms.OnOffMonitor
{
    /// <summary>
    /// A lamp that is lit or unlit, telling the view when that changes.
    /// </summary>
    public class TruLampState : ITruLampState, INotifyPropertyChanged
    {
        private bool isOn;

        public event PropertyChangedEventHandler PropertyChanged;

        public bool IsOn
        {
            get
            {
                return this.isOn;
            }
            set
            {
                this.isOn = value;

                if (PropertyChanged != null)
                {
                    PropertyChanged(this, new PropertyChangedEventArgs("IsOn"));
                }
            }
        }
    }
}
