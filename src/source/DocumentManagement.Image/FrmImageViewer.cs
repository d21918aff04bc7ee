/*
 * Form that shows the given image bytes in a fill-docked, inkable image viewer control.
 */
using System.Windows.Forms;

namespace MinoTia.DocumentManagement.Viewers
{
    public class FrmImageViewer : Form
    {
        public FrmImageViewer(byte[] imageBytes)
        {
            Controls.Add(new ImageViewerControl { ImageBytes = imageBytes });
        }
    }
}
