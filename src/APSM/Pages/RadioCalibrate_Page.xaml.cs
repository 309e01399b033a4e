/*
 * Radio calibration page driven by a byte State dependency property. The start button's visibility
 * is bound to State through a converter built for NEED_CONNECT, and the finish button's through
 * one built for CALIBRATE. Loading resets State and, without a live connection, shows a localized
 * tip and collapses the additional frame. Start sends a start command and moves to CALIBRATE.
 * Finish sends a finish command, reports a failed send, then ends in NOT_EXIST with the frame
 * collapsed. Cancel collapses the frame and, only if connected, resets State and sends a cancel
 * command.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Norremex.Converters;

namespace Norremex.APSM.Pages
{
    /// <summary>
    /// Interaction logic for RadioCalibrate_Page.xaml
    /// </summary>

    public partial class RadioCalibrate_Page : Page
    {
        /// <summary>
        /// Registered without metadata, so State is byte 0 until the constructor assigns it; the
        /// button bindings read this value.
        /// </summary>
        public static readonly DependencyProperty StateProperty = DependencyProperty.Register(
            "State", typeof(Byte), typeof(RadioCalibrate_Page));
        public byte State
        {
            get { return (byte)GetValue(StateProperty); }
            set { SetValue(StateProperty, value); }
        }

        public RadioCalibrate_Page()
        {
            InitializeComponent();
            State = (byte)RADIOCALIBRATE_TYPE.NEED_CONNECT;

            Global.setRadioSlider(Aileron);
            Global.setRadioSlider(Elevator);
            Global.setRadioSlider(Throttle);
            Global.setRadioSlider(Rudder);

            // Visibility follows State one-way, and the converter is given NEED_CONNECT as its
            // reference state.
            Global.setBinding(btnStart, UIElement.VisibilityProperty, this, "State", System.Windows.Data.BindingMode.OneWay,
                    new VisibilityConverter((byte)RADIOCALIBRATE_TYPE.NEED_CONNECT));
            Global.setBinding(btnFinish, UIElement.VisibilityProperty, this, "State", System.Windows.Data.BindingMode.OneWay,
                new VisibilityConverter((byte)RADIOCALIBRATE_TYPE.CALIBRATE));

            // The frame is shown as soon as the page is built; an offline load and the finish and
            // cancel handlers collapse it again.
            Global.Config.AdditionalFrameVisibility = Visibility.Visible;
        }
        private void Page_Loaded(object sender, RoutedEventArgs e)
        {
            Log.ToConsole(LogMsgType.Incoming, "RadioCalibrate Page Loaded");
            State = (byte)RADIOCALIBRATE_TYPE.NEED_CONNECT;
            string caption = "";
            string messageBoxText = Global.xmlDocument.Document.SelectSingleNode("/Lang/Additional/RadioCalibrate/NeedConnectTip").InnerText; // RadioCalibrate should be Connected
            if (Global.commProcess == null || !Global.Config.OnConnected)
            {
                MessageBox.Show(messageBoxText, caption, MessageBoxButton.OK, MessageBoxImage.Information);
                Global.Config.AdditionalFrameVisibility = Visibility.Collapsed;
            }            
        }       
        private void btnStartCalibrate_Click(object sender, RoutedEventArgs e)
        {
            if (Global.commProcess == null || !Global.Config.OnConnected)
                return;
            // State moves to CALIBRATE whatever SendRadioCalibrate returns.
            Global.commProcess.SendRadioCalibrate(Communication.RadioCalibrate.Start);
            State = (byte)RADIOCALIBRATE_TYPE.CALIBRATE;
        }
        private void btnFinishCalibrate_Click(object sender, RoutedEventArgs e)
        {
            if (Global.commProcess == null || !Global.Config.OnConnected)
                return;
            // A false return only shows a message; the state change and collapse below still
            // happen.
            if (!Global.commProcess.SendRadioCalibrate(Communication.RadioCalibrate.Finish))
                MessageBox.Show("Error!! Please Try Again", "", MessageBoxButton.OK, MessageBoxImage.Information);
            State = (byte)RADIOCALIBRATE_TYPE.NOT_EXIST;
            Global.Config.AdditionalFrameVisibility = Visibility.Collapsed;
        }
        private void btnCancelCalibrate_Click(object sender, RoutedEventArgs e)
        {
            // Collapsed before the connection check, so cancelling hides the frame even while
            // offline.
            Global.Config.AdditionalFrameVisibility = Visibility.Collapsed;
            if (Global.commProcess == null || !Global.Config.OnConnected)
                return;
            State = (byte)RADIOCALIBRATE_TYPE.NEED_CONNECT;
            Global.commProcess.SendRadioCalibrate(Communication.RadioCalibrate.Cancel);
        }
    }
}
