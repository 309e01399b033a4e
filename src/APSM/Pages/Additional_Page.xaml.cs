using System.Windows.Controls;

namespace Norremex.APSM.Pages
{
    /// <summary>
    /// The page over the main frame that holds the radio calibration, voltage calibration and
    /// Bluetooth password pages. MainWindow makes the one instance; each page shown here makes the
    /// frame visible itself, and collapses it to close.
    /// </summary>
    public partial class Additional_Page : Page
    {
        private static Additional_Page instance;

        public Additional_Page()
        {
            InitializeComponent();
            instance = this;
        }

        public static void ShowBTPW()
        {
            instance.Additional_Frame.Navigate(new SetBTPW_Page());
        }

        public static void ShowRadioCalibrate()
        {
            instance.Additional_Frame.Navigate(new RadioCalibrate_Page());
        }

        public static void ShowVoltageCalibrate()
        {
            instance.Additional_Frame.Navigate(new VoltageCalibrate_Page());
        }
    }
}
