// Stand-in for the flight-control board, which is a device and cannot be had here. It keeps the
// board's state and answers every request in the frame of src/Communication/Packet.cs from it, on
// its own thread, over a Linux pseudo-terminal: PortName is the slave's path (/dev/pts/N), which
// the program opens with SerialPort exactly as it opens a COM port.
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Threading;
using Norremex.Communication;

namespace Norremex.Stubs
{
    public sealed class BoardStandIn : IDisposable
    {
        public const int ParameterLength = 66, RadioLength = 20, FlightInfoLength = 10;

        // The board's state.
        public BootState BootState = BootState.Application;
        public byte Major = 2, Minor = 1;
        public short Build = 45;
        public readonly float[] Parameters = new float[ParameterLength];
        public readonly float[] FactoryParameters = new float[ParameterLength];
        public readonly short[] Radios = new short[RadioLength];
        public readonly int[] FlightInfo = new int[FlightInfoLength];
        public int Password = 1234;
        public short PacketSize = 64;
        public int FirmwareSize;
        public readonly List<byte> Firmware = new List<byte>();
        public readonly List<RadioCalibrate> CalibrateRequests = new List<RadioCalibrate>();
        public bool Calibrating;
        public int MotorTests;
        public float CalibratedVoltage;
        public readonly List<Command> Requests = new List<Command>();

        // Faults of the line, for the error paths: no answer at all, a wrong checksum, or replies
        // cut short by this many data bytes.
        public volatile bool Silent;
        public volatile bool BadChecksum;
        public volatile int DropBytes;

        private readonly int master;
        private readonly Thread thread;
        private volatile bool running = true;

        public BoardStandIn()
        {
            master = posix_openpt(O_RDWR | O_NOCTTY);
            if (master < 0 || grantpt(master) != 0 || unlockpt(master) != 0)
                throw new InvalidOperationException("No pseudo-terminal: errno " + Marshal.GetLastWin32Error());
            PortName = Marshal.PtrToStringAnsi(ptsname(master));
            thread = new Thread(Serve) { IsBackground = true, Name = "BoardStandIn" };
            thread.Start();
        }

        public string PortName { get; private set; }

        public void Dispose()
        {
            running = false;
            thread.Join();
            close(master);
        }

        private void Serve()
        {
            var frame = new List<byte>();
            var buffer = new byte[512];
            while (running)
            {
                var fds = new PollFd { fd = master, events = POLLIN };
                if (poll(ref fds, 1, 50) <= 0) continue;
                int n = (fds.revents & POLLIN) != 0 ? (int)read(master, buffer, (IntPtr)buffer.Length) : -1;
                if (n <= 0)
                {
                    // No side has the slave open (before the first open, or while the program
                    // reopens the port): wait and read again.
                    Thread.Sleep(20);
                    continue;
                }
                for (int i = 0; i < n; i++)
                {
                    frame.Add(buffer[i]);
                    if (frame[0] != SendPacket.Header) { frame.Clear(); continue; }
                    if (frame.Count < 4 || frame.Count < (frame[2] | frame[3] << 8) + 5) continue;
                    byte[] packet = frame.ToArray();
                    frame.Clear();
                    int length = packet.Length - 5;
                    if (SendPacket.CheckSum(packet, 1, length + 3) != packet[length + 4]) continue;
                    byte[] data = new byte[length];
                    Array.Copy(packet, 4, data, 0, length);
                    Requests.Add((Command)packet[1]);
                    byte[] reply = Answer((Command)packet[1], data);
                    if (reply != null && !Silent) Send((Command)packet[1], reply);
                }
            }
        }

        private void Send(Command command, byte[] data)
        {
            int count = Math.Max(0, data.Length - DropBytes);
            byte[] packet = new SendPacket(command, data, 0, count).Packet;
            if (BadChecksum) packet[packet.Length - 1]++;
            write(master, packet, (IntPtr)packet.Length);
        }

        private static byte[] Status(bool done)
        {
            return new byte[] { (byte)(done ? 1 : 0) };
        }

