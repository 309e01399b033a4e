/*
 * Wraps each device request in a method that sends a command through the shared Communicator and
 * checks the byte reply, treating null as no reply. Read requests decode the payload and store it
 * in Global.Informations. Write requests take values from there, encode them, and send them
 * through Update. Most single-byte replies use 1 for success. Methods returning bool? separate
 * three outcomes: null for no or malformed reply, true for accepted, false for refused.
 */
using System;

namespace Norremex.Communication
{
    /// <summary>
    ///     Application process layer.
    /// </summary>
    internal class CommunicationProcess
    {
        #region Delegation

        public DelegateDefine DelegateObj;

        /// <summary>
        /// Every request goes through this communicator, which is set once in the constructor.
        /// </summary>
        private readonly Communicator comm;

        #endregion
        public CommunicationProcess(Communicator comm)
        {
            this.comm = comm;
        }

        public CommunicationProcess(Communicator comm, DelegateDefine DelegateObj)
        {
            this.comm = comm;
            this.DelegateObj = DelegateObj;
        }

        public BootState AskBootState()
        {
            // Expects a one-byte reply, which is cast straight to BootState; no reply or any other
            // length yields BootState.NULL instead of throwing.
            var tBootState = comm.CMD(Command.AskBootState);
            if (tBootState == null) return BootState.NULL;
            if (tBootState.Length == 1)
                return (BootState) tBootState[0];
            return BootState.NULL;
        }

        public bool AskVersion()
        {
            var tVersion = comm.CMD(Command.AskVersions);
            if (tVersion == null) return false;
            if (tVersion.Length != 4) return false;
            // Reply layout: bytes 0–1 are one 16-bit number read in machine byte order, and bytes
            // 2 and 3 are single numbers stored in reverse so byte 3 comes first. On a
            // little-endian machine the reply {45, 0, 1, 2} becomes {2, 1, 45}, which
            // ToVersionConverter with prefix "V" shows as "V2.1.45".
            Global.Informations.FwVersion = new int[]
            {
                tVersion[3], tVersion[2], BitConverter.ToInt16(tVersion, 0)
            };
            return true;
        }

        public bool? SendReset(BootState bootState)
        {
            // The boot state goes out as its single byte value, and a reply byte of 1 means the
            // device accepted it.
            var tReset = comm.CMD(Command.Reset, new[] {(byte) bootState});
            if (tReset == null || tReset.Length != 1) return null;
            if (tReset[0] == 1)
            {
                // The link is closed after an accepted reset and before true is returned, so any
                // later request runs on a closed communicator.
                comm.Close();
                return true;
            }
            Log.ToConsole(LogMsgType.Error, "Failed for Reset To " + bootState + "; at Norremex.CommunicationProcess.SendReset");
            return false;
        }

        public bool SetBinarySize(int size)
        {
            // The size goes out as the four bytes from BitConverter.GetBytes in machine byte
            // order; the one-byte reply is 1 when accepted.
            var tReturn = comm.CMD(Command.WriteSizeBin, BitConverter.GetBytes(size));
            if (tReturn == null)
                return false;
            if (tReturn.Length != 1)
            {
                Log.ToConsole(LogMsgType.Error, "Return Data Length Failed : " + tReturn.Length + " ; at Norremex.APSM.CommunicationProcess.AskPacketSize");
                return false;
            }
            if (tReturn[0] == 1)
                return true;
            else
                Log.ToConsole(LogMsgType.Error, "Failed to set Binary Size; at Norremex.APSM.CommunicationProcess.SetBinarySize");
            return false;
        }

        /// <summary>
        /// Returns -1 when there is no reply or it is not two bytes long. Otherwise the two reply
        /// bytes are read as a 16-bit value.
        /// </summary>
        public short AskPacketSize()
        {
            var tPktSize = comm.CMD(Command.ReadPacketSize);
            if (tPktSize == null) return -1;
            if (tPktSize.Length != 2)
            {
                Log.ToConsole(LogMsgType.Error, "Return Data Length Failed : " + tPktSize.Length + " ; at Norremex.APSM.CommunicationProcess.AskPacketSize");
                return -1;
            }
            // On a little-endian machine the reply {0x00, 0x01} reads as 256.
            return BitConverter.ToInt16(tPktSize, 0);
        }

