using System.Drawing;

namespace MideTro.QuickNotes
{
    /// <summary>
    /// The "New QuickNote" button's image: a blank placeholder.
    /// </summary>
    internal static class ButtonImageProvider
    {
        internal static Image GetNewNoteImage()
        {
            return new Bitmap(16, 16);
        }
    }
}
