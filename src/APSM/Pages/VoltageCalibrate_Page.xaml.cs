/*
 * Runs a small page in the additional frame where a voltage calibration value is entered and sent
 * to the connected device. The frame is shown or hidden through
 * Global.Config.AdditionalFrameVisibility: the constructor shows it, and a missing connection, a
 * successful send or Cancel hide it. The numeric box starts from the scaled voltage reading held
 * in Global.Informations.
 */
namespace Norremex.APSM.Pages
{
    using System.Windows;
    using System.Windows.Controls;
    using Norremex.APSM.Struct;
    using Norremex.Converters;

    /// <summary>
    /// VoltageCalibrate_Page.xaml 的交互逻辑
    /// </summary>
    public partial class VoltageCalibrate_Page : Page
    {
        public VoltageCalibrate_Page()
        {
            this.InitializeComponent();
            // The frame is made visible on construction, before Page_Loaded checks the connection.
            Global.Config.AdditionalFrameVisibility = Visibility.Visible;
        }
        
        private void Page_Loaded(object sender, RoutedEventArgs e)
        {
            Log.ToConsole(LogMsgType.Incoming, "SetBTPW Page Loaded");

            string title = "";
            string content = Global.xmlDocument.Document.SelectSingleNode("/Lang/Additional/VoltageCalibrate/NeedConnectTip").InnerText;

            // With no comm object or no connection, a tip is shown and the frame is hidden,
            // returning before numVoltage is read or set.
            if (null == Global.commProcess || !Global.Config.OnConnected)
            {
                MessageBox.Show(content, title, MessageBoxButton.OK, MessageBoxImage.Information);
                Global.Config.AdditionalFrameVisibility = Visibility.Collapsed;
                return;
            }
            
            // UIValue is used, so the box shows the scaled voltage rather than the raw stored
            // number.
            this.numVoltage.Value = (decimal)Global.Informations.GetRadioProperty(Norremex.APSM.Struct.Radio.Voltage).UIValue;
        }

        private void btnSetBTPW_OK_Click(object sender, RoutedEventArgs e)
        {
            float value = (float)this.numVoltage.Value;
            // Only a successful send closes the frame; on failure a warning appears and the frame
            // stays open for a retry or Cancel.
            if (Global.commProcess.SendVoltageCalibrate(value))
            {
                Global.Config.AdditionalFrameVisibility = Visibility.Collapsed;
                return;
            }

            string title = "";
            string content = Global.xmlDocument.Document.SelectSingleNode("/Lang/Additional/VoltageCalibrate/FailedTip").InnerText;

            MessageBox.Show(content, title, MessageBoxButton.OK, MessageBoxImage.Warning);            
        }

        private void btnSetBTPW_Cancel_Click(object sender, RoutedEventArgs e)
        {
            Global.Config.AdditionalFrameVisibility = Visibility.Collapsed;
        }
    }
}