        public bool SendBinary(byte[] tdata, int offset, int count)
        {
            // Offset and count are passed unchanged to CMD, so only that slice of tdata is sent;
            // they are not checked here.
            var tReturn = comm.CMD(Command.WriteBinaryData, tdata, offset, count);
            if (tReturn == null)return false;
            if (tReturn.Length != 1)
            {
                Log.ToConsole(LogMsgType.Error, "Return Data Length Failed : " + tReturn.Length + " ; at Norremex.APSM.CommunicationProcess.SendBinary");
                return false;
            }
            if (tReturn[0] == 1)
                return true;
            else
                Log.ToConsole(LogMsgType.Error, "Failed to send firmware birary data; at Norremex.APSM.CommunicationProcess.SendBinary");
            return false;
        }

        public bool? SendFactoryReset()
        {
            // Unlike SendReset, an accepted factory reset does not close the connection.
            var tReset = comm.CMD(Command.FactoryReset);
            if (tReset == null || tReset.Length != 1) return null;
            if (tReset[0] == 1)
                return true;
            else
                Log.ToConsole(LogMsgType.Error, "Failed for Factory Reset; at Norremex.CommunicationProcess.SendReset");
            return false;
        }

        public bool? SetPassword(int password)
        {
            // The password goes out as the four bytes of the int. False means the device answered
            // with something other than 1.
            var tReturn = comm.CMD(Command.SetPassword, BitConverter.GetBytes(password));
            if (tReturn == null || tReturn.Length != 1)return null;
            if (tReturn[0] == 1)
                return true;
            Log.ToConsole(LogMsgType.Error, "Failed To SetPassword; at Norremex.CommunicationProcess.SetPassword");
            return false;
        }

        public bool? CheckPassword(int password)
        {
            // Uses the same encoding as SetPassword; a rejected password gives false and is logged
            // as an error.
            var tReturn = comm.CMD(Command.CheckPassword, BitConverter.GetBytes(password));
            if (tReturn == null || tReturn.Length != 1)return null;
            if (tReturn[0] == 1)
                return true;
            Log.ToConsole(LogMsgType.Error, "Failed To CheckPassword; at Norremex.CommunicationProcess.CheckPassword");
            return false;
        }

        public bool AskRadios()
        {
            // Asks for one page of radio values, identified by SourceID and Page as they stand in
            // Global.Informations when the call is made.
            var bPara = new[]
            {
                Global.Informations.SourceID, Global.Informations.Page
            };
            var Buffer = comm.CMD(Command.AskPageRadios, bPara);
            if (Buffer == null) return false;
            // The reply is decoded as 16-bit values and must hold exactly RadioLength of them, or
            // nothing is stored; the logged length counts bytes, not values.
            var tRadios = Converter.ByteArrayToShortArray(Buffer);
            if (tRadios.Length != Global.Informations.RadioLength)
            {
                Log.ToConsole(LogMsgType.Error,"Return Data Length Failed : " + Buffer.Length + " ; at Norremex.CommunicationProcess.AskRadios");
                return false;
            }
            return Global.Informations.SetAllRadioValue(tRadios);
        }

        public bool Update(Command command, byte[] tData)
        {
            // This is the shared write path for UpdateParameters and UpdateParameter. It expects
            // one status byte, 1 meaning success, and logs any other status with its value.
            var tResp = comm.CMD(command, tData);
            if (tResp == null) return false;
            if(tResp.Length != 1)
            {
                Log.ToConsole(LogMsgType.Error, "Return Data Length Failed : " + tResp.Length +" ; at Norremex.CommunicationProcess.Update , Command : "+command);
                return false;
            }
            if (tResp[0] == 1)
                return true;
            Log.ToConsole(LogMsgType.Error, "Error code = " + tResp[0] + ". at Norremex.CommunicationProcess.Update");
            return false;
        }

