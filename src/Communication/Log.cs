using System;

namespace Norremex.Communication
{
    public enum LogMsgType { Normal, Incoming, Outgoing, Warning, Error }

    /// <summary>
    /// Writes the program's trace lines to the console. Nothing is written while LogState is false.
    /// </summary>
    public static class Log
    {
        public static bool LogState = true;

        public static void ToConsole(LogMsgType msgtype, string msg)
        {
            ToConsole(msgtype, msg, true);
        }

        public static void ToConsole(LogMsgType msgtype, string msg, bool newLine)
        {
            if (!LogState) return;
            string text = DateTime.Now.ToString("HH:mm:ss.fff") + " [" + msgtype + "] " + msg;
            if (newLine) Console.WriteLine(text);
            else Console.Write(text);
        }
    }
}
