using System.Text.RegularExpressions;

namespace Common
{
    /// <summary>
    /// Checks whether page input is a number in one of the accepted forms. Null or empty text is
    /// never a number.
    /// </summary>
    public class PageValidate
    {
        private static readonly Regex RegNumber = new Regex("^[0-9]+$");
        private static readonly Regex RegNumberSign = new Regex("^[+-]?[0-9]+$");
        private static readonly Regex RegDecimal = new Regex(@"^[0-9]+(\.[0-9]+)?$");

        /// <summary>
        /// Digits only.
        /// </summary>
        public static bool IsNumber(string inputData)
        {
            return !string.IsNullOrEmpty(inputData) && RegNumber.IsMatch(inputData);
        }

        /// <summary>
        /// An optional + or - followed by digits.
        /// </summary>
        public static bool IsNumberSign(string inputData)
        {
            return !string.IsNullOrEmpty(inputData) && RegNumberSign.IsMatch(inputData);
        }

        /// <summary>
        /// Digits with an optional fractional part, such as 12 or 12.5.
        /// </summary>
        public static bool IsDecimal(string inputData)
        {
            return !string.IsNullOrEmpty(inputData) && RegDecimal.IsMatch(inputData);
        }

        /// <summary>
        /// An integer or a decimal, in the form IsDecimal accepts.
        /// </summary>
        public static bool IsIntOrDecimal(string inputData)
        {
            return IsDecimal(inputData);
        }
    }
}
