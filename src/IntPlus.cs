/*
 * Converts a string to an int, giving 0 for null, empty or text that PageValidate.IsNumberSign
 * rejects.
 */
namespace Common
{
    public class IntPlus
    {
        public static int Parse(string str)
        {
            int num = 0;
            if (!string.IsNullOrEmpty(str) && PageValidate.IsNumberSign(str))
            {
                num = int.Parse(str);
            }
            return num;
        }
    }
}
