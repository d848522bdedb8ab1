/*
 * Redirects Console output into a WinForms TextBox. Each string write is queued onto the control's
 * UI thread, so code on any thread can write to the console.
 */
using System;
using System.Text;
using System.Windows.Forms;
using System.IO;

namespace Common
{
    public class ConsoleHelper : TextWriter
    {
        private TextBox textBox;
        public ConsoleHelper(TextBox textBox)
        {
            this.textBox = textBox;
            // After construction, every Console.Write and WriteLine in the process goes to this
            // writer until Console.Out is replaced.
            Console.SetOut(this);
        }

        public override void Write(string value)
        {
            try
            {
                // Text written before the control's window handle exists is dropped, and any
                // exception raised while queuing the append is swallowed.
                if (!textBox.IsHandleCreated) return;
                textBox.BeginInvoke(new System.Threading.ThreadStart(() =>
                {
                    // Appending value + "" turns a null value into an empty append.
                    textBox.AppendText(value + "");
                }));
            }
            catch (Exception)
            {
            }
        }

        public override void WriteLine(string value)
        {
            try
            {
                if (!textBox.IsHandleCreated) return;
                textBox.BeginInvoke(new System.Threading.ThreadStart(() =>
                {
                    textBox.AppendText(value + "\r\n");
                }));
            }
            catch (Exception)
            {
            }
        }

        public override Encoding Encoding
        {
            get { return System.Text.Encoding.UTF8; }
        }

    }
}
