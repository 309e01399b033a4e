/*
 * Holds the in-memory model of one device: a fixed table of flight parameters, receiver channel
 * values and flight status values. The constructor fills each slot with a Property or
 * RadioProperty built from preset arguments. Callers read or write single slots through
 * enum-indexed getters and setters, or whole blocks through the SetAll methods, which accept only
 * arrays of exactly 66, 20 or 10 entries and skip slots the constructor left null.
 * setMultiRotorType reads the RotorPosition parameter and passes it as an index to eight per-rotor
 * parameters, so it should run after RotorPosition holds the wanted value. Only FwVersion raises
 * PropertyChanged.
 */
using System;
using System.ComponentModel;
using System.Linq;

namespace Norremex.APSM.Struct
{
    public class Informations : INotifyPropertyChanged
    {
        /** 裝置USB識別碼，目前僅有一款 **/
        string[] usbID = new string[] { @"USB\VID_2A58&PID_00AA" };

        /// <summary>
        /// Returns the stored array itself, so a caller that changes an element changes the list
        /// this object keeps; it holds a single entry.
        /// </summary>
        public string[] UsbID { get { return usbID; } }

        /// <summary>
        /// Fixed at 0xAA on every read; nothing in this class can change it.
        /// </summary>
        public byte DeviceID { get { return 0xAA; } }

        /// <summary>
        /// SourceID and Page are plain public fields that start at 0; no code in this class reads
        /// or writes them after construction.
        /// </summary>
        public byte SourceID = 0;

        public byte Page = 0;

        /** 軟體版本號 **/
        int[] _SwVersion = new int[] { 2, 1, 45 };

        /// <summary>
        /// Starts as 2, 1, 45; unlike FwVersion, assigning a new array raises no PropertyChanged,
        /// so bound views are not told of the change.
        /// </summary>
        public int[] SwVersion
        {
            get { return _SwVersion; }
            set { _SwVersion = value; }
        }

        /** 韌體版本號 **/
        int[] _FwVersion = new int[3];

        /// <summary>
        /// Starts as three zeros until a caller assigns the version the device reports.
        /// </summary>
        public int[] FwVersion
        {
            get { return _FwVersion; }
            set
            {
                _FwVersion = value;
                // The event fires only when a whole new array is assigned; writing into an element
                // of the array the getter returned changes the value without notice. The null
                // check skips raising when there are no subscribers.
                if (PropertyChanged != null)
                    PropertyChanged(this, new PropertyChangedEventArgs("FwVersion"));
            }
        }

        /// <summary>
        /// Sizes the parameters array and is the exact length SetAllParameterValue demands; any
        /// slot the constructor does not fill stays null.
        /// </summary>
        public int ParameterLength { get { return 66; } }

        /// <summary>
        /// Sizes the radios array and is the exact length SetAllRadioValue accepts.
        /// </summary>
        public int RadioLength { get { return 20; } }

        /// <summary>
        /// Sizes the flightInfo array and is the exact length SetAllFlightInfoValue accepts; only
        /// eight of its ten slots receive an object below.
        /// </summary>
        public int FlightInfoLength { get { return 10; } }

        /** 飛行參數物件 **/
        readonly Property[] parameters;

        /** 接收機物件 **/
        readonly RadioProperty[] radios;

        /** 飛行狀態 **/
        readonly RadioProperty[] flightInfo;

        /// <summary>
        /// Returns the live array, so callers see and can change the same RadioProperty objects the
        /// SetAll and Get methods use.
        /// </summary>
        public RadioProperty[] Radios { get { return radios; } }

        /** 接收機映射方向 **/
        Radio[] radioMapping;

