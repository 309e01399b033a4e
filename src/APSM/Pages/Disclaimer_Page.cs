/*
 * Shows a disclaimer whose button turns off ShowDisclaimer for good, calls the callback supplied
 * at construction, then sets the main page number to Home. Loading it records page 0.
 */
using System.Windows;
using System.Windows.Controls;
using Norremex.Controls;

namespace Norremex.APSM.Pages
{
    /// <summary>
    /// Interaction logic for Disclaimer_Page.xaml
    /// </summary>
    public partial class Disclaimer_Page : Page
    {
        public DisclaimerDelegateDefine GoDelegateObj;
        public delegate void DisclaimerDelegateDefine();

        public Disclaimer_Page(DisclaimerDelegateDefine GoDelegateObj)
        {
            InitializeComponent();
            this.GoDelegateObj = GoDelegateObj;
        }

        void Page_Loaded(object sender, RoutedEventArgs e)
        {
            Log.ToConsole(LogMsgType.Incoming, "Disclaimer Page Loaded");
            Global.Informations.Page = 0;
        }

        private void btnDisclaimer_Click(object sender, RoutedEventArgs e)
        {
            Properties.Settings.Default.ShowDisclaimer = false;
            // Saving keeps the setting in user settings, so later runs see ShowDisclaimer false.
            Properties.Settings.Default.Save();
            
            // Called without a null check, so a page built with null throws here.
            GoDelegateObj();

            Global.Config.Main_PageNo = (float)MainFramePage.Home;
        }
    }
}
