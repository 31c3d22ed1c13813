using System;
using System.Drawing;

namespace HIOKI_PWlink
{
    /// <summary>
    /// Position and size of a window, stored with the user settings so that the window opens
    /// where it was last closed.
    /// </summary>
    [Serializable]
    public class CFormSizeInformation
    {
        /// <summary>
        /// Upper-left corner of the window on the desktop.
        /// </summary>
        public Point Location { get; set; }

        /// <summary>
        /// Width and height of the window.
        /// </summary>
        public Size Size { get; set; }

        /// <summary>
        /// Creates the information from a location and a size.
        /// </summary>
        /// <param name="location">Upper-left corner of the window.</param>
        /// <param name="size">Width and height of the window.</param>
        public CFormSizeInformation(Point location, Size size)
        {
            Location = location;
            Size = size;
        }

        /// <summary>
        /// Creates the information from the bounds of a window.
        /// </summary>
        /// <param name="bounds">Location and size of the window.</param>
        public CFormSizeInformation(Rectangle bounds)
        {
            Location = bounds.Location;
            Size = bounds.Size;
        }
    }
}
