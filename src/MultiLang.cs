/*
 * Translates UI strings by looking them up in one INI file per language. getLanguageString picks a
 * file under LangFiles in the executable's folder from a Windows locale id. It reads the
 * [Translations] key named by the original text and falls back to that text. The windows reach it
 * through getInstance with MainWindow.LANGUAGE_CODE.
 */
using System;
using System.IO;
using System.Text;
using System.Reflection;
using System.Runtime.InteropServices;

namespace LiveUpdateUI
{
    public  class MultiLang
    {
        /// <summary>
        /// Both getInstance and the constructor store into this field, so the most recently
        /// constructed object is the one getInstance returns.
        /// </summary>
        private static MultiLang m_instance = null;
        private int m_iLanguage = 0;
        public static MultiLang getInstance()
        {
            if (m_instance == null)
                m_instance = new MultiLang();

            return m_instance;
        }

        /// <summary>
        /// Because of this assignment, even a direct new MultiLang() replaces the shared instance.
        /// </summary>
        public MultiLang()
        {
            m_instance = this;
        }

        /// <summary>
        /// The original text serves both as the lookup key and as the default value, so a missing
        /// file, section or key each return the input unchanged. Example: 1036 and "OK" read key OK
        /// from LangFiles\French\French.ini, and "OK" comes back if that key is absent.
        /// </summary>
        public string getLanguageString(int iLanguage, string strOriginalString)
        {
            // Translations longer than this 512-character buffer are cut to fit.
            StringBuilder temp = new StringBuilder(512);

            // Cases are Windows locale ids; any id not listed, such as 0, uses the same English
            // file as 1033.
            switch (iLanguage)
            {
                case 1033: //English
                    GetPrivateProfileString("Translations", strOriginalString, strOriginalString, temp, 512, Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location) + "\\LangFiles\\English\\English.ini");
                    break;

                case 1028: //TChinese
                    GetPrivateProfileString("Translations", strOriginalString, strOriginalString, temp, 512, Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location) + "\\LangFiles\\TChinese\\TChinese.ini");
                    break;

                case 2052: //SChinese
                    GetPrivateProfileString("Translations", strOriginalString, strOriginalString, temp, 512, Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location) + "\\LangFiles\\SChinese\\SChinese.ini");
                    break;

                case 1036://French
                    GetPrivateProfileString("Translations", strOriginalString, strOriginalString, temp, 512, Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location) + "\\LangFiles\\French\\French.ini");
                    break;

                case 1041://Japanese
                    GetPrivateProfileString("Translations", strOriginalString, strOriginalString, temp, 512, Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location) + "\\LangFiles\\Japanese\\Japanese.ini");
                    break;

                case 1031:
                    GetPrivateProfileString("Translations", strOriginalString, strOriginalString, temp, 512, Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location) + "\\LangFiles\\German\\German.ini");
                    break;

                case 1040:
                    GetPrivateProfileString("Translations", strOriginalString, strOriginalString, temp, 512, Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location) + "\\LangFiles\\Italian\\Italian.ini");
                    break;


                case 1042://Korean
                    GetPrivateProfileString("Translations", strOriginalString, strOriginalString, temp, 512, Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location) + "\\LangFiles\\Korean\\Korean.ini");
                    break;


                case 3082://Spanish
                    GetPrivateProfileString("Translations", strOriginalString, strOriginalString, temp, 512, Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location) + "\\LangFiles\\Spanish\\Spanish.ini");
                    break;

                case 1046://Portuguese
                    GetPrivateProfileString("Translations", strOriginalString, strOriginalString, temp, 512, Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location) + "\\LangFiles\\Portuguese\\Portuguese.ini");
                    break;

                case 1049://Russian
                    GetPrivateProfileString("Translations", strOriginalString, strOriginalString, temp, 512, Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location) + "\\LangFiles\\Russian\\Russian.ini");
                    break;

                case 1055://Turkish
                    GetPrivateProfileString("Translations", strOriginalString, strOriginalString, temp, 512, Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location) + "\\LangFiles\\Turkish\\Turkish.ini");
                    break;

                default://English
                    GetPrivateProfileString("Translations", strOriginalString, strOriginalString, temp, 512, Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location) + "\\LangFiles\\English\\English.ini");
                    break;
            }

            // A key present with an empty value, for example "OK=", makes the lookup return an
            // empty string. That result is replaced here by the original text, so a label is not
            // left blank.
            if (temp.ToString().Equals(""))
                return strOriginalString;
            else
                return temp.ToString();
        }

        [DllImport("kernel32", CharSet = CharSet.Unicode)]
        private static extern int WritePrivateProfileString(string section, string key, string val, string filePath);

        /// <summary>
        /// Unicode form of the INI reader; it returns the number of characters copied, which this
        /// class does not use.
        /// </summary>
        [DllImport("kernel32.dll", CharSet = CharSet.Unicode)]
        private static extern int GetPrivateProfileString(
            string section,
            string key,
            string def,
            StringBuilder retVal,
            int size,
            string filePath);
    }
}
