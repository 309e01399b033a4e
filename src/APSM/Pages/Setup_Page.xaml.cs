/*
 * Drives the setup screen. It binds the connection indicators and the APSM button to the shared
 * Global.Config, and it shows the APSM page in a frame chosen from the current setup page number.
 * It also saves APSM parameter data to a file and loads it back. Navigation happens only by
 * writing page numbers into Global.Config, and the bindings react to those values. When a device
 * is connected, saving first asks it for its parameters, and a successful load pushes the restored
 * values to the device and reads them back.
 */
namespace Norremex.APSM.Pages
{
    using System;
    using System.Timers;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Data;
    using Norremex.APSM;
    using Norremex.APSM.Struct;
    using Norremex.Controls;
    using Norremex.Converters;
    using Microsoft.Win32;    
    
    /// <summary>
    /// Setup_Page.xaml 的交互逻辑
    /// </summary>
    /// <exclude/>
    public partial class Setup_Page : System.Windows.Controls.Page
    {
        /// <summary>
        /// One APSM page instance is created with this page and used as the fixed source in the
        /// frame's multibinding, so the same object is shown each time the APSM sub-page is
        /// selected.
        /// </summary>
        private System.Windows.Controls.Page[] page = 
        { 
            new APSM_Page(),
        };

        #region Initializations
        public Setup_Page()
        {
            this.InitializeComponent();
            
            // All these bindings read the shared config, so connection changes and page switches
            // made elsewhere update this page without handlers here; the two text blocks get
            // opposite VisibilityConverter arguments.
            Global.setBinding(flgConnState, FlagLabel.OnSettedProperty, Global.Config, "OnConnected", BindingMode.OneWay);
            Global.setBinding(txtConnected, VisibilityProperty, Global.Config, "OnConnected", BindingMode.OneWay, new VisibilityConverter(true));
            Global.setBinding(txtDisconnected, VisibilityProperty, Global.Config, "OnConnected", BindingMode.OneWay, new VisibilityConverter(false));
            // TwoWay, so the button's in-use state follows Setup_PageNo through ComparedConverter
            // and can also write back to it.
            Global.setBinding(btnSetAPSM, Norremex.Controls.Button.IsInUseProperty, Global.Config, "Setup_PageNo", BindingMode.TwoWay, new ComparedConverter(0, true));
                        
            // SwitchConverter receives the setup page number and the APSM page object together,
            // and its result becomes Setup_Frame's content, so changing Setup_PageNo swaps the
            // frame content with no code here.
            MultiBinding multibinding = new MultiBinding() { Mode = BindingMode.OneWay, Converter = new SwitchConverter() };
            multibinding.Bindings.Add(new Binding("Setup_PageNo") { Source = Global.Config });
            multibinding.Bindings.Add(new Binding() { Source=page[0],  Mode = BindingMode.OneWay });

            Setup_Frame.SetBinding(ContentProperty, multibinding);
        }
        private void Page_Loaded(object sender, RoutedEventArgs e)
        {
            Log.ToConsole(LogMsgType.Incoming, "Setup Page Loaded");
        }
        #endregion
        private void btnMenuHome_Click(object sender, RoutedEventArgs e)
        {
            // Page numbers are kept as floats in Config, so the enum value is cast before storing.
            Global.Config.Main_PageNo = (float)MainFramePage.Home;
        }

        private void btnSetAPSM_Click(object sender, RoutedEventArgs e)
        {
            Log.ToConsole(LogMsgType.Normal, "btnSetAPSM Click ");
            // Selects the APSM sub-page and then makes Setup the main window's current page.
            Global.Config.Setup_PageNo = (float)Setup_FramePage.APSM;
            Global.Config.Main_PageNo = (float)MainFramePage.Setup;
        }

