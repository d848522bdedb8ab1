/*
 * Spells a decimal amount as a string built from two lookup strings fetched by number from
 * IQT3ddiB47qLeMIQjM.avpO0LvBpfrllVhM32.FeHm0bPHPu, one indexed by digit value and one by place.
 * The decimal overload works on the amount in whole cents and walks its digits left to right. It
 * uses zeroCount to fold runs of digits equal to the 3428 string, and it forces units at group
 * positions. The string overload parses its input and defers to it.
 */
using System;
using System.Runtime.CompilerServices;

namespace Common
{
    public class Rmb
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string CmycurD(decimal num)
        {
            string unitChars = IQT3ddiB47qLeMIQjM.avpO0LvBpfrllVhM32.FeHm0bPHPu(32026);
            string digitChars = IQT3ddiB47qLeMIQjM.avpO0LvBpfrllVhM32.FeHm0bPHPu(32002);
            string digit = "";
            string strOutput = "";
            string digitText = "";
            string unitText = "";
            int zeroCount = 0;
            // The sign is dropped and the value rounded to two places before scaling.
            // Decimal.Round rounds halves to even, so -12.345 becomes 12.34 and then 1234 cents.
            num = System.Math.Round(System.Math.Abs(num), 2);

            // After rounding, num * 100 is integral, so the cast loses nothing.
            long cents = (long)(num * 100);

            //输出long
            string centsText = Convert.ToString(cents);
            int length = centsText.Length;
            // Sixteen or more cent digits, meaning amounts of 10^13 or more, return a fixed string
            // instead.
            if (length > 15)
            {
                return IQT3ddiB47qLeMIQjM.avpO0LvBpfrllVhM32.FeHm0bPHPu(32060);
            }
            // Drops the leading unit characters so that unitChars[i] gives the place of
            // centsText[i]. For "1234", the string starts at original index 11.
            unitChars = unitChars.Substring(15 - length);
            for (int i = 0; i < length; i++)
            {
                digit = centsText.Substring(i, 1);
                int index = Convert.ToInt32(digit);
                // Positions length-3, -7, -11 and -15 hold the 10^0, 10^4, 10^8 and 10^12 places
                // of the whole amount. They are handled apart so their unit can survive a matching
                // digit.
                if (i != (length - 3) && i != (length - 7) && i != (length - 11) && i != (length - 15))
                {
                    if (digit == IQT3ddiB47qLeMIQjM.avpO0LvBpfrllVhM32.FeHm0bPHPu(3428))
                    {
                        digitText = "";
                        unitText = "";
                        // zeroCount counts consecutive zero digits, so a run of zeros gives one
                        // prefix before the next nonzero digit.
                        zeroCount++;
                    }
                    else if ((digit != IQT3ddiB47qLeMIQjM.avpO0LvBpfrllVhM32.FeHm0bPHPu(3428)) && (zeroCount != 0))
                    {
                        // The first digit after a run gets the 1458 string prefixed once, then the
                        // run count resets.
                        digitText = IQT3ddiB47qLeMIQjM.avpO0LvBpfrllVhM32.FeHm0bPHPu(1458) + digitChars.Substring(index, 1);
                        unitText = unitChars.Substring(i, 1);
                        zeroCount = 0;
                    }
                    else
                    {
                        digitText = digitChars.Substring(index, 1);
                        unitText = unitChars.Substring(i, 1);
                        zeroCount = 0;
                    }
                }
                else if ((digit != IQT3ddiB47qLeMIQjM.avpO0LvBpfrllVhM32.FeHm0bPHPu(3428)) && (zeroCount != 0))
                {
                    digitText = IQT3ddiB47qLeMIQjM.avpO0LvBpfrllVhM32.FeHm0bPHPu(1458) + digitChars.Substring(index, 1);
                    unitText = unitChars.Substring(i, 1);
                    zeroCount = 0;
                }
                else if ((digit != IQT3ddiB47qLeMIQjM.avpO0LvBpfrllVhM32.FeHm0bPHPu(3428)) && (zeroCount == 0))
                {
                    digitText = digitChars.Substring(index, 1);
                    unitText = unitChars.Substring(i, 1);
                    zeroCount = 0;
                }
                else if ((digit == IQT3ddiB47qLeMIQjM.avpO0LvBpfrllVhM32.FeHm0bPHPu(3428)) && (zeroCount >= 3))
                {
                    digitText = "";
                    unitText = "";
                    zeroCount++;
                }
                else if (length >= 11)
                {
                    // A zero 10^4 digit in a nonzero group of ten-thousands still takes its unit.
                    digitText = "";
                    unitText = unitChars.Substring(i, 1);
                    zeroCount++;
                }
                else
                {
                    digitText = "";
                    unitText = unitChars.Substring(i, 1);
                    zeroCount++;
                }
                // The 10^8 and 10^0 places always emit their unit, overriding whatever the branch
                // above chose.
                if (i == (length - 11) || i == (length - 3))
                {
                    unitText = unitChars.Substring(i, 1);
                }
                strOutput = strOutput + digitText + unitText;
                // A last cent digit equal to the 3428 string gets '整' appended after it.
                if ((i == (length - 1)) && (digit == IQT3ddiB47qLeMIQjM.avpO0LvBpfrllVhM32.FeHm0bPHPu(3428)))
                {
                    strOutput = strOutput + '整';
                }
            }
            // This tests the rounded value, so inputs such as 0.004 also return this fixed string.
            if (num == 0M)
            {
                strOutput = IQT3ddiB47qLeMIQjM.avpO0LvBpfrllVhM32.FeHm0bPHPu(32068);
            }
            return strOutput;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string CmycurD(string numstr)  //转换为中文大写金额
        {
            try
            {
                // Convert.ToDecimal parses with the current culture and returns 0 for a null
                // string, which then yields the fixed zero result.
                decimal num = Convert.ToDecimal(numstr);
                return CmycurD(num);
            }
            catch
            {
                return IQT3ddiB47qLeMIQjM.avpO0LvBpfrllVhM32.FeHm0bPHPu(32078);
            }
        }

        #region Methods
        /// <summary>
        /// Empty constructor; both conversion methods are static.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        public Rmb()
        {

        }

        #endregion
    }
}
