namespace CYVENIA.Meteo.D6272
{
   using System;
   using System.Text;
      public class Crc
    {
             /// <summary>
             /// For index equal to hex.Length with length zero, all checks pass and the result is
             /// the empty-range value.
             /// </summary>
             private static void CheckCrcMethodArguments(byte[] hex, int index, int length)
        {
            if (hex == null) throw new ArgumentNullException("hex");
            if (hex.Length < 2) throw new ArgumentOutOfRangeException("hex", "Array length must be more than 2 elements");
            if (index < 0 || index > hex.Length) throw new ArgumentOutOfRangeException("index");
            if (index + length > hex.Length) throw new ArgumentOutOfRangeException("lenght");
        }
        /// <summary>
        /// Вычислить CRC16 массива байт, начиная с элемента index и длиной length элементов
        /// </summary>
        /// <param name="hex">Массив для подсчета.</param>
        /// <param name="index">Стартовый элемент.</param>
        /// <param name="length">Длина участка для подсчета.</param>
        /// <returns>Step=16</returns>
        /// <exception cref="System.ArgumentNullException">hex is null</exception>
        /// <exception cref="System.ArgumentOutOfRangeException">hex.length is less than 2 or index/lenght is less than 0 or grather than array length</exception>
        public static Int32 Crc16(Byte[] hex, Int32 index, Int32 length)
        {
            CheckCrcMethodArguments(hex, index, length);
            Int32 tmp = 0;
            Int32 crc1 = 0;
            Int32 crc = 0;
            for (Int32 i = index; i < index + length; i++)
            {
                // Every step is masked to 8 bits, so crc holds the high byte and crc1 the low byte
                // of the 16-bit result.
                tmp = 255 & (crc ^ hex[i]);
                tmp = 255 & (tmp ^ (tmp >> 4));
                crc = 255 & (crc1 ^ (tmp << 4) ^ (tmp >> 3));
                crc1 = 255 & (tmp ^ (tmp << 5));
            }
            // For an empty range, both bytes stay 0 and the result is 0.
            return crc1 | (crc << 8);
        }

        /// <summary>
        /// Вычислить CRC16_CCIT для массива байт
        /// </summary>
        /// <param name="array">Массив байт для поздчета контрольной суммы</param>
        /// <returns>Массив байтов из двух элементов - CRC16_CCIT</returns>
        public static Byte[] Crc16Ccit(Byte[] array)
        {
            UInt16 w1 = 0xffff; // инициализирующее значение -1, как в эталонном примере.
            // A null array throws NullReferenceException here. An empty array returns FF FF.
            for (Int32 i = 0; i < array.Length; i++)
            {
                w1 = (UInt16)(w1 ^ ((UInt16)array[i] << 8));
                for (int j = 0; j < 8; j++)
                {
                    // Shifts left each bit and XORs polynomial 0x1021 when the top bit was set,
                    // processing the most significant bit first.
                    w1 = (w1 & 0x8000) == 0 ? w1 = (UInt16)(w1 << 1) : w1 = (UInt16)((w1 << 1) ^ 0x1021);
                }
            }
            // High byte first.
            return new Byte[] { (byte)(w1 >> 8), (byte)(w1&0xFF) };
        }
/// <summary>
/// Подсчет контрольной суммы CRC16 для входящей строки.
/// </summary>
/// <returns>hex-строка а не байты.</returns>
        public static Byte[] Crc16Cpp(Byte[] buf, Int32 indexStart, Int32 len)
{
    UInt16 val = 0xFFFF; // initial value
    for (Int32 i = indexStart; i < indexStart+len; i++)
    {
        UInt16 tmp;
        val ^= (UInt16)(buf[i] << 8);
        for (Int32 j = 0; j < 8; j++)
        {
            tmp = (UInt16) ((val & 0x8000) != 0 ? 0x1021 : 0x0000);
            val <<= 1;
            val ^= tmp;
        }
    }
    // Final inversion, so an empty range gives 0.
    val ^= 0xffff;

    // Lowercase hex without leading zeros, so the byte count varies from 1 to 4, e.g. 0x00AB gives
    // "ab".
    String str = val.ToString("x");
    return System.Text.Encoding.UTF8.GetBytes(str);
}
    }
}
