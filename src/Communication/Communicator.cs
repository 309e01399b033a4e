/*
 * Wraps a serial port set to 115200 baud and 8 data bits, together with a WMI watcher that reports
 * removal of the device bound to that port. Callers find ports with findSerialDevices, build a
 * Communicator with a failure callback and a removal handler, call Open, then exchange packets
 * through CMD. CMD frames a SendPacket, writes it, and reads bytes into a ReturnPacket until the
 * packet reports completion, trying up to three times. When the port fails or the attempts run
 * out, CMD invokes the callback and returns null. Close stops the watcher and closes the port.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO.Ports;
using System.Management;

#region [記錄井]
namespace Norremex.Communication {
	#region Class Communicator
	class Communicator {
		#region Class Communicator • 欄位定義區
	//---宣告delegate---
		public delegate void CommunicatorDelegateDefine();

	//---宣告事件---
		public CommunicatorDelegateDefine commDelegateObj;
        private SerialPort Comport = new SerialPort();
        /// <summary>
        /// The constructor creates this watcher without starting it. Open starts it, Close stops
        /// it, and its query is rebuilt whenever PortName changes.
        /// </summary>
        private ManagementEventWatcher removal;

	//---宣告變數---

		#endregion
		#region Class Communicator • 內部工具區		
        public string PortName {
            get {
                return this.Comport.PortName;
            }
            set {
                this.Comport.PortName = value;
                // The removal watcher follows the port, so that its device is the one reported.
                removal.Query = RemovalQuery(value);
            }
        }
        public bool IsOpen {
            get { return this.Comport.IsOpen; }
        }
        /// <summary>
        /// 列舉出設備
        /// </summary>
        /// <returns></returns>
        public static SerialDevice[] findSerialDevices(){
            return findSerialDevices(new string[] { "" });
        }
        /// <summary>
        /// 列舉出設備
        /// </summary>
        /// <param name="deviceIDs"></param>
        /// <returns></returns>
		public static SerialDevice[] findSerialDevices(string[] deviceIDs) {

            List<SerialDevice> deviceList = new List<SerialDevice>();

            String[] portNames = System.IO.Ports.SerialPort.GetPortNames();// 找到可用之port

            ManagementScope scope = new ManagementScope(@"\\.\ROOT\cimv2");
            // deviceIDs must hold at least one entry, because the first entry is read
            // unconditionally. With the IDs A and B, the condition becomes DeviceID LIKE '%A%' OR
            // DeviceID LIKE '%B%'.
            string deviceIDCondition = String.Concat("DeviceID LIKE '%", EscapeWql(deviceIDs[0]), "%'");
            for (int i = 1; i < deviceIDs.Length; i++) {
                deviceIDCondition = String.Concat(deviceIDCondition, " OR DeviceID LIKE '%", EscapeWql(deviceIDs[i]), "%'");
            }
            // The Name filter keeps only entries whose name ends in a parenthesised COM port,
            // which the port-name match below relies on.
            ObjectQuery queryCondition = new ObjectQuery(String.Concat("SELECT * FROM Win32_PnPEntity WHERE Name LIKE '%(COM%)' AND ( ", deviceIDCondition, " )"));
            ManagementObjectSearcher searcher = new ManagementObjectSearcher(scope, queryCondition);
            ManagementObjectCollection collection = searcher.Get();     // 确定USB search
            if (portNames != null && collection != null) {
                foreach (var device in collection) {
                    if (device["Name"] != null) {
                        foreach (string portName in portNames) {
                            // Matching with the parentheses stops COM3 from matching a device
                            // named "...(COM31)". The break adds each device at most once.
                            if (device["Name"].ToString().Contains("(" + portName + ")")) {
                                Log.ToConsole(LogMsgType.Normal, " portName " + device["Name"] + " " + portName + " >>  " + device["DeviceID"]);
                                deviceList.Add(new SerialDevice(portName, device["Name"].ToString()));
                                break;
                            }
                        }
                    }
                    device.Dispose();
                }
                collection.Dispose();
            }
            searcher.Dispose();

            return deviceList.ToArray();

		}
        private static WqlEventQuery RemovalQuery(string portName) {
            // Polls every two seconds for deleted PnP entities whose name ends with the port in
            // parentheses, for example '%(COM3)' for COM3.
            return new WqlEventQuery("__InstanceDeletionEvent", TimeSpan.FromSeconds(2), "TargetInstance ISA 'Win32_PnPEntity' AND TargetInstance.Name LIKE '%(" + EscapeWql(portName) + ")'");
        }
        private static string EscapeWql(string value) {
            if (value == null) {
                return value;
            }
            // Backslashes are doubled before quotes are escaped, so the backslash added for a
            // quote is not doubled again and a quote cannot close the WQL string literal. A null
            // value passes through, and String.Concat treats it as empty.
            return value.Replace("\\", "\\\\").Replace("'", "\\'");
        }
		#endregion
		/// <summary>
		/// 開啟與已設定之設備通訊
		/// </summary>
		/// <param name="PortName">指定通訊對象</param>
        public Communicator(string PortName, CommunicatorDelegateDefine commDelegateObj, EventArrivedEventHandler DeviceRemoveEvent):this(new SerialPort(PortName),commDelegateObj,DeviceRemoveEvent) {
		}
        /// <summary>
        /// Only the baud rate and data bits are set here; every other setting keeps the
        /// SerialPort's existing value. The removal handler is attached now, but no events arrive
        /// until Open starts the watcher.
        /// </summary>
        public Communicator(SerialPort Comport, CommunicatorDelegateDefine commDelegateObj, EventArrivedEventHandler DeviceRemoveEvent) {
            this.Comport = Comport;
			this.Comport.BaudRate = 115200; // BaudRate
			this.Comport.DataBits = 8; // DataBits
            this.commDelegateObj = commDelegateObj;

            //取得繫結到comport的USB設備移除時發生的事件
            removal = new ManagementEventWatcher(RemovalQuery(Comport.PortName));
            removal.EventArrived += DeviceRemoveEvent;
		}
		/// Open
		/// 功能說明 : 開啟與已設定之設備通訊
		/// </summary>
		public bool Open() {
			Log.ToConsole(LogMsgType.Normal, "***** 開啟comport *****");
			// An already open port returns false without touching the watcher or the buffers.
			if (this.Comport.IsOpen) {
				Log.ToConsole(LogMsgType.Warning, "開啟comport: 早已開啟!!!!");
				return false;
			}
			try {
				this.Comport.Open();
                Log.ToConsole(LogMsgType.Normal, "開始啟用偵測裝置移除事件");
                // The watcher starts only after the port opens, so an Open that fails on the port
                // never starts it.
                removal.Start();
                Log.ToConsole(LogMsgType.Normal, "啟用偵測裝置移除事件");
				// Discarding both buffers keeps leftover bytes from being read as the first reply.
				Comport.DiscardOutBuffer();
				Comport.DiscardInBuffer();
				Log.ToConsole(LogMsgType.Normal, "***** 開啟comport完成 *****");
				return true;
			} catch (Exception ex) {
				Log.ToConsole(LogMsgType.Error, "開啟comport失敗: " + ex.Message + "\n" + ex.StackTrace);
				try {
					// Close stops the watcher and closes the port if it had opened; Open still
					// returns false.
					this.Close();
				} catch (Exception) {
                    Log.ToConsole(LogMsgType.Normal, "Exception at Communicator.Open()");
				}
			}
			return false;
		}
		/// Close
		///功能說明 : 關閉啟通訊通道
		/// </summary>
		public void Close() {
			Log.ToConsole(LogMsgType.Normal, "***** 關閉comport *****");
			try {
                // The watcher is stopped even when the port was never open. Only IOException is
                // caught, so other exceptions reach the caller.
                removal.Stop();
                Log.ToConsole(LogMsgType.Normal, "停用偵測裝置移除事件");
                if (Comport == null || !Comport.IsOpen) {
					Log.ToConsole(LogMsgType.Warning, "關閉comport: 根本沒開啟!!!!");
					return;
				}
				Comport.Close();
				Log.ToConsole(LogMsgType.Normal, "***** 關閉comport完成 *****");
			} catch (System.IO.IOException ex) {
				Log.ToConsole(LogMsgType.Error, "關閉comport失敗: " + ex.Message);
			}
		}
	#region Class Communicator • Send and Receive
		/// <summary>
		/// Send
		/// 功能說明 : 傳送資料
		/// </summary>
		public byte[] CMD(Command command) {
			return CMD(command, new byte[]{});
		}
		public byte[] CMD(Command command, byte[] tData) {
			// tData must not be null, since its Length is read here. CMD(command) passes an empty
			// array instead.
			return CMD(command, tData,0,tData.Length);
		}
		public byte[] CMD(Command command, byte[] tData, int offset, int count) {
            int i;
            SendPacket sendPacket;
            ReturnPacket receivePacket;
            byte[] returnData;
            // Each attempt rebuilds the packet and sends it again.
            for (i = 0; i < 3; i++) { //無回應就試3次 
                try {
                    sendPacket = new SendPacket(command, tData, offset, count);
                    Log.ToConsole(LogMsgType.Outgoing, "傳送 " + command + " >> " + sendPacket );

                    SendThroughSerialPort(sendPacket);
                    Log.ToConsole(LogMsgType.Outgoing, "完成",false);

                    receivePacket = ReceiveThroughSerialPort(command);
                    Log.ToConsole(LogMsgType.Outgoing, "回應 " + command + " >> " + receivePacket);
                    Log.ToConsole(LogMsgType.Outgoing, "-------------------------------------------------------------------");

				    returnData = receivePacket.Data;
                } catch (System.IO.IOException ex) {
                    Log.ToConsole(LogMsgType.Error, "傳送詢問: " + command + " 時，返回IOException: " + ex.Message);
                    this.commDelegateObj();
                    return null;
                } catch (System.InvalidOperationException ex) {
                    Log.ToConsole(LogMsgType.Error, "傳送詢問: " + command + " 時，返回InvalidOperationException: " + ex.Message);
                    this.commDelegateObj();
                    return null;
                } catch (PacketFormatException ex) {
                    Log.ToConsole(LogMsgType.Error, "傳送詢問: " + command + " 時，返回PacketFormatException: " + ex.Message);
                    continue;
                } catch (TimeoutException ex) {
                    Log.ToConsole(LogMsgType.Error, "傳送詢問: " + command + " 時，返回TimeoutException: " + ex.Message);
                    continue;
                } catch (Exception ex) {
                    Log.ToConsole(LogMsgType.Error, "傳送詢問: " + command + " 時，返回 Exception: " + ex.Message);
                    continue;
                }
                return returnData;
            }
            // This is reached only after all three attempts have failed.
            this.commDelegateObj();
            return null;
		}
		/// Send
		/// 功能說明 : 傳送資料
		/// </summary>
		private void SendThroughSerialPort(SendPacket sendPacket) {
            // A write that cannot finish within 1000 ms throws TimeoutException, which CMD
            // retries.
            Comport.WriteTimeout = 1000;
			byte[] data = sendPacket.Packet;
			Comport.Write(data, 0, data.Length);
		}
        private ReturnPacket ReceiveThroughSerialPort(Command command) {
            // The 2000 ms timeout applies to each ReadByte call, so a whole reply can take longer
            // as long as bytes keep arriving.
            Comport.ReadTimeout = 2000;

            ReturnPacket receivePacket = new ReturnPacket(command);
            while (receivePacket.Add((byte)Comport.ReadByte())) ;
			return receivePacket;
		}
		#endregion
	#region Class Communicator • 儲存機
		#endregion
	#region Class Communicator • 事件
	#endregion
	#region Class Communicator • 主要程式
	#endregion
	#region Class Communicator • 其他系列副程式
	
		#endregion
	}
	#endregion
}
#endregion
