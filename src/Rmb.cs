using System;
using System.Runtime.CompilerServices;

namespace Common
{
    public class Rmb
    {
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static string CmycurD(decimal num)
        {
            string PredefinedReadingConstantsStr2 = IQT3ddiB47qLeMIQjM.avpO0LvBpfrllVhM32.FeHm0bPHPu(32026);
            string PredefinedReadingConstantsStr = IQT3ddiB47qLeMIQjM.avpO0LvBpfrllVhM32.FeHm0bPHPu(32002);
            string str3 = "";
            string strOutput = "";
            string str6 = "";
            string str7 = "";
            int num2 = 0;
            num = System.Math.Round(System.Math.Abs(num), 2);

            // After rounding to two places this is an exact count of hundredths, e.g. 1234.5 gives
            // 123450. A value too large for long throws OverflowException here.
            long result = (long)(num * 100);

            long num3 = result;
            //输出long
            string str = Convert.ToString(num3);
            int length = str.Length;
            // The limit is 15 digits, so the largest amount is 9999999999999.99.
            if (length > 15)
            {
                return IQT3ddiB47qLeMIQjM.avpO0LvBpfrllVhM32.FeHm0bPHPu(32060);
            }
            // Keeps only the last length characters of the unit string, so the unit for digit i
            // sits at index i. With 123450, length 6 keeps the last 6.
            PredefinedReadingConstantsStr2 = PredefinedReadingConstantsStr2.Substring(15 - length);
            for (int i = 0; i < length; i++)
            {
                str3 = str.Substring(i, 1);
                int index = Convert.ToInt32(str3);
                // The last two digits are tenths and hundredths. So length-3 is the ones digit,
                // and length-7, length-11 and length-15 are the 10^4, 10^8 and 10^12 digits.
                if (i != (length - 3) && i != (length - 7) && i != (length - 11) && i != (length - 15))
                {
                    if (str3 == IQT3ddiB47qLeMIQjM.avpO0LvBpfrllVhM32.FeHm0bPHPu(3428))
                    {
                        str6 = "";
                        str7 = "";
                        // num2 counts consecutive zero digits, so a run of zeros gives one prefix
                        // before the next nonzero digit.
                        num2++;
                    }
                    else if ((str3 != IQT3ddiB47qLeMIQjM.avpO0LvBpfrllVhM32.FeHm0bPHPu(3428)) && (num2 != 0))
                    {
                        str6 = IQT3ddiB47qLeMIQjM.avpO0LvBpfrllVhM32.FeHm0bPHPu(1458) + PredefinedReadingConstantsStr.Substring(index, 1);
                        str7 = PredefinedReadingConstantsStr2.Substring(i, 1);
                        num2 = 0;
                    }
                    else
                    {
                        str6 = PredefinedReadingConstantsStr.Substring(index, 1);
                        str7 = PredefinedReadingConstantsStr2.Substring(i, 1);
                        num2 = 0;
                    }
                }
                else if ((str3 != IQT3ddiB47qLeMIQjM.avpO0LvBpfrllVhM32.FeHm0bPHPu(3428)) && (num2 != 0))
                {
                    str6 = IQT3ddiB47qLeMIQjM.avpO0LvBpfrllVhM32.FeHm0bPHPu(1458) + PredefinedReadingConstantsStr.Substring(index, 1);
                    str7 = PredefinedReadingConstantsStr2.Substring(i, 1);
                    num2 = 0;
                }
                else if ((str3 != IQT3ddiB47qLeMIQjM.avpO0LvBpfrllVhM32.FeHm0bPHPu(3428)) && (num2 == 0))
                {
                    str6 = PredefinedReadingConstantsStr.Substring(index, 1);
                    str7 = PredefinedReadingConstantsStr2.Substring(i, 1);
                    num2 = 0;
                }
                else if ((str3 == IQT3ddiB47qLeMIQjM.avpO0LvBpfrllVhM32.FeHm0bPHPu(3428)) && (num2 >= 3))
                {
                    str6 = "";
                    str7 = "";
                    num2++;
                }
                else if (length >= 11)
                {
                    // A zero 10^4 digit in a nonzero group of ten-thousands still takes its unit.
                    str6 = "";
                    str7 = PredefinedReadingConstantsStr2.Substring(i, 1);
                    num2++;
                }
                else
                {
                    str6 = "";
                    str7 = PredefinedReadingConstantsStr2.Substring(i, 1);
                    num2++;
                }
                // At the 10^8 and ones positions the unit is always written, even after zeros.
                if (i == (length - 11) || i == (length - 3))
                {
                    str7 = PredefinedReadingConstantsStr2.Substring(i, 1);
                }
                strOutput = strOutput + str6 + str7;
                // An amount whose final digit equals the zero marker gets '整' appended.
                if ((i == (length - 1)) && (str3 == IQT3ddiB47qLeMIQjM.avpO0LvBpfrllVhM32.FeHm0bPHPu(3428)))
                {
                    strOutput = strOutput + '整';
                }
            }
            // Zero replaces all the built text with one fixed string.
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
                // Convert.ToDecimal parses with the current culture, and a null string yields 0.
                // Any parse or overflow exception falls through to the fixed string below.
                decimal num = Convert.ToDecimal(numstr);
                return CmycurD(num);
            }
            catch
            {
                return IQT3ddiB47qLeMIQjM.avpO0LvBpfrllVhM32.FeHm0bPHPu(32078);
            }
        }

        #region Methods
        [MethodImpl(MethodImplOptions.NoInlining)]
        public Rmb()
        {

        }

        #endregion
    }
}
