namespace Norremex.Communication
{
    /// <summary>
    /// Command byte of a frame (byte 1), for the request and its reply.
    /// </summary>
    public enum Command : byte
    {
        AskBootState = 0x01,
        Reset = 0x02,
        AskVersions = 0x03,
        WriteSizeBin = 0x04,
        ReadPacketSize = 0x05,
        WriteBinaryData = 0x06,
        FactoryReset = 0x07,
        SetPassword = 0x08,
        CheckPassword = 0x09,
        AskPageRadios = 0x0A,
        AskParameters = 0x0B,
        UpdateParameters = 0x0C,
        UpdateParameter = 0x0D,
        CalibrateRadio = 0x0E,
        MotorTest = 0x0F,
        VoltageCalibrate = 0x10,
        AskFlightInfo = 0x11
    }

    /// <summary>
    /// NULL is the program's own "no answer"; the device reports Boot or Application.
    /// </summary>
    public enum BootState : byte { NULL = 0, Boot = 1, Application = 2 }

    public enum RadioCalibrate : byte { Start = 1, Finish = 2, Cancel = 3 }

    public enum MotorTest : byte { Start = 1 }
}