        /// <summary>
        /// Same array object on every read, so entries changed through this getter stay changed for
        /// all later readers.
        /// </summary>
        public Radio[] RadioMapping { get { return radioMapping; } }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Builds every table in a fixed order; an enum member whose integer value falls outside
        /// 0–65, 0–19 or 0–9 for its table would make this constructor throw
        /// IndexOutOfRangeException.
        /// </summary>
        public Informations()
        {
            /** 飛行參數 **/
            parameters = new Property[ParameterLength];
            //set00 - 飛行器基本設定
            parameters[(int)Param.FlightCtrl] = new Property(0, 1, 0, 1, 0);
            parameters[(int)Param.FlightCtrlFreq] = new Property(300, 600, 600, 1, 0);
            parameters[(int)Param.VehicleConfig] = new Property(0, 6, 0, 1, 0);
            parameters[(int)Param.MotorMount] = new Property(0, 2, 0, 1, 0);
            parameters[(int)Param.SensorLocation] = new Property(1, 2, 2, 1, 0);
            parameters[(int)Param.LocatingFix] = new Property(3, 5, 3, 1, 0);
            parameters[(int)Param.MotorSpinDirection] = new Property(1, 3, 2, 1, 0);
            parameters[(int)Param.BaseConfig] = new Property(1, 3, 3, 1, 0);

            //set01 
            parameters[(int)Param.FlightFunc_1_PropStay] = new Property(-1, 1, 1, 1, 0);
            parameters[(int)Param.FlightFunc_2_PropDirection] = new Property(-1, 1, 1, 1, 0);
            parameters[(int)Param.FlightFunc_4_IntrferHome] = new Property(-1, 1, 1, 1, 0);
            parameters[(int)Param.FlightFunc_3_VarifyError] = new Property(-1, 1, 1, 1, 0);

            //default[ rotor 0 | rotor 1 | rotor 2 | rotor 3 ]
            parameters[(int)Param.RotorPosition] = new Property(0, 5, 0, 1, 0);
            // These eight parameters get a four-element array instead of one number;
            // setMultiRotorType later passes the same rotor-type index to each of them.
            parameters[(int)Param.Rotor] = new Property(0, 100, new float[] { 30.0f, 30.0f, 30.0f, 30.0f }, 1, 0);
            parameters[(int)Param.Pitch] = new Property(0, 100, new float[] { 30.0f, 30.0f, 30.0f, 30.0f }, 1, 0);
            parameters[(int)Param.Elevation] = new Property(0, 100, new float[] { 45.0f, 45.0f, 45.0f, 45.0f }, 1, 0);
            parameters[(int)Param.Azimuth] = new Property(0, 100, new float[] { 30.0f, 30.0f, 30.0f, 30.0f }, 1, 0);
            parameters[(int)Param.Distance] = new Property(0, 100, new float[] { 30.0f, 30.0f, 30.0f, 30.0f }, 1, 0);
            parameters[(int)Param.Angle] = new Property(0, 100, new float[] { 45.0f, 45.0f, 45.0f, 45.0f }, 1, 0);
            parameters[(int)Param.RotorTimeConstant] = new Property(0, 100, new float[] { 20.0f, 20.0f, 20.0f, 20.0f }, 1, 0);
            parameters[(int)Param.MotorTimeConstant] = new Property(0, 100, new float[] { 0.0f, 0.0f, 0.0f, 0.0f }, 1, 0);

            //set02 -不統一，有機型選項與一般機型
            parameters[(int)Param.RotorPosition] = new Property(0, 5, 0, 1, 0);
            parameters[(int)Param.PSI] = new Property(-180.0f, 180.0f, 0, 1, 0);
            parameters[(int)Param.Lat] = new Property(-300.0f, 300.0f, -170, 1, 0);
            parameters[(int)Param.Lon] = new Property(-300, 300, 0, 1, 0);
            parameters[(int)Param.Radii] = new Property(-300, 300, -40, 1, 0);
            parameters[(int)Param.Ts] = new Property(3, 6, 6, 1, 0);
            parameters[(int)Param.RP] = new Property(0, 1, 1, 1, 0);
            parameters[(int)Param.TC] = new Property(3.55f, 3.7f, 3.625f, 1, 0);
            parameters[(int)Param.Y] = new Property(0, 1, 1, 1, 0);
            parameters[(int)Param.DP] = new Property(3.55f, 3.7f, 3.6f, 1, 0);
            parameters[(int)Param.DI] = new Property(0, 1, 0, 1, 0);
            parameters[(int)Param.DD] = new Property(0, 1, 0, 1, 0);
            parameters[(int)Param.TV] = new Property(0, 1, 1, 1, 0);
            parameters[(int)Param.I] = new Property(30.0f, 120.0f, 90, 1, 0);
            parameters[(int)Param.Takeoff] = new Property(-8.0f, 7.0f, 0, 1, 0);
            parameters[(int)Param.RatedPower] = new Property(-8.0f, 7.0f, 0, 1, 0);
            parameters[(int)Param.MaxCurrent] = new Property(0f, 1f, 0, 1, 0);
            parameters[(int)Param.TByVelocity_1] = new Property(3.5f, 3.75f, 3.7f, 1, 0);
            parameters[(int)Param.TByVelocity_2] = new Property(0, 1, 0, 1, 0);
            parameters[(int)Param.UprightAngleThreshold] = new Property(5, 10, 5, 1, 0);
            parameters[(int)Param.ManualTilt2ndCutoff] = new Property(0, 1, 0, 1, 0);
            parameters[(int)Param.TargetHeight] = new Property(0, 10000, 0, 1, 0);
            parameters[(int)Param.HeightKalman] = new Property(0, 1, 0, 1, 0);
            parameters[(int)Param.PullingPitchAngleTime] = new Property(0, 1000, 120, 1, 0);
            parameters[(int)Param.PullingYawFrequency] = new Property(0, 1000, 0, 1, 0);
            parameters[(int)Param.TrimPSI] = new Property(9, 14, 9, 1, 0);
            parameters[(int)Param.TrimSpin] = new Property(9, 14, 10, 1, 0);
            parameters[(int)Param.TrimMotorNeutral] = new Property(9, 14, 11, 1, 0);
            parameters[(int)Param.TrimMotorOutput] = new Property(9, 14, 12, 1, 0);
            parameters[(int)Param.Circular] = new Property(9, 14, 13, 1, 0);
            parameters[(int)Param.Alarm] = new Property(9, 14, 14, 1, 0);
            parameters[(int)Param.IQCE] = new Property(0, 1, 0, 1, 0);
            parameters[(int)Param.MinOutputForMode00] = new Property(-5.0f, 5.0f, 0, 1, 0);
            parameters[(int)Param.RotorSpeedSelectorResolution] = new Property(30, 700, 700, 1, 0);
            parameters[(int)Param.SetID1] = new Property(0, 0, 0, 1, 0);
            parameters[(int)Param.SetID2] = new Property(0, 0, 0, 1, 0);
            parameters[(int)Param.RadioReversed] = new Property(0, 1, 0, 1, 0);
            parameters[(int)Param.PrimaryOffset0] = new Property(0, 0, 0, 1, 0);
            parameters[(int)Param.PrimaryOffset1] = new Property(0, 0, 0, 1, 0);
            parameters[(int)Param.PrimaryOffset2] = new Property(0, 0, 0, 1, 0);
            parameters[(int)Param.SecondaryOffset0] = new Property(0, 0, 0, 1, 0);
            parameters[(int)Param.SecondaryOffset1] = new Property(0, 0, 0, 1, 0);
            parameters[(int)Param.SecondaryOffset2] = new Property(0, 0, 0, 1, 0);
            parameters[(int)Param.EncoderOffset0] = new Property(0, 0, 0, 1, 0);
            parameters[(int)Param.EncoderOffset1] = new Property(0, 0, 0, 1, 0);
            parameters[(int)Param.EncoderOffset2] = new Property(0, 0, 0, 1, 0);

            /** 接收機資料 **/
            radios = new RadioProperty[RadioLength];
            // Each receiver slot is indexed by its Radio value, so the order in the Radio enum
            // decides where a value from SetAllRadioValue lands.
            radios[(int)Radio.R0] = new RadioProperty(-380, 380, 0, 3.8f, 0);
            radios[(int)Radio.Aileron] = new RadioProperty(-400, 400, 0, 4, 0);
            radios[(int)Radio.Elevator] = new RadioProperty(-400, 400, 0, -4, 0);
            radios[(int)Radio.Throttle] = new RadioProperty(-400, 400, 0, 4, 0);
            radios[(int)Radio.Rudder] = new RadioProperty(-400, 400, 0, 4, 0);
            radios[(int)Radio.FlightMode] = new RadioProperty(-400, 400, -400, 4, 0);
            radios[(int)Radio.Home] = new RadioProperty(-400, 600, -400, 4, 0);
            radios[(int)Radio.SmartMode] = new RadioProperty(-400, 400, -400, 4, 0);
            radios[(int)Radio.LandingGear] = new RadioProperty(-400, 400, -400, 4, 0);
            radios[(int)Radio.R9] = new RadioProperty(-380, 380, 0, 3.8f, 0);
            radios[(int)Radio.R10] = new RadioProperty(-380, 380, 0, 3.8f, 0);
            radios[(int)Radio.R11] = new RadioProperty(-380, 380, 0, 3.8f, 0);
            radios[(int)Radio.R12] = new RadioProperty(-380, 380, 0, 3.8f, 0);
            radios[(int)Radio.R13] = new RadioProperty(-380, 380, 0, 3.8f, 0);
            radios[(int)Radio.R14] = new RadioProperty(-380, 380, 0, 3.8f, 0);
            radios[(int)Radio.R15] = new RadioProperty(-380, 380, 0, 3.8f, 0);
            radios[(int)Radio.R16] = new RadioProperty(-380, 380, 0, 3.8f, 0);
            radios[(int)Radio.R17] = new RadioProperty(-380, 380, 0, 3.8f, 0);
            radios[(int)Radio.R18] = new RadioProperty(-380, 380, 0, 3.8f, 0);
            // BatteryVoltage lives in this table but has no entry in radioMapping below.
            radios[(int)Radio.BatteryVoltage] = new RadioProperty(1, 255, 0, 10, 0);

            // Slots indexed by FlightInfo values; this order has to match the order of the int
            // array given to SetAllFlightInfoValue.
            flightInfo = new RadioProperty[FlightInfoLength];
            flightInfo[(int)FlightInfo.BattVoltage] = new RadioProperty(0, 400, 0, 1, 0);
            flightInfo[(int)FlightInfo.Connected] = new RadioProperty(0, 1, 0, 1, 0);
            flightInfo[(int)FlightInfo.ControlMode] = new RadioProperty(1, 5, 2, 1, 0);

            flightInfo[(int)FlightInfo.PFDName1] = new RadioProperty(-400, 400, 0, 10, 0);
            flightInfo[(int)FlightInfo.PFDName2] = new RadioProperty(-400, 400, 0, 10, 0);
            flightInfo[(int)FlightInfo.PFDName3] = new RadioProperty(-400, 400, 0, 10, 0);

            flightInfo[(int)FlightInfo.PFDName4] = new RadioProperty(-400, 600, 0, 10, 0);
            flightInfo[(int)FlightInfo.PFDName5] = new RadioProperty(-400, 600, 0, 10, 0);
            // Values reach these slots as int and are stored in a float, which keeps only 24 bits
            // of precision, so a magnitude above 16,777,216 is rounded, e.g. 16,777,217 is stored
            // as 16,777,216.
            flightInfo[(int)FlightInfo.GPSLon] = new RadioProperty(int.MinValue, int.MaxValue, 0, 10000000, 0);
            flightInfo[(int)FlightInfo.GPSLat] = new RadioProperty(int.MinValue, int.MaxValue, 0, 10000000, 0);

            //接收機與飛行器的映射方向
            radioMapping = new Radio[19];

            // Each of the 19 slots maps a channel to itself, so a lookup returns the same channel
            // until a caller rewrites entries through RadioMapping.
            radioMapping[(int)Radio.R0] = Radio.R0;
            radioMapping[(int)Radio.Aileron] = Radio.Aileron;
            radioMapping[(int)Radio.Elevator] = Radio.Elevator;
            radioMapping[(int)Radio.Throttle] = Radio.Throttle;
            radioMapping[(int)Radio.Rudder] = Radio.Rudder;
            radioMapping[(int)Radio.FlightMode] = Radio.FlightMode;
            radioMapping[(int)Radio.Home] = Radio.Home;
            radioMapping[(int)Radio.SmartMode] = Radio.SmartMode;
            radioMapping[(int)Radio.LandingGear] = Radio.LandingGear;
            radioMapping[(int)Radio.R9] = Radio.R9;
            radioMapping[(int)Radio.R10] = Radio.R10;
            radioMapping[(int)Radio.R11] = Radio.R11;
            radioMapping[(int)Radio.R12] = Radio.R12;
            radioMapping[(int)Radio.R13] = Radio.R13;
            radioMapping[(int)Radio.R14] = Radio.R14;
            radioMapping[(int)Radio.R15] = Radio.R15;
            radioMapping[(int)Radio.R16] = Radio.R16;
            radioMapping[(int)Radio.R17] = Radio.R17;
            radioMapping[(int)Radio.R18] = Radio.R18;
        }

