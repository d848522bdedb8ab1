/*
 * Generates verification codes and renders them as distorted images. CreateVerifyCode builds a
 * code from cryptographically random picks among the comma-separated CodeSerial entries.
 * CreateImageCode draws a code with random colors and fonts, noise dots and a border, then warps
 * the drawing along a sine wave through TwistImage. CreateImageOnPage writes that image to an HTTP
 * response as JPEG. The public properties hold the settings each call reads, so a change applies
 * to later calls.
 */
namespace Common
{
    using System;
    using System.Drawing;
    using System.Drawing.Drawing2D;
    using System.IO;
    using System.Security.Cryptography;
    using System.Web;

    public class VerifyCode
    {
        /// <summary>
        /// Default code length, which also sets the number of noise dots.
        /// </summary>
        private int length = 4;
        private int fontSize = 16;
        private int padding = 2;
        private bool chaos = true;
        private Color chaosColor = Color.LightGray;
        private Color backgroundColor = Color.White;
        private Color[] colors = new Color[] { Color.Black, Color.Red, Color.DarkBlue, Color.Green, Color.Orange, Color.Brown, Color.DarkCyan, Color.Purple };
        private string[] fonts = new string[] { "Arial", "Georgia" };
        /// <summary>
        /// Comma-separated entries that CreateVerifyCode draws from, each pick appending one whole
        /// entry.
        /// </summary>
        private string codeSerial = "1,2,3,4,5,6,7,8,9";

        /// <summary>
        /// Sizes the bitmap from the code, giving each character a cell of FontSize + Padding
        /// pixels. With the defaults and 4 characters, cellWidth is 18, width is 4*18+4+4 = 80 and
        /// height is 16*2+2 = 34. The caller owns the returned bitmap and must dispose it.
        /// </summary>
        public Bitmap CreateImageCode(string code)
        {
            int fontSize = this.FontSize;
            int cellWidth = fontSize + this.Padding;
            int width = (code.Length * cellWidth) + 4 + (this.Padding * 2);
            int height = (fontSize * 2) + this.Padding;
            Bitmap image = new Bitmap(width, height);
            Graphics graphics = Graphics.FromImage(image);
            graphics.Clear(this.BackgroundColor);
            Random random = new Random();
            if (this.Chaos)
            {
                Pen pen = new Pen(this.ChaosColor, 0f);
                // Noise follows the Length setting rather than code.Length, giving 40 dots by
                // default.
                int dotCount = this.Length * 10;
                for (int i = 0; i < dotCount; i++)
                {
                    int dotX = random.Next(image.Width);
                    int dotY = random.Next(image.Height);
                    graphics.DrawRectangle(pen, dotX, dotY, 1, 1);
                }
                pen.Dispose();
            }
            int x;
            int y;
            // Splits the free vertical space into quarters to get two heights that alternate
            // between characters. With the defaults, space is 34-16-4 = 14 and quarter is 3, so
            // even characters sit at y 3 and odd ones at y 6.
            int space = height - this.FontSize - (this.Padding * 2);
            int quarter = space / 4;
            int evenY = quarter;
            int oddY = quarter * 2;
            for (int j = 0; j < code.Length; j++)
            {
                // The upper bound is exclusive, so every color and font can be picked.
                int colorIndex = random.Next(this.Colors.Length);
                int fontIndex = random.Next(this.Fonts.Length);
                Font font = new Font(this.Fonts[fontIndex], fontSize, FontStyle.Bold);
                Brush brush = new SolidBrush(this.Colors[colorIndex]);
                if ((j % 2) == 1)
                {
                    y = oddY;
                }
                else
                {
                    y = evenY;
                }
                x = j * cellWidth;
                graphics.DrawString(code.Substring(j, 1), font, brush, x, y);
                font.Dispose();
                brush.Dispose();
            }
            using (Pen border = new Pen(Color.Gainsboro, 0f))
            {
                graphics.DrawRectangle(border, 0, 0, image.Width - 1, image.Height - 1);
            }
            graphics.Dispose();
            Bitmap drawn = image;
            // The warp writes into a new bitmap, so the unwarped one is disposed once it has been
            // copied.
            image = this.TwistImage(drawn, true, 8.0, 4.0);
            drawn.Dispose();
            return image;
        }

