namespace Norremex.Communication
{
    /// <summary>
    /// A serial port found for a device: its port name ("COM3") and the device's name.
    /// </summary>
    public class SerialDevice
    {
        public SerialDevice(string portName, string name)
        {
            PortName = portName;
            Name = name;
        }

        public string PortName { get; private set; }

        public string Name { get; private set; }
    }
}