        #region 飛行參數讀寫介面

        /// <summary>
        /// Throws NullReferenceException for a Param whose slot the constructor left null;
        /// GetAllParameterValue is the read that tolerates such slots.
        /// </summary>
        public float GetParameterValue(Param set)
        {
            return parameters[(int)set].Value;
        }

        /// <summary>
        /// Writes straight to the slot object; a null slot throws NullReferenceException.
        /// </summary>
        public void SetParameterValue(Param set, float value)
        {
            parameters[(int)set].Value = value;
        }

        /// <summary>
        /// Builds a fresh 66-value array in slot order, writing 0 for each unassigned slot, so the
        /// result can be sent or compared as a whole block.
        /// </summary>
        public float[] GetAllParameterValue()
        {
            float[] value = new float[ParameterLength];
            for (int i = 0; i < ParameterLength; i++)
            {
                if (parameters[i] == null) value[i] = 0;
                else value[i] = parameters[i].Value;
            }

            return value;
        }

        /// <summary>
        /// 設定多項參數值
        /// </summary>
        public bool SetAllParameterValue(float[] values)
        {
            // A null array throws here; any other length is logged and rejected before a single
            // slot changes, so a wrong-sized block never causes a partial write.
            if (values.Length != ParameterLength)
            {
                Log.ToConsole(LogMsgType.Error, "Norremex.APSM.Struct.Information.SetAllParameterValue：資料長度錯誤。");
                return false;
            }

            for (int i = 0; i < ParameterLength; i++)
            {
                // Values for null slots are dropped, matching the 0 that GetAllParameterValue
                // reports for those slots.
                if (parameters[i] != null)
                    parameters[i].Value = values[i];
            }
            return true;
        }