        /// <summary>
        /// Copies each source pixel into a new white bitmap of the same size, shifted by a sine
        /// wave. With bXDir, row j moves sideways by (int)(sin(2πj/Height + dPhase) * dMultValue),
        /// one full period over the height; otherwise columns move vertically over the width. The
        /// cast truncates toward zero, pixels pushed out of bounds are dropped and uncovered spots
        /// stay white. Example: Height 34, j 0, phase 4, amplitude 8 gives sin(4) ≈ -0.757, so
        /// -6.05 and a shift of -6.
        /// </summary>
        public Bitmap TwistImage(Bitmap srcBmp, bool bXDir, double dMultValue, double dPhase)
        {
            Bitmap image = new Bitmap(srcBmp.Width, srcBmp.Height);
            Graphics graphics = Graphics.FromImage(image);
            graphics.FillRectangle(Brushes.White, 0, 0, image.Width, image.Height);
            graphics.Dispose();
            double waveLength = bXDir ? image.Height : image.Width;
            for (int i = 0; i < image.Width; i++)
            {
                for (int j = 0; j < image.Height; j++)
                {
                    double angle = bXDir ? ((2 * Math.PI * j) / waveLength) : ((2 * Math.PI * i) / waveLength);
                    angle += dPhase;
                    double sine = Math.Sin(angle);
                    int x = bXDir ? (i + ((int) (sine * dMultValue))) : i;
                    int y = bXDir ? j : (j + ((int) (sine * dMultValue)));
                    Color pixel = srcBmp.GetPixel(i, j);
                    if (((x >= 0) && (x < image.Width)) && ((y >= 0) && (y < image.Height)))
                    {
                        image.SetPixel(x, y, pixel);
                    }
                }
            }
            return image;
        }

        public string CreateVerifyCode()
        {
            return this.CreateVerifyCode(0);
        }

        /// <summary>
        /// A codeLen of 0 selects the Length setting, and a negative one returns an empty string.
        /// The result has codeLen characters only when every entry is a single character.
        /// </summary>
        public string CreateVerifyCode(int codeLen)
        {
            if (codeLen == 0)
            {
                codeLen = this.Length;
            }
            string[] serials = this.CodeSerial.Split(new char[] { ',' });
            string code = "";
            using (RandomNumberGenerator random = RandomNumberGenerator.Create())
            {
                byte[] buffer = new byte[4];
                for (int i = 0; i < codeLen; i++)
                {
                    random.GetBytes(buffer);
                    // Reads four random bytes as an unsigned integer and takes it modulo the entry
                    // count to get an index in range.
                    int pick = (int) (BitConverter.ToUInt32(buffer, 0) % (uint) serials.Length);
                    code = code + serials[pick];
                }
            }
            return code;
        }

        public void CreateImageOnPage(string code, HttpContext context)
        {
            // Encodes the image fully in memory before clearing the response, so the response
            // changes only after encoding succeeds.
            MemoryStream stream = new MemoryStream();
            Bitmap image = this.CreateImageCode(code);
            image.Save(stream, System.Drawing.Imaging.ImageFormat.Jpeg);
            context.Response.ClearContent();
            context.Response.ContentType = "image/jpeg";
            // ToArray holds only the image's bytes; GetBuffer would add the unused capacity.
            context.Response.BinaryWrite(stream.ToArray());
            stream.Close();
            stream = null;
            image.Dispose();
            image = null;
        }

        public int Length
        {
            get
            {
                return this.length;
            }
            set
            {
                this.length = value;
            }
        }

        public int FontSize
        {
            get
            {
                return this.fontSize;
            }
            set
            {
                this.fontSize = value;
            }
        }

        public int Padding
        {
            get
            {
                return this.padding;
            }
            set
            {
                this.padding = value;
            }
        }

        public bool Chaos
        {
            get
            {
                return this.chaos;
            }
            set
            {
                this.chaos = value;
            }
        }

        public Color ChaosColor
        {
            get
            {
                return this.chaosColor;
            }
            set
            {
                this.chaosColor = value;
            }
        }

        public Color BackgroundColor
        {
            get
            {
                return this.backgroundColor;
            }
            set
            {
                this.backgroundColor = value;
            }
        }

        /// <summary>
        /// Colors and Fonts each need at least one entry, because CreateImageCode indexes them with
        /// random.Next(Length), which gives 0 for an empty array and the lookup then fails.
        /// </summary>
        public Color[] Colors
        {
            get
            {
                return this.colors;
            }
            set
            {
                this.colors = value;
            }
        }

        public string[] Fonts
        {
            get
            {
                return this.fonts;
            }
            set
            {
                this.fonts = value;
            }
        }

        public string CodeSerial
        {
            get
            {
                return this.codeSerial;
            }
            set
            {
                this.codeSerial = value;
            }
        }
    }
}
