/*
 * Checks request framing and the byte-by-byte parsing of replies, including the three ways a reply
 * frame is rejected.
 */
using System;
using Xunit;

namespace Norremex.Tests
{
    public class FrameTests
    {
        [Fact]
        public void A_request_is_framed_with_header_command_length_data_and_checksum()
        {
            // Only data[1..3] is framed: header A5, command 0D, length 3 as two bytes (3, 0), then
            // the data. The checksum is 0D+03+00+10+20+F0 = 0x130, kept to the low byte 0x30.
            var packet = new SendPacket(Command.UpdateParameter, new byte[] { 9, 0x10, 0x20, 0xF0, 9 }, 1, 3);

            Assert.Equal(new byte[] { 0xA5, 0x0D, 3, 0, 0x10, 0x20, 0xF0, 0x30 }, packet.Packet);
            Assert.Equal("A5-0D-03-00-10-20-F0-30", packet.ToString());
        }

        [Fact]
        public void A_reply_is_complete_after_its_checksum_and_yields_its_data()
        {
            var reply = new ReturnPacket(Command.AskBootState);
            // Add returns true while more bytes are due and false on the checksum byte. The
            // checksum here is 01+01+00+02 = 04.
            byte[] frame = { 0xA5, 0x01, 1, 0, 2, 0x04 };

            for (int i = 0; i < frame.Length - 1; i++)
                Assert.True(reply.Add(frame[i]));
            Assert.False(reply.Add(frame[frame.Length - 1]));
            Assert.Equal(new byte[] { 2 }, reply.Data);
        }

        [Theory]
        [InlineData(new byte[] { 0x5A })]
        [InlineData(new byte[] { 0xA5, 0x02 })]
        [InlineData(new byte[] { 0xA5, 0x01, 1, 0, 2, 0x05 })]
        public void A_wrong_header_command_or_checksum_is_a_format_error(byte[] frame)
        {
            var reply = new ReturnPacket(Command.AskBootState);

            // 5A fails at the header, A5 02 at the command (AskBootState is 01 here), and the last
            // frame at the checksum, since 5 is sent where the sum is 4.
            Assert.Throws<PacketFormatException>(() => { foreach (byte b in frame) reply.Add(b); });
        }
    }
}