        /// <summary>
        /// 取得參數物件
        /// </summary>
        public Property GetParameterProperty(Param set)
        {
            // Returns the live object, not a copy, so changes made through it show up in every
            // getter; it is null for an unassigned slot.
            return parameters[(int)set];
        }

        /// <summary>
        /// 依據多軸類型設定預設值
        /// </summary>
        public void setMultiRotorType()
        {
            // The cast truncates toward zero, e.g. a stored 3.9 becomes index 3.
            int type = (int)parameters[(int)Param.RotorPosition].Value;
            // All eight per-rotor parameters receive the same index; a parameter left out of this
            // list keeps whatever default it had.
            parameters[(int)Param.Rotor].SetDefaultIdx(type);
            parameters[(int)Param.Pitch].SetDefaultIdx(type);
            parameters[(int)Param.Elevation].SetDefaultIdx(type);
            parameters[(int)Param.Azimuth].SetDefaultIdx(type);
            parameters[(int)Param.Distance].SetDefaultIdx(type);
            parameters[(int)Param.Angle].SetDefaultIdx(type);
            parameters[(int)Param.RotorTimeConstant].SetDefaultIdx(type);
            parameters[(int)Param.MotorTimeConstant].SetDefaultIdx(type);
        }

        #endregion

        #region 接收機資訊、飛行狀態的讀寫

