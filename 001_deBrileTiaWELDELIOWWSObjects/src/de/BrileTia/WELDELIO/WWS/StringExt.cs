#define WWS
#define Landmaschinen

using System;
using de.BrileTia.Core;
using System.IO;
using System.Linq;
using System.Linq.Expressions;

namespace de.BrileTia.WELDELIO.WWS
{
    public static class StringExt
    {
        /// <summary>
        /// Extensions are stored upper case with the leading dot, matching what Path.GetExtension
        /// returns after ToUpper, so comparisons need no case folding.
        /// </summary>
        public static readonly string[] FileExts = new[] { ".BMP", ".JPG", ".JPEG", ".PNG", ".GIF", ".TIF", ".TIFF", ".ICO" };
        /// <summary>
        /// Check if filename has a WPF supported picture file extension.
        /// </summary>
        public static bool IsValidWPFImageFile(this string sender)
        {
            // Get filename's extension.
            sender = Path.GetExtension(sender);

            // Make it upper case.
            sender = sender.ToUpper();

            // Check for a match.
            return FileExts.Contains(s => s == sender);
        }
    }
}
