using System.Drawing;

namespace AutoUpdate.Properties
{
    /// <summary>
    /// The program's images.
    /// </summary>
    internal class Resources
    {
        /// <summary>
        /// The logo. Its art is not in the repository, so this is a blank placeholder of the
        /// logo box's size.
        /// </summary>
        internal static Image OZ4jPCMXu()
        {
            return new Bitmap(90, 83);
        }
    }
}
