/*
 * Numbers the value slots shared by the device's replies and the pages, and the outcomes of
 * reading a backup file. In Param, Radio and FlightInfo, the members before the first alias count
 * up from zero in declaration order, so each one is an index into the matching array of values.
 * Every later member is a second name for one of those numbers and adds no slot.
 */
namespace Norremex.APSM.Struct
{
    /// <summary>
    /// The 66 parameter slots, in the device's order (their values are the slot numbers the protocol
    /// sends), then the names the pages' controls use for the same slots.
    /// </summary>
    public enum Param
    {
        /// <summary>
        /// Values count from 0 in declaration order: FlightCtrl is 0, Ts is 25, RadioReversed is 56
        /// and EncoderOffset2 is 65. Moving or inserting a member renumbers every slot after it.
        /// </summary>
        FlightCtrl,
        FlightCtrlFreq,
        VehicleConfig,
        MotorMount,
        SensorLocation,
        LocatingFix,
        MotorSpinDirection,
        BaseConfig,
        FlightFunc_1_PropStay,
        FlightFunc_2_PropDirection,
        /// <summary>
        /// This is slot 10, declared before FlightFunc_3_VarifyError, which is slot 11.
        /// </summary>
        FlightFunc_4_IntrferHome,
        FlightFunc_3_VarifyError,
        RotorPosition,
        Rotor,
        Pitch,
        Elevation,
        Azimuth,
        Distance,
        Angle,
        RotorTimeConstant,
        MotorTimeConstant,
        PSI,
        Lat,
        Lon,
        Radii,
        Ts,
        RP,
        TC,
        Y,
        DP,
        DI,
        DD,
        TV,
        I,
        Takeoff,
        RatedPower,
        MaxCurrent,
        TByVelocity_1,
        TByVelocity_2,
        UprightAngleThreshold,
        ManualTilt2ndCutoff,
        TargetHeight,
        HeightKalman,
        PullingPitchAngleTime,
        PullingYawFrequency,
        TrimPSI,
        TrimSpin,
        TrimMotorNeutral,
        TrimMotorOutput,
        Circular,
        Alarm,
        IQCE,
        MinOutputForMode00,
        RotorSpeedSelectorResolution,
        SetID1,
        SetID2,
        RadioReversed,
        PrimaryOffset0,
        PrimaryOffset1,
        PrimaryOffset2,
        SecondaryOffset0,
        SecondaryOffset1,
        SecondaryOffset2,
        EncoderOffset0,
        EncoderOffset1,
        /// <summary>
        /// Enum.GetNames also lists the aliases below, so the slot count is EncoderOffset2 + 1 =
        /// 66, not the number of names.
        /// </summary>
        EncoderOffset2,

