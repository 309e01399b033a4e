/*
 * Sends unhandled exceptions to the console log: the constructor subscribes to the WPF
 * dispatcher's unhandled-exception event and to the AppDomain's, and each handler writes the
 * exception as an error through Log.ToConsole. Only the dispatcher handler marks its exception
 * handled, so a UI-thread failure is logged and the app keeps running.
 */
using System;
using System.Windows;

namespace Norremex.APSM
{
    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    public partial class App : Application
    {
        public App():base()
        {
            this.DispatcherUnhandledException += new System.Windows.Threading.DispatcherUnhandledExceptionEventHandler(App_DispatcherUnhandledException);
            AppDomain.CurrentDomain.UnhandledException+=new UnhandledExceptionEventHandler(CurrentDomain_UnhandledException);
        }
        private void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            try
            {
                // Only thrown Exception instances are logged; any other thrown object passes
                // through silently.
                if (e.ExceptionObject is Exception)
                {
                    Log.ToConsole(LogMsgType.Error, "CurrentDomain_UnhandledException : " + e.ExceptionObject);
                }
            }
            catch (Exception ex)
            {
                Log.ToConsole(LogMsgType.Error, "CurrentDomain_UnhandledException catch : " + ex);
            }
        }

        void App_DispatcherUnhandledException(object sender, System.Windows.Threading.DispatcherUnhandledExceptionEventArgs e)
        {
            try
            {
                Log.ToConsole(LogMsgType.Error, "App_DispatcherUnhandledException : " + e.Exception);
                // Without this, WPF treats the UI-thread exception as fatal after logging.
                e.Handled = true;
            }
            catch (Exception ex)
            {
                Log.ToConsole(LogMsgType.Error, "App_DispatcherUnhandledException catch : " + ex);
            }
        }
    }
}
