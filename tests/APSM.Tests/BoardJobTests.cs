using System;
using System.Linq;
using Norremex.APSM.Struct;
using Norremex.Stubs;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Norremex.Tests
{
    /// <summary>
    /// A board on its port as MainWindow joins it: a Communicator on the port, opened, and a
    /// CommunicationProcess over it; lost counts the lost-connection calls.
    /// </summary>
    public abstract class BoardConnection : IDisposable
    {
        protected readonly BoardStandIn board = new BoardStandIn();
        private protected readonly Communicator comm;
        private protected readonly CommunicationProcess process;
        protected int lost;

        protected BoardConnection()
        {
            // The first callback counts lost connections, and the second handler does nothing.
            // Open must succeed before the process is built over the port.
            comm = new Communicator(board.PortName, () => lost++, (sender, e) => { });
            Assert.True(comm.Open());
            process = new CommunicationProcess(comm);
        }

        public void Dispose()
        {
            comm.Close();
            board.Dispose();
        }
    }

    /// <summary>
    /// Each board job, against the board stand-in.
    /// </summary>
    public class BoardJobTests : BoardConnection
    {
        [Fact]
        public void Connecting_reads_boot_state_version_and_parameters()
        {
            // The reads below go through PSI and TC rather than the names written here, and the
            // test expects them to reach the same slots.
            board.Parameters[(int)Param.MagneticDeclination] = -12f;
            board.Parameters[(int)Param.LPLevel1_Voltage] = 3.65f;

            Assert.Equal(BootState.Application, process.AskBootState());
            Assert.True(process.AskVersion());
            Assert.Equal(new[] { 2, 1, 45 }, Global.Informations.FwVersion);
            Assert.True(process.AskParameters());
            Assert.Equal(-12f, Global.Informations.GetParameterValue(Param.PSI));
            Assert.Equal(3.65f, Global.Informations.GetParameterValue(Param.TC));
        }

        [Fact]
        public void Reset_restarts_the_board_and_closes_the_port_until_it_is_opened_again()
        {
            board.BootState = BootState.Boot;
            Assert.Equal(BootState.Boot, process.AskBootState());

            // An accepted reset closes the port, so the next job needs Open again. The board then
            // reports the state the reset asked for.
            Assert.True(process.SendReset(BootState.Application));
            Assert.False(comm.IsOpen);
            Assert.True(comm.Open());
            Assert.Equal(BootState.Application, process.AskBootState());
        }

        [Fact]
        public void Polling_reads_the_receiver_channels_with_the_page_asked_for()
        {
            // The test expects raw 200 to show as UIValue 50, and raw voltage 118 as 11.8 (to five
            // places).
            board.Radios[(int)Radio.Aileron] = 200;
            board.Radios[(int)Radio.Voltage] = 118;

            Assert.True(process.AskRadios());
            Assert.Equal(50, Global.Informations.GetRadioProperty(Radio.Aileron).UIValue);
            Assert.Equal(11.8, Global.Informations.GetRadioProperty(Radio.Voltage).UIValue, 5);
        }

        [Fact]
        public void Polling_reads_the_flight_status()
        {
            // Through other names (PFDName3, GPSLat), raw 90 is expected as 9 and 251234567 as
            // 25.1234567, which is one ten-millionth.
            board.FlightInfo[(int)FlightInfo.SatNum] = 90;
            board.FlightInfo[(int)FlightInfo.Latitude] = 251234567;

            Assert.True(process.AskFlightInfo());
            Assert.Equal(9, Global.Informations.GetFlightInfoProperty(FlightInfo.PFDName3).UIValue);
            Assert.Equal(25.1234567, Global.Informations.GetFlightInfoProperty(FlightInfo.GPSLat).UIValue, 7);
        }

        [Fact]
        public void Writing_one_parameter_sends_its_slot_and_value()
        {
            // Ant_Y is expected at board slot 23, carried by exactly one UpdateParameter request.
            Global.Informations.SetParameterValue(Param.Ant_Y, -120f);

            Assert.True(process.UpdateParameter(Param.Ant_Y));
            Assert.Equal(-120f, board.Parameters[23]);
            Assert.Equal(Command.UpdateParameter, board.Requests.Single());
        }

        [Fact]
        public void Writing_all_parameters_sends_the_whole_table()
        {
            // The 66 values run 0, 0.25, 0.5 … 16.25, so a shifted or dropped slot would show in
            // the comparison.
            float[] values = Enumerable.Range(0, 66).Select(i => (float)i / 4).ToArray();
            Assert.True(Global.Informations.SetAllParameterValue(values));

            Assert.True(process.UpdateParameters());
            Assert.Equal(values, board.Parameters);
        }

        [Fact]
        public void Radio_calibration_starts_and_finishes()
        {
            // Finish is accepted only after Start. The refusal test shows Finish alone gives
            // false.
            Assert.True(process.SendRadioCalibrate(RadioCalibrate.Start));
            Assert.True(board.Calibrating);
            Assert.True(process.SendRadioCalibrate(RadioCalibrate.Finish));
            Assert.Equal(new[] { RadioCalibrate.Start, RadioCalibrate.Finish }, board.CalibrateRequests);
        }

        [Fact]
        public void Voltage_calibration_sends_the_measured_volts()
        {
            Assert.True(process.SendVoltageCalibrate(12.4f));
            Assert.Equal(12.4f, board.CalibratedVoltage);
        }

        [Fact]
        public void Motor_test_starts()
        {
            Assert.True(process.SendMotorTest(MotorTest.Start));
            Assert.Equal(1, board.MotorTests);
        }

        [Fact]
        public void Factory_reset_puts_the_board_back_to_its_factory_values()
        {
            // The current value 300 differs from the factory 600, so reading 600 back, through
            // FlightCtrlFreq, proves the reset replaced it.
            board.FactoryParameters[(int)Param.PowerOffTime] = 600f;
            board.Parameters[(int)Param.PowerOffTime] = 300f;

            Assert.True(process.SendFactoryReset());
            Assert.True(process.AskParameters());
            Assert.Equal(600f, Global.Informations.GetParameterValue(Param.FlightCtrlFreq));
        }

        [Fact]
        public void Bluetooth_password_is_set_and_checked()
        {
            Assert.True(process.SetPassword(4321));
            Assert.Equal(4321, board.Password);
            Assert.True(process.CheckPassword(4321));
            Assert.False(process.CheckPassword(1234));
        }

        [Fact]
        public void Firmware_is_sent_in_packets_of_the_size_the_board_asks_for()
        {
            // With a packet size of 64, the loop sends offsets 0, 64 and 128 with lengths 64, 64
            // and 22, covering all 150 bytes.
            byte[] firmware = Enumerable.Range(0, 150).Select(i => (byte)i).ToArray();

            Assert.True(process.SetBinarySize(firmware.Length));
            short size = process.AskPacketSize();
            Assert.Equal(64, size);
            for (int offset = 0; offset < firmware.Length; offset += size)
                Assert.True(process.SendBinary(firmware, offset, Math.Min(size, firmware.Length - offset)));
            Assert.Equal(firmware, board.Firmware);
        }
    }
}
