using System;
using System.Linq;
using Norremex.APSM.Struct;
using Norremex.Stubs;
using Xunit;

namespace Norremex.Tests
{
    /// <summary>
    /// What the jobs do when the board is silent, garbled, short or refuses.
    /// </summary>
    public class BoardErrorTests : BoardConnection
    {
        [Fact]
        public void A_silent_board_is_asked_three_times_then_the_connection_is_reported_lost()
        {
            // With no reply, the test expects three tries and exactly one lost-connection call,
            // and SetPassword gives null rather than false.
            board.Silent = true;

            Assert.Null(process.SetPassword(1111));
            Assert.Equal(3, board.Requests.Count);
            Assert.Equal(1, lost);
        }

        [Fact]
        public void A_reply_with_a_bad_checksum_is_retried_and_then_dropped()
        {
            // A bad checksum is treated like silence: three requests, one loss, and AskBootState
            // falls back to BootState.NULL.
            board.BadChecksum = true;

            Assert.Equal(BootState.NULL, process.AskBootState());
            Assert.Equal(3, board.Requests.Count);
            Assert.Equal(1, lost);
        }

        [Fact]
        public void A_closed_port_reports_the_connection_lost_at_once()
        {
            // With the port already closed, no request reaches the board, yet the loss is still
            // reported once.
            comm.Close();

            Assert.False(process.AskParameters());
            Assert.Empty(board.Requests);
            Assert.Equal(1, lost);
        }

        [Fact]
        public void Replies_of_the_wrong_length_leave_the_tables_as_they_were()
        {
            float[] before = Global.Informations.GetAllParameterValue();
            Global.Informations.Radios[(int)Radio.Throttle].Value = 40;
            Global.Informations.GetFlightInfoProperty(FlightInfo.Altitude).Value = 70;
            board.Parameters[0] = 1;
            board.Radios[(int)Radio.Throttle] = -40;
            board.FlightInfo[(int)FlightInfo.Altitude] = -70;
            // The board's values differ in sign from the local ones, so any short reply that got
            // written would break the asserts. Short replies must not count as a lost connection.
            board.DropBytes = 2;

            Assert.False(process.AskParameters());
            Assert.False(process.AskRadios());
            Assert.False(process.AskFlightInfo());
            Assert.False(process.AskVersion());
            Assert.Equal(BootState.NULL, process.AskBootState());
            Assert.Equal(before, Global.Informations.GetAllParameterValue());
            Assert.Equal(40, Global.Informations.GetRadioValue(Radio.Throttle));
            Assert.Equal(70, Global.Informations.GetFlightInfoValue(FlightInfo.PFDName5));
            Assert.Equal(0, lost);
        }

        [Fact]
        public void Refusals_give_false_and_no_reply_gives_null_where_the_call_tells_them_apart()
        {
            // A refused reset leaves the port open, unlike the accepted reset in BoardJobTests.
            Assert.False(process.SendReset(BootState.NULL));
            Assert.True(comm.IsOpen);
            Assert.False(process.SetPassword(12345));
            Assert.Equal(1234, board.Password);
            Assert.False(process.SendRadioCalibrate(RadioCalibrate.Finish));
            Assert.False(process.SendVoltageCalibrate(0f));
            Assert.False(process.SetBinarySize(0));
            Assert.False(process.SendBinary(new byte[8], 0, 8));

            // Under DropBytes the motor test still reaches the board once, but its bool result is
            // false, while SendFactoryReset gives null.
            board.DropBytes = 1;
            Assert.Null(process.SendFactoryReset());
            Assert.False(process.SendMotorTest(MotorTest.Start));
            Assert.Equal(1, board.MotorTests);
        }
    }
}