        /// <summary>
        /// Throws NullReferenceException if the channel's slot is null; every Radio slot filled
        /// above has an object.
        /// </summary>
        public float GetRadioValue(Radio radio)
        {
            return radios[(int)radio].Value;
        }

        /// <summary>
        /// Each short widens to float exactly, so no channel value is rounded on the way in.
        /// </summary>
        public bool SetAllRadioValue(short[] values)
        {
            if (values.Length != RadioLength)
            {
                Log.ToConsole(LogMsgType.Error, "Norremex.APSM.Struct.Information.SetAllRadioValue：資料長度錯誤。");
                return false;
            }

            for (int i = 0; i < RadioLength; i++)
            {
                if (radios[i] != null)
                    radios[i].Value = values[i];
            }
            // The length check above guarantees 20 entries, so indices 0 to 7 exist; only those
            // first eight values are written to the console log.
            Log.ToConsole(LogMsgType.Error, values[0] + " " + values[1] + " " + values[2] + " " + values[3] + " " + values[4]
                + " " + values[5] + " " + values[6] + " " + values[7]);
            return true;
        }

        /// <summary>
        /// 確保有一個Radio物件可以讀取對應資訊
        /// </summary>
        public RadioProperty GetRadioProperty(Radio radio)
        {
            // Returns the live RadioProperty for the channel, the same object SetAllRadioValue
            // updates, so a holder sees new values without fetching it again.
            return radios[(int)radio];
        }

