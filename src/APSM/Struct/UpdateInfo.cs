/*
 * Carries progress for an update as bindable status text and percentage, each setter raising
 * PropertyChanged with its own property name. A new instance starts with UpdateState true, empty
 * text and 0 percent.
 */
using System.ComponentModel;
using System.Xml.Serialization;
using System.Windows;

namespace Norremex.APSM.Struct
{
    public class UpdateInfo : INotifyPropertyChanged 
    {
        /// <summary>
        /// A plain field, so changing it raises no notification and bindings on it will not
        /// refresh.
        /// </summary>
        public bool UpdateState;
        private string stateText;
        private int statePercent;

        #region INotifyPropertyChanged Members

        public event PropertyChangedEventHandler PropertyChanged;

        public string StateText
        {
            get { return stateText; }
            set
            {
                stateText = value;
                // The event name must match the property name exactly for bound elements to
                // refresh.
                if (PropertyChanged != null) PropertyChanged(this, new PropertyChangedEventArgs("StateText"));
            }

        }
        public int StatePercent
        {
            get { return statePercent; }
            set
            {
                statePercent = value;
                if (PropertyChanged != null) PropertyChanged(this, new PropertyChangedEventArgs("StatePercent"));
            }
        }

        #endregion

        public UpdateInfo()
        {
            this.UpdateState = true;
            this.stateText = "";
            this.statePercent = 0;
        }
    }
}
