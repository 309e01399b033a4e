/*
 * Parameter page: eight parameter sliders and a multirotor-type list box are registered with
 * shared Global helpers, and the handlers turn each control's Name into a Struct.Param value with
 * Enum.Parse, so control names must match enum members exactly or the parse throws. Each handler
 * changes local parameter state first and only talks to Global.commProcess when it exists and
 * Global.Config.OnConnected is true. A slider move sends one parameter. A confirmed type change or
 * a reset clears the affected parameters and sends the whole set, and resets then ask for the
 * parameters back.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace Norremex.APSM.Pages
{
    /// <summary>
    /// Interaction logic for APSM_Page3.xaml
    /// </summary>
    public partial class APSM_Page3 : Page
    {
        public APSM_Page3()
        {
            InitializeComponent();
            // Each control's Name is also the Struct.Param key the handlers below parse, so
            // renaming a control in XAML breaks that lookup.
            Global.setParameterSlider(p);
            Global.setParameterSlider(q);
            Global.setParameterSlider(r);
            Global.setParameterSlider(phi);
            Global.setParameterSlider(theta);
            Global.setParameterSlider(psi);
            Global.setParameterSlider(altitude);
            Global.setParameterSlider(GPS_Stop);
            Global.setParameterListBox(MultiRotorType);
        }

        private void Page_Loaded(object sender, RoutedEventArgs e)
        {
            Log.ToConsole(LogMsgType.Incoming, "APSM_Page3 Loaded");
            // Records this page as number 3 in the shared Informations state.
            Global.Informations.Page = 3;
        }

        private void Slider_UserValueChanged(object sender, RoutedEventArgs e)
        {
            Slider slider = (Slider)sender;
            Struct.Param param = (Struct.Param)Enum.Parse(typeof(Struct.Param), slider.Name);
            // Logged before the connection checks, so moves are traced even while offline, when
            // nothing is sent.
            Log.ToConsole(LogMsgType.Outgoing, "Slider_UserValueChanged " + slider.Name + " : " + slider.Value);

            if (Global.commProcess == null)
                return;
            if (!Global.Config.OnConnected)
                return;

            // Sends only the parameter named by this slider, not the full set.
            Global.commProcess.UpdateParameter(param);
        }

        private void ListBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ListBox listbox = (ListBox)sender;
            Struct.Param param = (Struct.Param)Enum.Parse(typeof(Struct.Param), listbox.Name);

            // Runs on every selection change, connected or not: the rotor type is applied and all
            // eight parameters are cleared before any connection check.
            Global.Informations.setMultiRotorType();
            Global.Informations.GetParameterProperty(Struct.Param.p).Clear();
            Global.Informations.GetParameterProperty(Struct.Param.q).Clear();
            Global.Informations.GetParameterProperty(Struct.Param.r).Clear();
            Global.Informations.GetParameterProperty(Struct.Param.phi).Clear();
            Global.Informations.GetParameterProperty(Struct.Param.theta).Clear();
            Global.Informations.GetParameterProperty(Struct.Param.psi).Clear();
            Global.Informations.GetParameterProperty(Struct.Param.altitude).Clear();
            Global.Informations.GetParameterProperty(Struct.Param.GPS_Stop).Clear();

            if (Global.commProcess == null)
                return;
            if (!Global.Config.OnConnected)
                return;

            // SelectedValue must be a boxed float or the unboxing cast throws; events where the
            // list box value and the stored UIValue disagree send nothing.
            if ((float)listbox.SelectedValue != Global.Informations.GetParameterProperty(param).UIValue)
                return;

            Log.ToConsole(LogMsgType.Outgoing, "ListBox_SelectionChanged " + listbox.Name + " : " + listbox.SelectedValue);
            // Sends the whole parameter set rather than only the type, since every gain was
            // cleared above.
            Global.commProcess.UpdateParameters();     
        }

        private void ListBoxItem_Selected(object sender, RoutedEventArgs e)
        {
            Norremex.Controls.ListBoxItem listboxitem = (Norremex.Controls.ListBoxItem)sender;
            // The parameter comes from the parent list box's Name; Parent must be a ListBox or the
            // cast throws.
            Struct.Param param = (Struct.Param)Enum.Parse(typeof(Struct.Param), ((ListBox)listboxitem.Parent).Name);

            // Without a communication object the selection goes through with no confirmation.
            if (Global.commProcess == null)
                return;

            // Reselecting the value already stored needs no confirmation.
            if ((float)listboxitem.Value == Global.Informations.GetParameterProperty(param).UIValue)
                return;

            // Prompt text comes from the language XML; a missing node makes SelectSingleNode
            // return null and InnerText throw.
            string caption = Global.xmlDocument.Document.SelectSingleNode("/Lang/APSM_3/MultiRotorType/Tip/Title").InnerText;
            string messageBoxText = Global.xmlDocument.Document.SelectSingleNode("/Lang/APSM_3/MultiRotorType/Tip/Content").InnerText;
            MessageBoxResult result = MessageBox.Show(messageBoxText, caption, MessageBoxButton.YesNo);
            switch (result)
            {
                case MessageBoxResult.Yes:
                    listboxitem.IsSelected = true;
                    break;
                // Any answer other than Yes undoes the selection and marks the event handled so it
                // goes no further up the element tree.
                default:
                    listboxitem.IsSelected = false;
                    e.Handled = true;
                    break;
            }            
        }

        private void Manual_Reset_Click(object sender, RoutedEventArgs e)
        {
            Log.ToConsole(LogMsgType.Normal, "btn Manual Reset Click ");
            string caption = Global.xmlDocument.Document.SelectSingleNode("/Lang/APSM_3/Gain/Manual/ResetTip/Title").InnerText;
            string messageBoxText = Global.xmlDocument.Document.SelectSingleNode("/Lang/APSM_3/Gain/Manual/ResetTip/Content").InnerText;
            MessageBoxResult result = MessageBox.Show(messageBoxText, caption, MessageBoxButton.YesNo, MessageBoxImage.Warning);
            // Only an explicit No cancels; any other result goes on to the reset.
            if (result == MessageBoxResult.No)
                return;

            // Only p, q and r are cleared here; Attitude_Reset_Click clears the other five.
            Global.Informations.GetParameterProperty(Struct.Param.p).Clear();
            Global.Informations.GetParameterProperty(Struct.Param.q).Clear();
            Global.Informations.GetParameterProperty(Struct.Param.r).Clear();

            if (Global.commProcess == null)
                return;
            if (!Global.Config.OnConnected)
                return;

            // The cleared values are sent before the request, so the reply follows the reset.
            Global.commProcess.UpdateParameters();
            Global.commProcess.AskParameters();
        }
        private void Attitude_Reset_Click(object sender, RoutedEventArgs e)
        {
            Log.ToConsole(LogMsgType.Normal, "btn Attitude Reset Click ");
            string caption = Global.xmlDocument.Document.SelectSingleNode("/Lang/APSM_3/Gain/Attitude/ResetTip/Title").InnerText;
            string messageBoxText = Global.xmlDocument.Document.SelectSingleNode("/Lang/APSM_3/Gain/Attitude/ResetTip/Content").InnerText;
            MessageBoxResult result = MessageBox.Show(messageBoxText, caption, MessageBoxButton.YesNo, MessageBoxImage.Warning);
            if (result == MessageBoxResult.No)
                return;

            // These five are cleared locally even when offline; only the send and request below
            // need a connection.
            Global.Informations.GetParameterProperty(Struct.Param.phi).Clear();
            Global.Informations.GetParameterProperty(Struct.Param.theta).Clear();
            Global.Informations.GetParameterProperty(Struct.Param.psi).Clear();
            Global.Informations.GetParameterProperty(Struct.Param.altitude).Clear();
            Global.Informations.GetParameterProperty(Struct.Param.GPS_Stop).Clear();

            if (Global.commProcess == null)
                return;
            if (!Global.Config.OnConnected)
                return;

            Global.commProcess.UpdateParameters();
            Global.commProcess.AskParameters();
        }
    }
}
