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
        public void GetPYStringGivesTheInitialOfEachBandAndKeepsAsciiAndSymbols()
        {
            Assert.Equal(936, Encoding.Default.CodePage);
            // The first and last chars of the first band (A), a middle band (N) and the last band (Z).
            string bands = Gbk(45217) + Gbk(45252) + Gbk(50403) + Gbk(54481) + Gbk(55289);
            Assert.Equal("AANZZ", ChineseConvertor.GetPYString(bands));
            Assert.Equal("WZYHSEO GJ", ChineseConvertor.GetPYString("网站优化SEO 工具"));
            Assert.Equal("BJTJ x1，", ChineseConvertor.GetPYString("北京天津 x1" + Gbk(0xA3AC)));
            // Control chars that encode to one byte come back as they are.
            Assert.Equal("A\u007f\u0085B", ChineseConvertor.GetPYString("啊\u007f\u0085北"));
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
