/*
 * Page with no controls wired in code; on load it only logs and sets the shared page number to 0.
 */
using System.Windows;
using System.Windows.Controls;

namespace Norremex.APSM.Pages
{
    /// <summary>
    /// Interaction logic for APSM_PageX.xaml
    /// </summary>
    public partial class APSM_PageX : Page
    {
        public APSM_PageX()
        {
            InitializeComponent();
        }

        private void Page_Loaded(object sender, RoutedEventArgs e)
        {
            Log.ToConsole(LogMsgType.Incoming, "APSM_PageX Loaded");
            Global.Informations.Page = 0;
        }
    }
}
