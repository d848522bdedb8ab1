// Stand-in for the string table that the build hid from readers. It holds none of the hidden
// strings and decodes nothing: each call returns a visible placeholder naming its offset.
namespace IQT3ddiB47qLeMIQjM
{
    /// <summary>
    /// Stand-in for the hidden string table; see the comment at the top of this file.
    /// </summary>
    public static class avpO0LvBpfrllVhM32
    {
        /// <summary>
        /// Returns "#" followed by the offset, never an empty string.
        /// </summary>
        public static string FeHm0bPHPu(int offset)
        {
            return "#" + offset;
        }
    }
}
