using System;
using System.Collections.Generic;

namespace Norremex.Communication
{
    /// <summary>
    /// Frame: 0xA5, command, data length (UInt16, little-endian), data, then the low byte of the
    /// sum of every byte from the command to the last data byte.
    /// </summary>
    public class SendPacket
    {
        public const byte Header = 0xA5;

        private readonly byte[] packet;

        public SendPacket(Command command, byte[] data, int offset, int count)
        {
            packet = new byte[count + 5];
            packet[0] = Header;
            packet[1] = (byte)command;
            packet[2] = (byte)count;
            packet[3] = (byte)(count >> 8);
            Array.Copy(data, offset, packet, 4, count);
            packet[count + 4] = CheckSum(packet, 1, count + 3);
        }

        public byte[] Packet { get { return packet; } }

        public static byte CheckSum(byte[] buffer, int offset, int count)
        {
            int sum = 0;
            for (int i = offset; i < offset + count; i++)
                sum += buffer[i];
            return (byte)sum;
        }

        public override string ToString()
        {
            return BitConverter.ToString(packet);
        }
    }

    /// <summary>
    /// Collects a reply one byte at a time and checks it against the frame of SendPacket.
    /// </summary>
    public class ReturnPacket
    {
        private readonly Command command;
        private readonly List<byte> packet = new List<byte>();
        private int length = -1;

        public ReturnPacket(Command command)
        {
            this.command = command;
        }

        /// <summary>
        /// Returns true while the frame is not complete and false once it is.
        /// </summary>
        public bool Add(byte b)
        {
            packet.Add(b);
            int n = packet.Count;
            if (n == 1 && b != SendPacket.Header)
                throw new PacketFormatException("Header 0x" + b.ToString("X2") + " is not 0xA5.");
            if (n == 2 && b != (byte)command)
                throw new PacketFormatException("Reply to " + (Command)b + " while waiting for " + command + ".");
            if (n == 4)
                length = packet[2] | (packet[3] << 8);
            if (length < 0 || n < length + 5)
                return true;

            byte[] frame = packet.ToArray();
            if (SendPacket.CheckSum(frame, 1, length + 3) != b)
                throw new PacketFormatException("Checksum failed.");
            return false;
        }

        public byte[] Data
        {
            get
            {
                byte[] data = new byte[Math.Max(length, 0)];
                if (length > 0) packet.CopyTo(4, data, 0, length);
                return data;
            }
        }

        public override string ToString()
        {
            return BitConverter.ToString(packet.ToArray());
        }
    }
}
