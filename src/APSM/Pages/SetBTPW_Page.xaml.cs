/*
 * Page for entering and confirming a new four-digit password that is sent to the device through
 * Global.commProcess.SetPassword. The shared additional frame is shown on construction and on
 * every load, and it is hidden again after a successful send or on cancel.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace Norremex.APSM.Pages
{
    public partial class SetBTPW_Page : Page
    {
        public SetBTPW_Page()
        {
            this.InitializeComponent();

            Global.Config.AdditionalFrameVisibility = Visibility.Visible;
        }

        private void Page_Loaded(object sender, RoutedEventArgs e)
        {
            Log.ToConsole(LogMsgType.Incoming, "SetBTPW Page Loaded");

            // Clears both boxes and the error text on every load, so earlier input does not carry
            // over.
            pwEnterNew.Password = "";
            pwConfirm.Password = "";

            txtEnterFailed.Visibility = Visibility.Collapsed;

            Global.Config.AdditionalFrameVisibility = Visibility.Visible;
        }

        private void btnSetBTPW_OK_Click(object sender, RoutedEventArgs e)
        {
            string newPW = pwEnterNew.Password;
            int PW;
            // The password must be exactly 4 digits and match the confirmation. For example, "0123"
            // is sent as 123.
            if (newPW.Length != 4 ||
                !newPW.Equals(pwConfirm.Password) ||
                !Int32.TryParse(newPW, System.Globalization.NumberStyles.None, null, out PW))
            {
                // NumberStyles.None also rejects signs and spaces, so input such as "+123" or "
                // 123" fails and shows the error text.
                txtEnterFailed.Visibility = Visibility.Visible;
                return;
            }

            txtEnterFailed.Visibility = Visibility.Collapsed;
            Global.commProcess.SetPassword(PW);
            Global.Config.AdditionalFrameVisibility = Visibility.Collapsed;
        }

        private void btnSetBTPW_Cancel_Click(object sender, RoutedEventArgs e)
        {
            Global.Config.AdditionalFrameVisibility = Visibility.Collapsed;
        }
    }
}
