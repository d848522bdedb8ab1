/*
 * Checks that VerifyCode builds codes only from the comma-separated tokens in CodeSerial, that the
 * default code is four digits, and that the image for a four-character code is 80 by 34 pixels.
 */
using System.Linq;
using Common;
using Xunit;

namespace Tests
{
    public class VerifyCodeTests
    {
        [Fact]
        public void CodeComesFromTheSerialAndTheImageFitsIt()
        {
            var code = new VerifyCode { CodeSerial = "A,B9" };
            string text = code.CreateVerifyCode(6);
            // With the tokens "A" and "B9", six picks give between 6 and 12 characters, and
            // removing both tokens must leave nothing.
            Assert.Equal("", text.Replace("A", "").Replace("B9", ""));
            Assert.InRange(text.Length, 6, 12);
            Assert.Equal(4, new VerifyCode().CreateVerifyCode().Length);
            Assert.True(new VerifyCode().CreateVerifyCode().All(char.IsDigit));

            using (var image = new VerifyCode().CreateImageCode("1234"))
            {
                Assert.Equal(80, image.Width);
                Assert.Equal(34, image.Height);
            }
        }
    }
}