        /// <summary>
        /// An alias takes the number of the member it names, so PowerOffEnable == FlightCtrl and
        /// both index slot 0. Enum.ToString on such a value may give either name.
        /// </summary>
        PowerOffEnable = FlightCtrl,
        PowerOffTime = FlightCtrlFreq,
        ReceiverType = VehicleConfig,
        BindingType = MotorMount,
        FlightMode1 = SensorLocation,
        FlightMode3 = LocatingFix,
        SmartMode1 = MotorSpinDirection,
        SmartMode2 = BaseConfig,
        Aileron_Dir = FlightFunc_1_PropStay,
        Elevator_Dir = FlightFunc_2_PropDirection,
        Throttle_Dir = FlightFunc_4_IntrferHome,
        Rudder_Dir = FlightFunc_3_VarifyError,
        MultiRotorType = RotorPosition,
        p = Rotor,
        q = Pitch,
        r = Elevation,
        phi = Azimuth,
        theta = Distance,
        psi = Angle,
        altitude = RotorTimeConstant,
        GPS_Stop = MotorTimeConstant,
        MagneticDeclination = PSI,
        Ant_X = Lat,
        Ant_Y = Lon,
        Ant_Z = Radii,
        BatteryCell = Ts,
        LPLevel1_Enable = RP,
        LPLevel1_Voltage = TC,
        LPLevel2_Enable = Y,
        LPLevel2_Voltage = DP,
        GoHomeHeading = DI,
        OSD_Unit = DD,
        OSD_VideoFormat = TV,
        OSD_VisionAngle = I,
        OSD_ScreenHOffSet = Takeoff,
        OSD_ScreenVOffSet = RatedPower,
        OSD_VoltageEnable = MaxCurrent,
        OSD_VoltageWarning = TByVelocity_1,
        OSD_SatelliteEnable = TByVelocity_2,
        OSD_SatelliteWarning = UprightAngleThreshold,
        OSD_DistanceEnable = ManualTilt2ndCutoff,
        OSD_DistanceWarning = TargetHeight,
        OSD_HeightEnable = HeightKalman,
        OSD_HeightHWarning = PullingPitchAngleTime,
        OSD_HeightLWarning = PullingYawFrequency,
        ChNumber_Pan = TrimPSI,
        ChNumber_Tilt = TrimSpin,
        ChNumber_Roll = TrimMotorNeutral,
        ChNumber_Shot = TrimMotorOutput,
        ChNumber_Surround = Circular,
        ChNumber_PanReset = Alarm,
        OSD_ShowPosition = IQCE,
        /// <summary>
        /// Slots 52 to 55 (MinOutputForMode00 to SetID2) and 57 to 65 (the offsets) have no page
        /// name here; OSD_MonitorType is slot 56.
        /// </summary>
        OSD_MonitorType = RadioReversed
    }

    /// <summary>
    /// The 20 receiver slots in the order of the AskPageRadios reply.
    /// </summary>
    public enum Radio
    {
        /// <summary>
        /// R0 is slot 0 and BatteryVoltage is slot 19.
        /// </summary>
        R0,
        Aileron,
        Elevator,
        Throttle,
        Rudder,
        FlightMode,
        Home,
        SmartMode,
        LandingGear,
        R9,
        R10,
        R11,
        R12,
        R13,
        R14,
        R15,
        R16,
        R17,
        R18,
        BatteryVoltage,

        /// <summary>
        /// Voltage is 19, the same slot as BatteryVoltage.
        /// </summary>
        Voltage = BatteryVoltage
    }

    /// <summary>
    /// The 10 flight-status slots in the order of the AskFlightInfo reply, then page 8's names.
    /// </summary>
    public enum FlightInfo
    {
        BattVoltage,
        Connected,
        ControlMode,
        PFDName1,
        PFDName2,
        PFDName3,
        PFDName4,
        PFDName5,
        GPSLon,
        GPSLat,

        /// <summary>
        /// Each page name takes the number of a reply slot, from Voltage at 0 to Latitude at 9.
        /// </summary>
        Voltage = BattVoltage,
        GPSReady = Connected,
        FlightMode = ControlMode,
        Theta = PFDName1,
        Phi = PFDName2,
        SatNum = PFDName3,
        Distance = PFDName4,
        Altitude = PFDName5,
        Longitude = GPSLon,
        Latitude = GPSLat
    }

    /// <summary>
    /// What a backup file holds; written as a byte into its header.
    /// </summary>
    public enum DataType : byte { ParameterData, APSMData }

    /// <summary>
    /// Result of reading a backup file back.
    /// </summary>
    [System.Flags]
    public enum FileRecoveryState
    {
        /// <summary>
        /// Because this value's mask is 0, HasFlag(RecoverySuccess) is true for every value; test
        /// for success with == instead.
        /// </summary>
        RecoverySuccess = 0,
        FileFormatFailed = 1,
        /// <summary>
        /// UnSupportedDevice is 3 and DataTypeFailed is 9, so both carry the FileFormatFailed bit,
        /// and (state &amp; FileFormatFailed) != 0 holds for them too. UnSupportedVersion, which is
        /// 4, does not carry it.
        /// </summary>
        UnSupportedDevice = FileFormatFailed | 2,
        UnSupportedVersion = 4,
        DataTypeFailed = FileFormatFailed | 8
    }
}