        /// <summary>
        /// The board's answer to one request, from its state; null for a command it does not know.
        /// </summary>
        private byte[] Answer(Command command, byte[] data)
        {
            switch (command)
            {
                case Command.AskBootState:
                    return new[] { (byte)BootState };
                case Command.Reset:
                    if (data.Length != 1 || (data[0] != (byte)BootState.Boot && data[0] != (byte)BootState.Application))
                        return Status(false);
                    BootState = (BootState)data[0];
                    return Status(true);
                case Command.AskVersions:
                    byte[] build = BitConverter.GetBytes(Build);
                    return new[] { build[0], build[1], Minor, Major };
                case Command.WriteSizeBin:
                    if (data.Length != 4 || BitConverter.ToInt32(data, 0) <= 0) return Status(false);
                    FirmwareSize = BitConverter.ToInt32(data, 0);
                    Firmware.Clear();
                    return Status(true);
                case Command.ReadPacketSize:
                    return BitConverter.GetBytes(PacketSize);
                case Command.WriteBinaryData:
                    if (data.Length == 0 || data.Length > PacketSize || Firmware.Count + data.Length > FirmwareSize)
                        return Status(false);
                    Firmware.AddRange(data);
                    return Status(true);
                case Command.FactoryReset:
                    Array.Copy(FactoryParameters, Parameters, ParameterLength);
                    return Status(true);
                case Command.SetPassword:
                    if (data.Length != 4) return Status(false);
                    int password = BitConverter.ToInt32(data, 0);
                    if (password < 0 || password > 9999) return Status(false);
                    Password = password;
                    return Status(true);
                case Command.CheckPassword:
                    return Status(data.Length == 4 && BitConverter.ToInt32(data, 0) == Password);
                case Command.AskPageRadios:
                    return Bytes(Radios);
                case Command.AskParameters:
                    return Converter.FloatArrayToByteArray(Parameters);
                case Command.UpdateParameters:
                    if (data.Length != ParameterLength * 4) return Status(false);
                    Array.Copy(Converter.ByteArrayToFloatArray(data), Parameters, ParameterLength);
                    return Status(true);
                case Command.UpdateParameter:
                    float[] slot = Converter.ByteArrayToFloatArray(data);
                    if (slot.Length != 2 || slot[0] < 0 || slot[0] >= ParameterLength || slot[0] != (int)slot[0])
                        return Status(false);
                    Parameters[(int)slot[0]] = slot[1];
                    return Status(true);
                case Command.CalibrateRadio:
                    if (data.Length != 1) return Status(false);
                    var step = (RadioCalibrate)data[0];
                    CalibrateRequests.Add(step);
                    if (step == RadioCalibrate.Start) return Status(Calibrating = true);
                    if ((step != RadioCalibrate.Finish && step != RadioCalibrate.Cancel) || !Calibrating) return Status(false);
                    Calibrating = false;
                    return Status(true);
                case Command.MotorTest:
                    if (data.Length != 1 || data[0] != (byte)MotorTest.Start) return Status(false);
                    MotorTests++;
                    return Status(true);
                case Command.VoltageCalibrate:
                    if (data.Length != 4 || BitConverter.ToSingle(data, 0) <= 0) return Status(false);
                    CalibratedVoltage = BitConverter.ToSingle(data, 0);
                    return Status(true);
                case Command.AskFlightInfo:
                    return Bytes(FlightInfo);
                default:
                    return null;
            }
        }

        private static byte[] Bytes(Array values)
        {
            byte[] bytes = new byte[Buffer.ByteLength(values)];
            Buffer.BlockCopy(values, 0, bytes, 0, bytes.Length);
            return bytes;
        }

        private const int O_RDWR = 2, O_NOCTTY = 0x100;
        private const short POLLIN = 1;

        [StructLayout(LayoutKind.Sequential)]
        private struct PollFd { public int fd; public short events; public short revents; }

        [DllImport("libc", SetLastError = true)] private static extern int posix_openpt(int flags);
        [DllImport("libc", SetLastError = true)] private static extern int grantpt(int fd);
        [DllImport("libc", SetLastError = true)] private static extern int unlockpt(int fd);
        [DllImport("libc")] private static extern IntPtr ptsname(int fd);
        [DllImport("libc", SetLastError = true)] private static extern IntPtr read(int fd, byte[] buf, IntPtr count);
        [DllImport("libc", SetLastError = true)] private static extern IntPtr write(int fd, byte[] buf, IntPtr count);
        [DllImport("libc", SetLastError = true)] private static extern int poll(ref PollFd fds, uint nfds, int timeout);
        [DllImport("libc")] private static extern int close(int fd);
    }
}
