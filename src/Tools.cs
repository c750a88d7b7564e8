/*
 * Single shared helper. It converts between binary strings, bit arrays, byte arrays and hex text,
 * and runs a zip extraction through a function loaded from a native DLL at run time.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Forms;

namespace LiveUpdateUI
{
    public class Tools
    {
        static Tools m_instance = null;

        [DllImport("kernel32.dll")]
        public static extern IntPtr LoadLibrary(string dllToLoad);

        [DllImport("kernel32.dll")]
        public static extern IntPtr GetProcAddress(IntPtr hModule, string procedureName);

        /// <summary>
        /// The instance is created on the first call and returned on every later call.
        /// </summary>
        public static Tools getInstance()
        {
            if (m_instance == null)
            {
                m_instance = new Tools();
            }

            return m_instance;
        }

        /// <summary>
        /// Parses each 8-character group as a base-2 byte, then reverses the order. For example,
        /// "0000000100000010" gives 0x01, 0x02 and returns {0x02, 0x01}. Characters past the last
        /// full group of 8 are ignored, and characters other than 0 and 1 make Convert.ToByte
        /// throw.
        /// </summary>
        public byte[] GetBytes(string bitString)
        {
            byte[] myByteArray = Enumerable.Range(0, bitString.Length / 8).
                                        Select(pos => Convert.ToByte(
                                            bitString.Substring(pos * 8, 8),
                                            2)
                                        ).ToArray();

            List<byte> lTemp = new List<byte>();
            for (int iCount = myByteArray.Length - 1; iCount >= 0; iCount-- )
            {
                lTemp.Add(myByteArray[iCount]);
            }

            return lTemp.ToArray();
        }

        /// <summary>
        /// Writes the highest index first, so bit 0 is the rightmost character; a BitArray of
        /// {true, false, false} gives "001".
        /// </summary>
        public string ToBitString(BitArray bits)
        {
            var sb = new StringBuilder();

            for (int i = bits.Count-1; i >= 0; i--)
            {
                char c = bits[i] ? '1' : '0';
                sb.Append(c);
            }

            return sb.ToString();
        }

        /// <summary>
        /// The "0x" prefix is optional and matched in any case, so "0x1F" and "1f" both give 31;
        /// text that is not valid hex throws a FormatException.
        /// </summary>
        public int HexStringToInt(string value)
        {
            if (value.ToUpper().StartsWith("0X"))
                value = value.Substring(2);

            return int.Parse(value, System.Globalization.NumberStyles.HexNumber);
        }

        /// <summary>
        /// Null input gives an empty string; each byte becomes two uppercase hex digits, so {0x0A,
        /// 0xFF} gives "0AFF".
        /// </summary>
        public string BytesToString(byte[] bytes)
        {
            string strData = String.Empty;

            if (bytes != null)
            {
                StringBuilder hexString = new StringBuilder();

                for (int i = 0; i < bytes.Length; i++)
                {
                    hexString.Append(bytes[i].ToString("X2"));
                }

                strData = hexString.ToString();
            }

            return strData;
        }

        /// <summary>
        /// No zero padding, so 10 gives "0xA".
        /// </summary>
        public static string IntToHexString(int value)
        {
            return "0x"+string.Format("{0:X}", value);
        }

        private delegate bool AsUnZipDelegate(string strZipPath, string strTargetDir);

        /// <summary>
        /// Loads AsZip.dll, looks up its AsUnZip export, wraps the pointer in AsUnZipDelegate, and
        /// returns that function's result.
        /// </summary>
        public bool unzip(string strZipPath, string strTargetDir)
        {
            bool bRet = false;

            IntPtr libraryIntPtr = LoadLibrary("AsZip.dll");
            IntPtr FuncIntPtr = GetProcAddress(libraryIntPtr, "AsUnZip");

            AsUnZipDelegate zipFunction = (AsUnZipDelegate)Marshal.GetDelegateForFunctionPointer(FuncIntPtr, typeof(AsUnZipDelegate));

            bRet = zipFunction(strZipPath, strTargetDir);

            return bRet;
        }
    }
}