        public bool AskParameters()
        {
            var Buffer = comm.CMD(Command.AskParameters);
            if (Buffer == null)
                return false;
            // The reply is decoded to floats, and SetAllParameterValue runs only when the count
            // equals ParameterLength, so a wrong-sized reply leaves the stored parameters as they
            // were.
            float[] tParameters = Converter.ByteArrayToFloatArray(Buffer);
            if (tParameters.Length != Global.Informations.ParameterLength)
            {
                Log.ToConsole(LogMsgType.Error, "Return Data Length Failed : " + Buffer.Length+" ; at Norremex.APSM.CommunicationProcess.AskParameters");
                return false;
            }
            return Global.Informations.SetAllParameterValue(tParameters);
        }

        public bool UpdateParameters()
        {
            // Sends the whole parameter set in the order GetAllParameterValue returns it.
            var bPara = Global.Informations.GetAllParameterValue();
            var Buffer = Converter.FloatArrayToByteArray(bPara);
            return Update(Command.UpdateParameters, Buffer);
        }

        public bool UpdateParameter(APSM.Struct.Param param)
        {
            // Two floats are sent: the parameter's enum number converted to float, then its
            // current value from Global.Informations, so that value must be set there before this
            // call.
            var bPara = new[]
            {
                (float) param,
                Global.Informations.GetParameterValue(param)
            };
            byte[] Buffer = Converter.FloatArrayToByteArray(bPara);
            return Update(Command.UpdateParameter, Buffer);
        }
        
        public bool SendRadioCalibrate(RadioCalibrate CalibrateState)
        {
            // The calibration stage goes out as one byte. Unlike the bool? methods, no reply and a
            // refusal both return false, and only the refusal is logged.
            var tReturn = comm.CMD(Command.CalibrateRadio, new[] { (byte)CalibrateState });
            if (tReturn == null || tReturn.Length != 1) return false;
            if (tReturn[0] == 1)
                return true;
            else
                Log.ToConsole(LogMsgType.Error, "Failed to "+CalibrateState+" Calibrate; at NorreMex.APSM.CommunicationProcess.SendRadioCalibrate");
            return false;
        }
        public bool SendMotorTest(MotorTest motorTestState)
        {
            // Uses the same one-byte request and status handling as SendRadioCalibrate.
            var tReturn = comm.CMD(Command.MotorTest, new[] { (byte)motorTestState });
            if (tReturn == null || tReturn.Length != 1)
                return false;
            if (tReturn[0] == 1)
                return true;
            else
                Log.ToConsole(LogMsgType.Error, "Failed to SendMotorTest; at NorreMex.APSM.CommunicationProcess.SendMotorTest");
            return false;
        }

        public bool SendVoltageCalibrate(float voltage)
        {
            // The voltage is sent as a one-element float array encoded by Converter.
            var tReturn = comm.CMD(Command.VoltageCalibrate, Converter.FloatArrayToByteArray(new float[] { voltage }));
            if (tReturn == null || tReturn.Length != 1)
                return false;
            if (tReturn[0] == 1)
                return true;
            else
                Log.ToConsole(LogMsgType.Error, "Failed to SendVoltageCalibrate; at NorreMex.APSM.CommunicationProcess.SendVoltageCalibrate");
            return false;
        }

        public bool AskFlightInfo()
        {
            var Buffer = comm.CMD(Command.AskFlightInfo);
            if (Buffer == null)
                return false;
            // The reply is decoded to ints and stored only when their count equals
            // FlightInfoLength.
            int[] tFlightInfo = Converter.ByteArrayToIntArray(Buffer);
            if (tFlightInfo.Length != Global.Informations.FlightInfoLength)
            {
                Log.ToConsole(LogMsgType.Error, "Return Data Length Failed : " + Buffer.Length + " ; at Norremex.CommunicationProcess.AskFlightInfo");
                return false;
            }
            return Global.Informations.SetAllFlightInfoValue(tFlightInfo);
        }

        #region Delegate Defind

        public delegate void DelegateDefine();
        #endregion
    }
}
