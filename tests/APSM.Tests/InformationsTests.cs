/*
 * Checks the parameter, channel and flight-status tables on their own instance of Informations,
 * without a board. The tests cover the bulk setters' size rules, what Clear restores, the gain
 * defaults a frame type picks, and that every name used by the pages resolves to the slot and
 * range the tables give it.
 */
using System;
using Norremex.APSM.Struct;
using Xunit;

namespace Norremex.Tests
{
    public class InformationsTests
    {
        private readonly Informations info = new Informations();

        [Fact]
        public void Bulk_setters_take_only_a_whole_table()
        {
            // A whole table is 66 parameters, 20 channels or 10 flight values. A size one off
            // either way is refused and changes nothing, so PowerOffTime keeps its default 600.
            Assert.False(info.SetAllParameterValue(new float[65]));
            Assert.False(info.SetAllRadioValue(new short[21]));
            Assert.False(info.SetAllFlightInfoValue(new int[9]));
            Assert.Equal(600f, info.GetParameterValue(Param.PowerOffTime));

            short[] radios = new short[20];
            radios[(int)Radio.Home] = 600;
            int[] flight = new int[10];
            // GPSReady is written and read back as Connected, and the test expects both names to
            // reach slot 1.
            flight[(int)FlightInfo.GPSReady] = 1;
            Assert.True(info.SetAllRadioValue(radios));
            Assert.True(info.SetAllFlightInfoValue(flight));
            Assert.Equal(600, info.GetRadioValue(Radio.Home));
            Assert.Equal(1, info.GetFlightInfoValue(FlightInfo.Connected));
        }

        [Fact]
        public void Clear_restores_parameter_and_channel_defaults_and_keeps_flight_status()
        {
            // After Clear, parameters and channels hold their defaults again, while the flight
            // values stay at 1.
            info.SetAllParameterValue(new float[66]);
            info.SetAllRadioValue(new short[20]);
            info.SetAllFlightInfoValue(new[] { 1, 1, 1, 1, 1, 1, 1, 1, 1, 1 });

            info.Clear();

            Assert.Equal(info.GetParameterProperty(Param.TC).defaultValue[0], info.GetParameterValue(Param.LPLevel1_Voltage));
            Assert.Equal(-170f, info.GetParameterValue(Param.Ant_X));
            Assert.Equal(-400, info.GetRadioValue(Radio.FlightMode));
            Assert.Equal(1, info.GetFlightInfoValue(FlightInfo.Altitude));
        }

        [Fact]
        public void A_frame_type_picks_the_gain_defaults_that_clear_restores()
        {
            // The frame type is set to 3.9, and setMultiRotorType then picks the defaults that
            // Clear restores. The test expects 45 and 0, read back through Elevation and
            // MotorTimeConstant.
            info.SetParameterValue(Param.MultiRotorType, 3.9f);
            info.SetParameterValue(Param.r, 99f);
            info.SetParameterValue(Param.GPS_Stop, 99f);

            info.setMultiRotorType();
            info.GetParameterProperty(Param.r).Clear();
            info.GetParameterProperty(Param.GPS_Stop).Clear();

            Assert.Equal(45f, info.GetParameterValue(Param.Elevation));
            Assert.Equal(0f, info.GetParameterValue(Param.MotorTimeConstant));
        }

        /// <summary>
        /// The pages read their slot back from each control's name (or a FlagLabel's Source);
        /// every such name must stand for the slot that the tables of src/APSM/Struct/Informations.cs give it.
        /// </summary>
        [Theory]
        [InlineData("PowerOffEnable", 0, 1)]
        [InlineData("PowerOffTime", 300, 600)]
        [InlineData("ReceiverType", 0, 6)]
        [InlineData("BindingType", 0, 2)]
        [InlineData("FlightMode1", 1, 2)]
        [InlineData("FlightMode3", 3, 5)]
        [InlineData("SmartMode1", 1, 3)]
        [InlineData("SmartMode2", 1, 3)]
        [InlineData("Aileron_Dir", -1, 1)]
        [InlineData("Rudder_Dir", -1, 1)]
        [InlineData("MultiRotorType", 0, 5)]
        [InlineData("GPS_Stop", 0, 100)]
        [InlineData("MagneticDeclination", -180, 180)]
        [InlineData("Ant_Z", -300, 300)]
        [InlineData("BatteryCell", 3, 6)]
        [InlineData("LPLevel2_Voltage", 3.55, 3.7)]
        [InlineData("GoHomeHeading", 0, 1)]
        [InlineData("OSD_VisionAngle", 30, 120)]
        [InlineData("OSD_ScreenVOffSet", -8, 7)]
        [InlineData("OSD_VoltageWarning", 3.5, 3.75)]
        [InlineData("OSD_SatelliteWarning", 5, 10)]
        [InlineData("OSD_DistanceWarning", 0, 10000)]
        [InlineData("OSD_HeightLWarning", 0, 1000)]
        [InlineData("ChNumber_PanReset", 9, 14)]
        [InlineData("OSD_ShowPosition", 0, 1)]
        [InlineData("OSD_MonitorType", 0, 1)]
        public void Page_names_resolve_to_their_parameter_slots(string name, double min, double max)
        {
            // The name is parsed as a pages' control name would be, so a renamed enum member fails
            // here as well as a wrong range.
            Property p = info.GetParameterProperty((Param)Enum.Parse(typeof(Param), name));

            Assert.Equal((float)min, p.minValue);
            Assert.Equal((float)max, p.maxValue);
        }

        [Fact]
        public void Every_name_resolves_to_a_filled_slot()
        {
            // Every Param name, aliases included, must reach a filled Property rather than null.
            foreach (string name in Enum.GetNames(typeof(Param)))
                Assert.NotNull(info.GetParameterProperty((Param)Enum.Parse(typeof(Param), name)));
            foreach (string name in new[] { "Aileron", "Elevator", "Throttle", "Rudder", "FlightMode", "Home", "SmartMode", "LandingGear", "Voltage" })
                Assert.NotNull(info.GetRadioProperty((Radio)Enum.Parse(typeof(Radio), name)));
            // BatteryVoltage and Voltage are the same channel value, so either name reads one
            // slot.
            Assert.Equal(Radio.BatteryVoltage, Radio.Voltage);

            // The flight names must keep this order, 0 to 9, matching the 10-value table.
            string[] flightNames = { "Voltage", "GPSReady", "FlightMode", "Theta", "Phi", "SatNum", "Distance", "Altitude", "Longitude", "Latitude" };
            for (int i = 0; i < flightNames.Length; i++)
                Assert.Equal(i, (int)(FlightInfo)Enum.Parse(typeof(FlightInfo), flightNames[i]));
        }
    }
}
