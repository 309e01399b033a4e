/*
 * Holds connection, page-number and panel-visibility state for WPF data binding. Each property
 * setter stores the value and then raises PropertyChanged with the property's name, so bound views
 * refresh. The event fires on every set, even when the new value equals the old one.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace Norremex.APSM.Struct
{
    /// <summary>
    /// Configuration
    /// </summary>
    class Configuration : INotifyPropertyChanged
    {
        /// <summary>
        /// This is null until something subscribes, and each setter checks for null before raising
        /// it.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// This field starts Collapsed through its initializer; the searching, need-update and
        /// update-failed panels get their start values in the constructor.
        /// </summary>
        private Visibility additionalFrameVisibility = Visibility.Collapsed;

        private bool onConnected;

        public bool OnConnected
        {
            get { return onConnected; }
            // The string passed to PropertyChangedEventArgs must match the property name exactly,
            // or bindings on OnConnected do not update.
            set { onConnected = value; if (this.PropertyChanged != null) this.PropertyChanged(this, new PropertyChangedEventArgs("OnConnected")); }
        }

        /// <summary>
        /// The three page numbers start at 0 and are floats; nothing here restricts their range.
        /// </summary>
        private float _Main_PageNo;

        public float Main_PageNo
        {
            get { return _Main_PageNo; }
            set { _Main_PageNo = value;  if (this.PropertyChanged != null) this.PropertyChanged(this, new PropertyChangedEventArgs("Main_PageNo")); }
        }

        private float _Setup_PageNo;

        public float Setup_PageNo
        {
            get { return _Setup_PageNo; }
            set { _Setup_PageNo = value; if (this.PropertyChanged != null) this.PropertyChanged(this, new PropertyChangedEventArgs("Setup_PageNo")); }
        }

        private float _APSM_PageNo;

        public float APSM_PageNo
        {
            get { return _APSM_PageNo; }
            set { _APSM_PageNo = value; if (this.PropertyChanged != null) this.PropertyChanged(this, new PropertyChangedEventArgs("APSM_PageNo")); }
        }

        public Visibility AdditionalFrameVisibility
        {
            get { return additionalFrameVisibility; }
            set { additionalFrameVisibility = value; if (this.PropertyChanged != null) this.PropertyChanged(this, new PropertyChangedEventArgs("AdditionalFrameVisibility")); }
        }


        /// <summary>
        /// This field has no initializer, so its start value comes from the constructor.
        /// </summary>
        private Visibility searchingPanelVisibility;

        public Visibility SearchingPanelVisibility
        {
            get { return searchingPanelVisibility; }
            set { searchingPanelVisibility = value; if (this.PropertyChanged != null) this.PropertyChanged(this, new PropertyChangedEventArgs("SearchingPanelVisibility")); }
        }

        private Visibility fwVersionPanelVisibility;

        public Visibility FwVersionPanelVisibility
        {
            get { return fwVersionPanelVisibility; }
            set { fwVersionPanelVisibility = value; if (this.PropertyChanged != null) this.PropertyChanged(this, new PropertyChangedEventArgs("FwVersionPanelVisibility")); }
        }

        private Visibility needUpdatePanelVisibility;

        public Visibility NeedUpdatePanelVisibility
        {
            get { return needUpdatePanelVisibility; }
            set { needUpdatePanelVisibility = value; if (this.PropertyChanged != null) this.PropertyChanged(this, new PropertyChangedEventArgs("NeedUpdatePanelVisibility")); }
        }

        private Visibility updateFailedPanelVisibility;

        public Visibility UpdateFailedPanelVisibility
        {
            get { return updateFailedPanelVisibility; }
            set { updateFailedPanelVisibility = value; if (this.PropertyChanged != null) this.PropertyChanged(this, new PropertyChangedEventArgs("UpdateFailedPanelVisibility")); }
        }


        /// <summary>
        /// fwVersionPanelVisibility is not set here, so it keeps default(Visibility), which is
        /// Visible. The searching, need-update and update-failed panels start Collapsed, and
        /// onConnected starts false.
        /// </summary>
        public Configuration()
        {
            this.searchingPanelVisibility = Visibility.Collapsed;
            this.needUpdatePanelVisibility = Visibility.Collapsed;
            this.updateFailedPanelVisibility = Visibility.Collapsed;
        }
    }
    
}