        private void btnSetAPSM_Save_Click(object sender, RoutedEventArgs e)
        {
            Log.ToConsole(LogMsgType.Normal, "btnSetAPSM_Save_Click");
            // While connected, the device is asked for its current parameters, and the backup is
            // taken straight after from whatever Global holds at that moment.
            if (Global.Config.OnConnected)
            {
                Global.commProcess.AskParameters();
            }
            // The bytes are captured before the dialog opens, so the file holds the state at the
            // click even if the user lingers in the dialog.
            byte[] backupData = Global.BackupDatas(DataType.APSMData);
            Microsoft.Win32.SaveFileDialog saveFileDialog = new Microsoft.Win32.SaveFileDialog();
            // The filter string comes from the language XML, so the file types shown follow the
            // loaded language.
            saveFileDialog.Filter = Global.xmlDocument.Document.SelectSingleNode("/Lang/Setup/ASPMFilter").InnerText;
            bool? result = saveFileDialog.ShowDialog();
            if (true == result)
            {
                string strFileFullPath = saveFileDialog.FileName;

                // File.Create replaces an existing file; closing the BinaryWriter in finally also
                // closes the FileStream under it.
                System.IO.FileStream fs = System.IO.File.Create(strFileFullPath);
                System.IO.BinaryWriter bw = new System.IO.BinaryWriter(fs);

                try
                {
                    bw.Write(backupData);
                }
                finally
                {
                    bw.Close();
                }
            }
            // Marked handled whether or not the user saved.
            e.Handled=true;
            
        }

        private void btnSetAPSM_Load_Click(object sender, RoutedEventArgs e)
        {
            Log.ToConsole(LogMsgType.Normal, "btnSetAPSM_Load_Click");
            Microsoft.Win32.OpenFileDialog openFileDialog = new Microsoft.Win32.OpenFileDialog();
            openFileDialog.Filter = Global.xmlDocument.Document.SelectSingleNode("/Lang/Setup/ASPMFilter").InnerText;
            bool? result = openFileDialog.ShowDialog();
            if (true == result)
            {
                string strFileFullPath = openFileDialog.FileName;
                System.IO.FileStream fs = System.IO.File.OpenRead(strFileFullPath);
                System.IO.BinaryReader br = new System.IO.BinaryReader(fs);
                
                byte[] data;
                try
                {
                    // Reads the whole file in one call, sized from the stream length.
                    data = br.ReadBytes((int)fs.Length);
                }
                finally
                {
                    br.Close();
                }

                // The result is a flag set: FileFormatFailed is tested as a bit, while
                // UnSupportedVersion is matched only when it is the entire value.
                FileRecoveryState state = Global.RecoverDatas(DataType.APSMData, data);
                if((state & FileRecoveryState.FileFormatFailed) != 0)
                {                    
                    string title = Global.xmlDocument.Document.SelectSingleNode("/Lang/Setup/FileFormatFailedTip/Title").InnerText;
                    string content = Global.xmlDocument.Document.SelectSingleNode("/Lang/Setup/FileFormatFailedTip/Content").InnerText;
                    
                    MessageBox.Show(content, title, MessageBoxButton.OK, MessageBoxImage.Information);
                    return;
                }
                else if(state == FileRecoveryState.UnSupportedVersion)
                {                    
                    string title = Global.xmlDocument.Document.SelectSingleNode("/Lang/Setup/UnSupportedVersionTip/Title").InnerText;
                    string content = Global.xmlDocument.Document.SelectSingleNode("/Lang/Setup/UnSupportedVersionTip/Content").InnerText;
                    
                    MessageBox.Show(content, title, MessageBoxButton.OK, MessageBoxImage.Information);
                    return;
                }
                else if((null != Global.commProcess) && Global.Config.OnConnected)
                {
                    Global.commProcess.UpdateParameters();
                    Global.commProcess.AskParameters();
                }
                else
                {
                    // Without a connection the restored data is not sent, and the method returns
                    // before marking the event handled.
                    return;
                }
            }
            e.Handled = true;
        }
    }
}
