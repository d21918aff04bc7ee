/*
 * xUnit tests for the image document viewer: how file names map to format, MIME type, class and
 * type codes, which files it accepts, cloning, the preview after repeated initialization, and
 * opening a full viewer. A helper builds a 1-bit BMP of a chosen width and initializes the viewer
 * with it; Preview and Open call it before checking state.
 */
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Windows.Forms;
using MinoTia.HL7.ITS;
using Xunit;

namespace MinoTia.DocumentManagement.Viewers.Tests
{
    public class ImageDocumentViewerTests
    {
        /// <summary>
        /// xUnit creates a new test class instance per fact, so each test gets a fresh viewer.
        /// </summary>
        private readonly ImageDocumentViewer _viewer = new ImageDocumentViewer();

        [Fact]
        public void Attach()
        {
            // Null data is enough here; the upper-case extensions in this test show that the
            // mapping to image types ignores case.
            var file = _viewer.CreateFile(null, "a.TIF");

            Assert.Equal(new[] { "Generic Image", "image/tiff", "IMAGING", "34108-1" }, new[] { file.FormatCode, file.MimeType, file.ClassCode, ((CV)file.Properties["typeCode"]).Code });
            Assert.Equal(new[] { "image/jpeg", "image/bmp" }, new[] { _viewer.CreateFile(null, "a.jpg").MimeType, _viewer.CreateFile(null, "a.BMP").MimeType });
            Assert.True(_viewer.CanHandleFile(file));
            // A file whose format code is PDF must be rejected.
            Assert.False(_viewer.CanHandleFile(DocumentManagementUtility.CreateFile(null, "a", "PDF", null, null)));
        }

        [Fact]
        public void Clone()
        {
            var file = _viewer.CreateFile(new byte[1], "a.jpg");
            var clone = _viewer.Clone(file, "b.jpg");

            // The clone takes the new name but keeps the format code and the data.
            Assert.Equal(new object[] { "b.jpg", "Generic Image", file.Data }, new object[] { clone.Name, clone.FormatCode, clone.Data });
        }

        [Fact]
        public void Preview()
        {
            Show(10);
            var control = (ImageViewerControl)_viewer.Preview.Control;
            Show(20);

            // The preview must show the 20-pixel-wide image from the second Show, and the control
            // from the first has inking off.
            Assert.Equal(20, ((PictureBox)_viewer.Preview.Control).Image.Width);
            Assert.False(control.InkEnabled);
        }

        [Fact]
        public void Open()
        {
            Show(10);
            var changed = true;
            // changed starts true, so the final assert fails if the event never fires.
            _viewer.ViewerDiscarded += (sender, e) => changed = e.DocumentChanged;
            _viewer.Open();
            var viewer = Application.OpenForms[0];

            // The 1-bit source must reach the viewer as 32bpp ARGB.
            Assert.Equal(PixelFormat.Format32bppArgb, ((PictureBox)viewer.Controls[0]).Image.PixelFormat);
            viewer.Close();
            Assert.False(changed);
        }

        [Fact]
        public void Icon()
        {
            Assert.Equal(32, _viewer.Icon.Width);
        }

        private void Show(int width)
        {
            var stream = new MemoryStream();
            // Width varies per call so Preview can tell the two images apart.
            new Bitmap(width, 10, PixelFormat.Format1bppIndexed).Save(stream, ImageFormat.Bmp);
            _viewer.Initialize(null, _viewer.CreateFile(stream.ToArray(), "a.bmp"), new DMContext());
        }
    }
}
