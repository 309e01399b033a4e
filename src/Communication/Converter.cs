using System;

namespace Norremex.Communication
{
    /// <summary>
    /// Conversions between the frame's data bytes and value arrays, in the host's byte order
    /// (little-endian on x86 and Arm, as the device sends): float and int take 4 bytes an element,
    /// short takes 2. Trailing bytes that make no whole element are dropped.
    /// </summary>
    public static class Converter
    {
        public static byte[] FloatArrayToByteArray(float[] values)
        {
            byte[] bytes = new byte[values.Length * 4];
            Buffer.BlockCopy(values, 0, bytes, 0, bytes.Length);
            return bytes;
        }

        public static float[] ByteArrayToFloatArray(byte[] bytes)
        {
            float[] values = new float[bytes.Length / 4];
            Buffer.BlockCopy(bytes, 0, values, 0, values.Length * 4);
            return values;
        }

        public static short[] ByteArrayToShortArray(byte[] bytes)
        {
            short[] values = new short[bytes.Length / 2];
            Buffer.BlockCopy(bytes, 0, values, 0, values.Length * 2);
            return values;
        }

        public static int[] ByteArrayToIntArray(byte[] bytes)
        {
            int[] values = new int[bytes.Length / 4];
            Buffer.BlockCopy(bytes, 0, values, 0, values.Length * 4);
            return values;
        }
    }
}
