/*
 * Pins the behaviour of the StringPlus helpers with one assertion per case. The cases cover
 * splitting and joining, truncation, SQL quoting and integer filtering, regex extraction, hashing,
 * URL encoding, HTML stripping, full-width to half-width conversion, encoding detection and
 * width-based shortening. Most cases target edges such as empty, whitespace-only, null and
 * out-of-range input.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Common;
using Xunit;

namespace Tests
{
    public class StringPlusTests
    {
        [Fact]
        public void SplitJoinAndCut()
        {
            // Empty fields between adjacent commas are kept.
            Assert.Equal(new[] { "a", "", "b" }, StringPlus.GetStrArray("a,,b"));
            Assert.Equal("a;b;c", StringPlus.GetArrayStr(new List<string> { "a", "b", "c" }, ";"));
            Assert.Equal("", StringPlus.GetArrayStr(new List<string>(), ";"));
            Assert.Equal("a,b", StringPlus.DelLastComma("a,b,"));
            Assert.Equal("  ", StringPlus.DelLastChar("  ", ","));
            Assert.Equal("abc", StringPlus.Left("abcdef", 3));
            // A length of 0 means no cut at all.
            Assert.Equal("abcdef", StringPlus.Left("abcdef", 0));
            Assert.Equal("", StringPlus.Left(null, 3));
            // A null suffix still yields "...", and the limit of 6 includes it: 3 characters plus
            // 3 dots.
            Assert.Equal("abc...", StringPlus.Left("abcdefghij", 6, null));
            // The input is trimmed first, so " ab " fits within 6 and gets no suffix.
            Assert.Equal("ab", StringPlus.Left(" ab ", 6, "..."));
            Assert.Equal("", StringPlus.Left((object)null, 6, "..."));
            // An index past the end returns empty instead of throwing.
            Assert.Equal("", StringPlus.SafeArrayValue(new[] { "a" }, 1));
            Assert.Equal("a", StringPlus.SafeArrayValue(new[] { "a" }, 0));
            Assert.True(StringPlus.IsAlreadyHave("b", new[] { "a", "b" }));
            Assert.False(StringPlus.IsAlreadyHave("c", new[] { "a", "b" }));
        }

        [Fact]
        public void SqlQuotingAndNumbers()
        {
            Assert.Equal("O''Neil", StringPlus.SafeStr("O'Neil"));
            // Whitespace-only input becomes empty rather than being quoted.
            Assert.Equal("", StringPlus.SafeStr("   "));
            Assert.Equal("'O''Neil'", StringPlus.SafeStrN("O'Neil"));
            Assert.Equal("''", StringPlus.SafeStrN((string)null));
            Assert.Equal("42", StringPlus.SafeInt("42"));
            // Only unsigned digit strings pass; a sign, spaces, extra text or empty input all
            // yield "0".
            Assert.Equal("0", StringPlus.SafeInt("-42"));
            Assert.Equal("0", StringPlus.SafeInt("4 OR 1=1"));
            Assert.Equal("0", StringPlus.SafeInt(""));
            Assert.False(StringPlus.IsNotNull(" \t"));
            Assert.Equal("", StringPlus.ToShortDate("not a date"));
        }

        [Fact]
        public void RegexMd5AndAddresses()
        {
            // Only the first match is returned, with the whitespace the pattern matched stripped:
            // " 123" becomes "123".
            Assert.Equal("123", StringPlus.RegularInput(@"\s*\d+", "ab 123 cd 45"));
            // \d* matches the empty string at position 0, so the result is empty.
            Assert.Equal("", StringPlus.RegularInput(@"\d*", "ab"));
            Assert.Equal(new[] { "123", "45" }, StringPlus.RegularsInput(@"\d+", "ab 123 cd 45").Cast<string>());
            Assert.Equal("900150983CD24FB0D6963F7D28E17F72", StringPlus.MD5("abc"));
            // Every UTF-8 byte is percent-encoded in lowercase hex, ASCII letters included; é
            // takes two bytes.
            Assert.Equal("%61%c3%a9%09", StringPlus.UrlEncode("aé\t"));
            Assert.True(StringPlus.IsIPAddress("1.2.3.4"));
            Assert.False(StringPlus.IsIPAddress("1.2.3"));
        }

        [Fact]
        public void HtmlTextWidthAndEncodings()
        {
            Assert.Equal("标题 text", StringPlus.GetHtmlText("<html><body><h1>标题</h1> <b>text</b></body></html>"));
            // Full-width letters, digits and punctuation, as well as the ideographic space U+3000,
            // map to their ASCII forms.
            Assert.Equal("AB 1!", StringPlus.FullCodeToHalfCode("ＡＢ\u3000１！"));
            // A CJK character has no half-width form and comes back unchanged.
            Assert.Equal('中', StringPlus.FullCodeToHalfCode('中'));
            // Byte-order marks decide the encoding: EF BB BF gives UTF-8, FE FF gives UTF-16
            // big-endian and FF FE gives little-endian. The shared Encoding instances are
            // returned.
            Assert.Same(Encoding.UTF8, StringPlus.GetEncoding(new byte[] { 0xEF, 0xBB, 0xBF, 0x41 }));
            Assert.Same(Encoding.BigEndianUnicode, StringPlus.GetEncoding(new byte[] { 0xFE, 0xFF, 0x00, 0x41 }));
            Assert.Same(Encoding.Unicode, StringPlus.GetEncoding(new byte[] { 0xFF, 0xFE, 0x2D, 0x4E }));
            // Without a byte-order mark, the test expects code page 936.
            Assert.Equal(936, StringPlus.GetEncoding(new byte[] { 0xD6, 0xD0, 0x41 }).CodePage);
            // Width is counted in columns, with a CJK character taking two. "中文字符" is 8 wide, so a
            // limit of 4 keeps two characters and adds dots, while "ab中" is exactly 4 wide and is
            // left alone.
            Assert.Equal("abcd...", StringPlus.stringformat("abcdef", 4));
            Assert.Equal("中文...", StringPlus.stringformat("中文字符", 4));
            Assert.Equal("ab中", StringPlus.stringformat("ab中", 4));
        }
    }
}
