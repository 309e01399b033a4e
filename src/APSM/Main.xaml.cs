/*
 * Runs the main window's page switching and the device connection cycle. The main frame shows one
 * of three pages, chosen by Config.Main_PageNo through a multi-binding. After loading, the window
 * either shows the disclaimer page or calls loseConnected, which resets state and starts a
 * one-second search timer. Each tick either launches comPortExist on a worker thread to open the
 * first matching serial device and set ConnState, or, once ConnState is true, runs
 * InformationVerify on the UI thread. A verified device stops the search and starts a 120 ms
 * polling timer, while loseConnected and DeviceRemove, handed to the Communicator, restart the
 * cycle.
 */
using System;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using System.Windows.Data;
using System.Management;
using Norremex;
using Norremex.Communication;

namespace Norremex.APSM
{
    /// <summary>
    /// Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        /// <summary>
        /// Latest serial connection. comPortExist replaces it on the worker thread, and
        /// loseConnected or a failed verification closes it.
        /// </summary>
        Communicator comm;

        Page[] page;

        /// <summary>
        /// comPortExist sets this to true on the search thread once a port opens and
        /// Global.commProcess exists; SearchDeviceTimer_Tick reads it to choose between verifying
        /// the device and searching again.
        /// </summary>
        bool ConnState = false; //控制連線狀態

        DispatcherTimer SearchDeviceTimer;
        DispatcherTimer CommunicatorTimer;

        /// <summary>
        /// Kept so each search round can build a fresh Thread from the same entry point, because a
        /// Thread that has finished cannot be started again.
        /// </summary>
        ThreadStart SearchDeviceThreadStart;
        Thread SearchDeviceThread;

