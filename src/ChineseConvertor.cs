/*
 * Turns strings into a form where each non-ASCII char becomes one capital letter, chosen by
 * looking up the char's encoded bytes in a table of ranges, and offers two independent character
 * checks. GetPYString walks the input and hands every char at or above 127 to GetPYChar, which
 * encodes it with the system's default code page. IsEnglishCharacter and HaveChineseCode share no
 * state with the conversion or with each other.
 */
using System.Text;
using System.Text.RegularExpressions;

namespace Common
{
    public class ChineseConvertor
    {
        /// <summary>
        /// ASCII chars (codes below 127), a space included, are kept as they are. Every other char
        /// goes to GetPYChar. An empty input returns "", and a null input throws.
        /// </summary>
        public static string GetPYString(string str)
        {
            string tempStr = "";
            foreach (char c in str)
            {
                // The char 127 is not below 127, so it goes to GetPYChar; there it encodes to one
                // byte and comes back unchanged.
                if (c < 127)
                {//字母和符号原样保留 
                    tempStr += c.ToString();
                }
                else
                {//累加拼音声母 
                    tempStr += GetPYChar(c.ToString());
                }
            }
            return tempStr;
        }

        public static bool IsEnglishCharacter(string strin)
        {
            // The loop returns false at the first char outside A-Z and a-z, so digits, spaces and
            // punctuation all fail. An empty string returns true, and a null string throws.
            for (int i = 0; i < strin.Length; i++)
            {
                char letter = strin.Substring(i, 1).ToCharArray()[0];
                // 65-90 are 'A'-'Z' and 97-122 are 'a'-'z', and a char fails only when it lies
                // outside both ranges.
                if ((letter > 122 || letter < 97) && (letter > 90 || letter < 65))
                {
                    return false;
                }

            }
            return true;
        }

        /// <summary>
        /// One char anywhere in the range is enough for a match, and an empty string returns false.
        /// </summary>
        public static bool HaveChineseCode(string testString)
        {
            //汉字的Unicode编码范围：0x4E00-0x9FFF
            //Unicode编码：4E00~9FA5是汉字
            if (Regex.IsMatch(testString, @"[\u4e00-\u9fa5]"))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// The char is encoded with Encoding.Default, so the result depends on the system's ANSI
        /// code page. A char that encodes to one byte comes back as it is.
        /// </summary>
        public static string GetPYChar(string c)
        {
            if (c == "")
            {
                return "";
            }
            byte[] array = System.Text.Encoding.Default.GetBytes(c);
            // Two or more bytes are combined as first*256+second. For example, bytes 176 and 161
            // give 45217, which falls in [45217, 45253) and returns "A". A single byte gives a
            // value below 256, so it passes the first test and is returned as it is.
            int i = array.Length > 1 ? array[0] * 256 + array[1] : array[0];
            // The branches test upper bounds in ascending order, so the result is the letter of
            // the first bound the value is below. No branch returns I, U or V.
            if (i < 45217)
            {
                return c;
            }
            else if (i < 45253)
            {
                return "A";
            }
            else if (i < 45761)
            {
                return "B";
            }
            else if (i < 46318)
            {
                return "C";
            }
            else if (i < 46826)
            {
                return "D";
            }
            else if (i < 47010)
            {
                return "E";
            }
            else if (i < 47297)
            {
                return "F";
            }
            else if (i < 47614)
            {
                return "G";
            }
            else if (i < 48119)
            {
                return "H";
            }
            else if (i < 49062)
            {
                return "J";
            }
            else if (i < 49324)
            {
                return "K";
            }
            else if (i < 49896)
            {
                return "L";
            }
            else if (i < 50371)
            {
                return "M";
            }
            else if (i < 50614)
            {
                return "N";
            }
            else if (i < 50622)
            {
                return "O";
            }
            else if (i < 50906)
            {
                return "P";
            }
            else if (i < 51387)
            {
                return "Q";
            }
            else if (i < 51446)
            {
                return "R";
            }
            else if (i < 52218)
            {
                return "S";
            }
            else if (i < 52698)
            {
                return "T";
            }
            else if (i < 52980)
            {
                return "W";
            }
            else if (i < 53689)
            {
                return "X";
            }
            else if (i < 54481)
            {
                return "Y";
            }
            else if (i < 55290)
            {
                return "Z";
            }
            // Values of 55290 and above also end here and yield "A".
            return "A";
        }
    }
}
