/*
 * Builds a new Icon from an embedded assembly resource stream on every access.
 */
using System.Drawing;

namespace MinoTia.DocumentManagement.Imaging.Properties
{
    internal static class Resources
    {
        internal static Icon Image_32_32b { get { return new Icon(typeof(Resources).Assembly.GetManifestResourceStream("Image_32_32b.ico")); } }
    }
}
