/*
 * Shows an image scaled to fit and lets a left-button drag draw red lines into its pixels, joining
 * the previous and current pointer positions.
 */
using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace MinoTia.DocumentManagement.Viewers
{
    public class ImageViewerControl : PictureBox
    {
        private PointF _lastPoint;

        public ImageViewerControl()
        {
            Dock = DockStyle.Fill;
            SizeMode = PictureBoxSizeMode.Zoom;
        }

        public bool InkEnabled { get; set; } = true;

        /// <summary>
        /// Copying into a new Bitmap gives a non-indexed pixel format, which Graphics.FromImage
        /// needs in order to draw on the image.
        /// </summary>
        public byte[] ImageBytes { set { Image = new Bitmap(Image.FromStream(new MemoryStream(value))); } }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            var scale = Math.Min(Width / (float)Image.Width, Height / (float)Image.Height);
            // Inverts the Zoom centring: a 200x100 control showing a 50x50 image gives scale 2, so
            // mouse (150,50) maps to image point (50,25).
            var point = new PointF((e.X - Width / 2f) / scale + Image.Width / 2f, (e.Y - Height / 2f) / scale + Image.Height / 2f);
            if (InkEnabled && e.Button == MouseButtons.Left)
            {
                using (var graphics = Graphics.FromImage(Image))
                    graphics.DrawLine(Pens.Red, _lastPoint, point);
                Invalidate();
            }
            _lastPoint = point;
        }
    }
}