        private void bdrWindowTitle_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            this.DragMove();
        }

        private void btnClose_Click(object sender, RoutedEventArgs e)
        {
            this.Close();
        }

        private void btnMaximize_Click(object sender, RoutedEventArgs e)
        {
            this.WindowState = (this.WindowState == WindowState.Maximized) ? System.Windows.WindowState.Normal : System.Windows.WindowState.Maximized;
        }

        private void btnMinimize_Click(object sender, RoutedEventArgs e)
        {
            this.WindowState = System.Windows.WindowState.Minimized;
        }

        #region Window Event Handler
        public MainWindow()
        {
            Global.xmlDocument = (XmlDataProvider)this.FindResource("xmlLanguageProvider");
            new Norremex.Languages.CulturesHelper();
            InitializeComponent();
            Log.LogState = false;

            // The disclaimer page receives loseConnected so that it can start the connection cycle
            // itself.
            page = new Page[]{ new Norremex.APSM.Pages.Disclaimer_Page(this.loseConnected)
                             , new Norremex.APSM.Pages.Home_Page()
                             , new Norremex.APSM.Pages.Setup_Page()
            };

            Global.setBinding(txtSwVersion, TextBlock.TextProperty, Global.Informations, "SwVersion", BindingMode.OneWay, new Norremex.Converters.ToVersionConverter("V"));

            // The SwitchConverter receives Main_PageNo followed by the three pages in array order,
            // and its result becomes Main_Frame's content, so the order of these bindings matters.
            MultiBinding multiBinding = new MultiBinding()
            {
                 Mode      = BindingMode.OneWay
                ,Converter = new Norremex.Converters.SwitchConverter()
            };
            multiBinding.Bindings.Add(new System.Windows.Data.Binding("Main_PageNo") { Source = Norremex.Global.Config });
            multiBinding.Bindings.Add(new System.Windows.Data.Binding() { Source = page[0], Mode = BindingMode.OneWay });
            multiBinding.Bindings.Add(new System.Windows.Data.Binding() { Source = page[1], Mode = BindingMode.OneWay });
            multiBinding.Bindings.Add(new System.Windows.Data.Binding() { Source = page[2], Mode = BindingMode.OneWay });
            Main_Frame.SetBinding(Frame.ContentProperty, multiBinding);

            Global.setBinding(Additional_Frame, Frame.VisibilityProperty, Global.Config, "AdditionalFrameVisibility", BindingMode.OneWay);
            Additional_Frame.Content = new Norremex.APSM.Pages.Additional_Page();


            // Home is the default page; Window_Loaded may switch to the disclaimer afterwards.
            Norremex.Global.Config.Main_PageNo = (float)MainFramePage.Home;

            SearchDeviceTimer = new DispatcherTimer();
            // Searches for the device once a second.
            SearchDeviceTimer.Interval = new TimeSpan(0, 0, 0, 0, 1000);
            SearchDeviceTimer.Tick += new EventHandler(SearchDeviceTimer_Tick);
            SearchDeviceThreadStart = new ThreadStart(this.comPortExist);
            // Created but not started, so the first tick sees IsAlive as false and starts a new
            // thread.
            SearchDeviceThread = new Thread(SearchDeviceThreadStart);

            CommunicatorTimer = new DispatcherTimer();
            // Polls device data every 120 ms while connected.
            CommunicatorTimer.Interval = new TimeSpan(0, 0, 0, 0, 120);
            CommunicatorTimer.Tick += new EventHandler(CommunicatorTimer_Tick);
        }

        private void Window_ContentRendered(object sender, EventArgs e)
        {
            Norremex.Communication.Log.ToConsole(Norremex.Communication.LogMsgType.Normal, "************* 開始運行 ************* at Window_ContentRendered");
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            Norremex.Communication.Log.ToConsole(Norremex.Communication.LogMsgType.Normal, "************* 開始運行 ************* at Window_Loaded");
            // When ShowDisclaimer is set (its default is True), the search does not start here;
            // the disclaimer page holds loseConnected for that purpose.
            if (Norremex.APSM.Properties.Settings.Default.ShowDisclaimer)
            {
                Norremex.Global.Config.Main_PageNo = (float)MainFramePage.Disclaimer;
            }
            else
            {
                this.loseConnected();
            }
        }
        #endregion

        #region Search Device
        /// <summary>
        /// 計時器輪訓, 查詢是否連接到裝置
        /// </summary>
        public void SearchDeviceTimer_Tick(Object sender, EventArgs e)
        {
            Norremex.Communication.Log.ToConsole(Norremex.Communication.LogMsgType.Incoming, "搜尋計時器觸發");

            // A true value means the last worker thread opened a port, so the device is now
            // checked on the UI thread.
            if (ConnState == true)
            {
                Norremex.Communication.Log.ToConsole(Norremex.Communication.LogMsgType.Incoming, "搜尋到裝置並連接成功");
                // 連接到裝置後: 確認裝置內容
                if (InformationVerify())
                {
                    SearchDeviceTimer.Stop(); // 以連接好裝置, 停止搜尋器
                }
                else
                {
                    // 裝置內容驗證失敗, 搜尋器繼續搜尋裝置
                    ConnState = false;
                    // With ConnState false and the port closed, the next tick starts a fresh
                    // search thread.
                    if (comm != null) comm.Close();
                }
            }
            else // 搜尋到裝置失敗
            {
                Norremex.Communication.Log.ToConsole(Norremex.Communication.LogMsgType.Incoming, "準備判斷上一個搜尋是否結束");

                // 搜尋上一次的 COM Port 是否已完成
                if (SearchDeviceThread.IsAlive || SearchDeviceThread.ThreadState.Equals(ThreadState.Running))
                {
                    Norremex.Communication.Log.ToConsole(Norremex.Communication.LogMsgType.Incoming, "上一個時間點的搜尋持續中");
                }
                else
                {
                    Norremex.Communication.Log.ToConsole(Norremex.Communication.LogMsgType.Incoming, "上一個搜尋是否結束, 開始新的搜尋");
                    SearchDeviceThread = new Thread(SearchDeviceThreadStart);
                    SearchDeviceThread.Start();
                }
            }
        }

        public void CommunicatorTimer_Tick(Object sender, EventArgs e)
        {
            // Radios are requested on every tick; flight info is requested only while
            // Informations.Page is 8, a value the pages set in their Loaded handlers (APSM_Page5
            // sets 5).
            Norremex.Global.commProcess.AskRadios();

            if (Norremex.Global.Informations.Page == 8)
            {
                Norremex.Global.commProcess.AskFlightInfo();
            }
        }

        private void SearchStart()
        {
            // Returns early if a search is already running, so repeated loseConnected calls do not
            // reset ConnState in the middle of a search.
            if (SearchDeviceTimer.IsEnabled) return;

            ConnState = false;

            SearchDeviceTimer.Start();
        }
        #endregion

        #region Connect, Disconnect
        /// <summary>
        /// 連接/搜尋裝置
        /// </summary>
        public void loseConnected()
        {
            // Cleared first, so a search tick cannot verify a connection that is being torn down.
            ConnState = false;

            Norremex.Communication.Log.ToConsole(Norremex.Communication.LogMsgType.Normal, "loseConnected");
            // 判斷 Page 是否為連線上的 Page, 然後將該 Page 跳轉到 Home 首頁
            if (Norremex.Global.Config.OnConnected)
            {
                // Only a session that was connected is moved back to Home with the additional
                // frame hidden; otherwise the current page, such as the disclaimer, stays as it
                // is.
                Norremex.Global.Config.Main_PageNo = (float)MainFramePage.Home;
                Norremex.Global.Config.AdditionalFrameVisibility = Visibility.Collapsed;
                Norremex.Global.Config.OnConnected = false;
            }
            else
            {
                Norremex.Communication.Log.ToConsole(Norremex.Communication.LogMsgType.Error, "EEEEEEEEEEEOOOOOO");
            }
            
            // 停止資訊更新執行緒
            this.CommunicatorTimer.Stop();

            // 清除裝置連線, 若是存在的話
            if (comm != null)
            {
                // 強制裝置被清空
                comm.Close();
            }

            // Drops the previous device's data before the next search.
            Norremex.Global.Informations.Clear();

            // Always ends by restarting the search.
            SearchProcess();
        }

        public void SearchProcess()
        {
            // 更新介面顯示
            Norremex.Global.Config.NeedUpdatePanelVisibility = Visibility.Collapsed;
            Norremex.Global.Config.UpdateFailedPanelVisibility = Visibility.Collapsed;

            // Only the searching panel stays visible during a search; InformationVerify swaps it
            // for the firmware version panel on success.
            Norremex.Global.Config.SearchingPanelVisibility = Visibility.Visible;

            Norremex.Global.Config.FwVersionPanelVisibility = Visibility.Collapsed;

            Norremex.Communication.Log.ToConsole(Norremex.Communication.LogMsgType.Incoming, "SearchProcess pass");
            // 借由計時器重複搜尋是否連線到裝置
            this.SearchStart();
        }

        /// <summary>
        /// Returns true only when the device reports Application mode, its firmware check passes
        /// and its parameters are read. Every other outcome returns false, which makes the search
        /// tick close the port and search again.
        /// </summary>
        public bool InformationVerify()
        {
            // 判斷是否裝置為 boot mode
            Norremex.Communication.BootState state = Global.commProcess.AskBootState();
            // In Boot mode a reset to Application is sent, yet the method still returns false at
            // the end. A later search round then picks up the restarted device.
            if (state == Norremex.Communication.BootState.Boot)
            {
                // 在 Boot 模式下, 要求轉換到 Application
                bool? sendResetResult = Global.commProcess.SendReset(Norremex.Communication.BootState.Application);
                if (sendResetResult == null) return false;
            }
            else if (state == Norremex.Communication.BootState.Application)
            {
                // Both null (the version request failed) and false (a mismatch) fail verification.
                bool? checkFirmwareResult = checkFWVersion();
                if (checkFirmwareResult == null) return false;
                if (checkFirmwareResult == false) return false;

                // 驗證資料有效性: 是成功地從裝置讀取資料
                if (Global.commProcess.AskParameters())
                {
                    // 更新介面顯示
                    if (Norremex.Global.Config.Main_PageNo != (float)MainFramePage.Home)
                    {
                        Norremex.Global.Config.Main_PageNo = (float)MainFramePage.Home;
                    }
                    Norremex.Global.Config.OnConnected = true;
                    Norremex.Global.Config.SearchingPanelVisibility = Visibility.Collapsed;
                    Norremex.Global.Config.FwVersionPanelVisibility = Visibility.Visible;

                    // 啟動裝置資訊讀取
                    this.CommunicatorTimer.Start();

                    // Polling has started only after parameters were loaded.
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Three-valued result: null when the version request fails, true when the first elements
        /// of SwVersion and FwVersion are equal, and false otherwise. Versions that differ only
        /// after the first element therefore still pass.
        /// </summary>
        public bool? checkFWVersion()
        {
            // 取得 版本
            if (!Global.commProcess.AskVersion()) return null;
            if (Norremex.Global.Informations.SwVersion[0] == Norremex.Global.Informations.FwVersion[0]) return true;
            Norremex.Communication.Log.ToConsole(Norremex.Communication.LogMsgType.Warning, "版本不符");
            return false;
        }
        #region Searching COM Port
        /// <summary>
        /// 搜尋確認 COM Port 是否存在
        /// </summary>
        public void comPortExist()
        {
            // 輸出到主控台
            Norremex.Communication.Log.ToConsole(Norremex.Communication.LogMsgType.Normal, "搜尋執行緒啟動");

            // 搜尋 USB VID
            SerialDevice[] serialDevices = Communicator.findSerialDevices(Norremex.Global.Informations.UsbID);
            // With no device found, the thread ends with ConnState false and the next tick starts
            // another search.
            if (serialDevices.Length == 0) 
            {
                ConnState = false;
                Norremex.Communication.Log.ToConsole(Norremex.Communication.LogMsgType.Warning, "沒有搜尋到裝置");
                return; 
            }

            // 連接到裝置
            comm = new Norremex.Communication.Communicator(serialDevices[0].PortName, this.loseConnected, this.DeviceRemove);
            if (!comm.Open())
            {
                // 連線失敗
                Norremex.Communication.Log.ToConsole(Norremex.Communication.LogMsgType.Error, "有裝置卻無法開啟 COM Port");
                // ConnState stays false, so the search repeats on the next tick.
                return;
            }
            // A new CommunicationProcess wraps each opened connection. It is assigned before
            // ConnState becomes true, so the verifying tick finds it ready.
            Norremex.Global.commProcess = new Norremex.Communication.CommunicationProcess(comm);
            ConnState = true;
        }
        #endregion
        #endregion

        #region DeviceWatcher
        /// <summary>
        /// 設備監控
        /// </summary>
        public void DeviceRemove(object sender, EventArrivedEventArgs e)
        {
            // Removal is handled like any other connection loss: the UI is reset and the search
            // restarts.
            Norremex.Communication.Log.ToConsole(Norremex.Communication.LogMsgType.Warning, "偵測到拔除裝置...");
            this.loseConnected();
        }
        #endregion
    }
}
