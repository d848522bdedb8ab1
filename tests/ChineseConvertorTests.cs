using System.Text;
using Common;
using Xunit;

namespace Tests
{
    public class ChineseConvertorTests
    {
        /// <summary>
        /// The character whose GBK code is the given number.
        /// </summary>
        private static string Gbk(int code)
        {
            return Encoding.GetEncoding(936).GetString(new[] { (byte)(code >> 8), (byte)code });
        }

        [Fact]
        public void GetPYStringGivesTheLetterOfEachBandAndKeepsAscii()
        {
            Assert.Equal(936, Encoding.Default.CodePage);
            string text = Gbk(0xB0A1) + "x1" + Gbk(0xC9A1) + Gbk(0xCEA1) + Gbk(0xD0A1) + Gbk(0xD6D0);
            Assert.Equal("Bx1TXYA", ChineseConvertor.GetPYString(text));
            Assert.Equal("", ChineseConvertor.GetPYChar(""));
        }

        [Fact]
        public void EnglishAndChineseChecks()
        {
            Assert.True(ChineseConvertor.IsEnglishCharacter("abcXYZ"));
            Assert.True(ChineseConvertor.IsEnglishCharacter(""));
            Assert.False(ChineseConvertor.IsEnglishCharacter("ab1"));
            Assert.False(ChineseConvertor.IsEnglishCharacter("a[b"));
            Assert.True(ChineseConvertor.HaveChineseCode("seo优化"));
            Assert.False(ChineseConvertor.HaveChineseCode("seo ok"));
        }
    }
}