        public float GetFlightInfoValue(FlightInfo fi)
        {
            // Throws NullReferenceException for the two FlightInfo slots the constructor leaves
            // unassigned, if any enum member maps to them.
            return flightInfo[(int)fi].Value;
        }

        public bool SetAllFlightInfoValue(int[] values)
        {
            // Same all-or-nothing rule as the other SetAll methods: a wrong length is logged and
            // nothing is written.
            if (values.Length != FlightInfoLength)
            {
                Log.ToConsole(LogMsgType.Error, "Norremex.APSM.Struct.Information.SetAllFlightInfoValue：資料長度錯誤。");
                return false;
            }

            for (int i = 0; i < FlightInfoLength; i++)
            {
                // Null slots are skipped, so any value sent for them is dropped.
                if (flightInfo[i] != null)
                    flightInfo[i].Value = values[i];
            }
            // With the length fixed at 10, all ten incoming values are written to the log.
            Log.ToConsole(LogMsgType.Error, values[0] + " " + values[1] + " " + values[2] + " " + values[3] + " " + values[4]
                + " " + values[5] + " " + values[6] + " " + values[7] + " " + values[8] + " " + values[9]);
            return true;
        }

        /// <summary>
        /// 確保有一個Flight_Info物件可以讀取對應資訊
        /// </summary>
        public RadioProperty GetFlightInfoProperty(FlightInfo fi)
        {
            // Returns the live slot object, the one SetAllFlightInfoValue updates, or null for an
            // unassigned slot.
            return flightInfo[(int)fi];
        }

        #endregion

        /// <summary>
        /// 清除飛行器資存參數值
        /// </summary>
        public void Clear()
        {
            // Calls Clear on each assigned parameter and radio object; flightInfo values and both
            // version arrays are left as they are.
            foreach (Property p in parameters)
                if (p != null) p.Clear();
            foreach (RadioProperty p in radios)
                if (p != null) p.Clear();
        }

        /// <summary>
        /// 確保最後讀取、設定的飛行器資料組成是否和實際上的飛行器一樣
        /// </summary>
        public bool Equals(Informations p)
        {
            // A null argument counts as unequal. The comparison covers parameter values only, in
            // slot order with exact float matching; radios, flight info and versions are ignored.
            // Being an Equals(Informations) overload, it leaves object.Equals and GetHashCode
            // unchanged.
            if (p == null) return false;

            // 簡易的比較方式，如果更新的值一樣，判斷為一樣的參數陣列。
            return GetAllParameterValue().SequenceEqual(p.GetAllParameterValue());
        }
    }
}
