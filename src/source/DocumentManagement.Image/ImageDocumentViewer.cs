/*
 * Connects generic image files to the document manager: it claims files whose format code equals
 * FORMAT, shows them in a separate image window or an embedded preview control, and builds new
 * files tagged with that format. Initialize stores the document and context that Open, Preview and
 * CreateFile later read, so it must run first. Closing the window raises ViewerDiscarded,
 * reporting the document as unchanged.
 */
using System.IO;
using MinoTia.DocumentManagement.Common.Controls;
using MinoTia.DocumentManagement.Imaging.Properties;
using System.Windows.Forms;
using System.Drawing;
using MinoTia.HL7.ITS;
using MinoTia.Plugins;

namespace MinoTia.DocumentManagement.Viewers
{  
    public class ImageDocumentViewer : IDocumentViewer, IPlugin
    {
        /// <summary>
        /// Stamped on files by CreateFile, matched by CanHandleFile and returned as PluginName, so
        /// changing it stops files already stored with the old code from matching.
        /// </summary>
        private const string FORMAT = "Generic Image";
       
		private IFile _document;
        private Form _viewer;
        private IPreviewControl _previewControl;

        public bool AllowNew { get { return false; } }
        public bool AllowAttach { get { return true; } }
        public string DisplayName
        {
            get { return "Image"; }
        }       

        private string _filterPattern = "*.jpg,*.jpeg,*.bmp,*.tif,*.tiff";
        public string FilterPattern
        {
            get { return _filterPattern; }
            set { _filterPattern = value; }
        }

        public bool CanHandleFile(IFile file)
        {
            // Matching is an exact, case-sensitive comparison of the stored format code; name and
            // content are not inspected.
            if (file.FormatCode == FORMAT)
                return true;
            else
                return false;
        }

        public bool CanHandleFile(string fileName, byte[] data)
        {
            return false;
        }

        public IFile Clone(IFile file, string newName)
        {
            // Goes through CreateFile, so the copy takes its MIME type from newName's extension
            // and gets fresh class and type codes.
            return CreateFile(file.Data, newName);
        }

        public string TemplateFilterPattern { get { return ""; } }

        public IFile GetFile()
        {
            return _document;
        }

        public Icon Icon { get { return Resources.Image_32_32b; } }

        private DMContext _context;

        public void Initialize(ITemplate template, IFile document, DMContext context)
        {
            _document = document;
            _context = context;
        }

        public void New()
        {
 
        }

        public void Open()
        {
            // Each call creates a new window and replaces _viewer; earlier windows keep their
            // handler, so closing any of them raises ViewerDiscarded.
            _viewer = new FrmImageViewer(_document.Data);
            _viewer.FormClosed += viewer_FormClosed;
            _viewer.Show();
        }


        public IPreviewControl Preview
        {
            get
            {
                // The control is built once and reused, but its bytes are reassigned on every get
                // so it always shows the current document.
                if (_previewControl == null)
                {
                    var imageviewerControl = new ImageViewerControl();
                    imageviewerControl.InkEnabled = false;
                    _previewControl = new PreviewControlBase(imageviewerControl, null, null);
                }

                ((ImageViewerControl)_previewControl.Control).ImageBytes = _document.Data;

                return _previewControl;
            }
        }

        public void Print(int copies)
        {
            // Both printing and print preview just open the viewer window.
            Open();
        }

        public void ShowPrintPreview()
        {
            Open();
        }

        public event ViewerDiscardedEventHandler ViewerDiscarded;

        public IDocumentViewerLite CreateNewDocumentViewerLite()
        {
            return null;
        }

        public string PluginName
        {
            get { return FORMAT; }
        }

        private void viewer_FormClosed(object sender, FormClosedEventArgs e)
        {
            // DocumentChanged is always false, so listeners are told nothing was modified.
            OnViewerDiscarded(new ViewerDiscardedEventArgs(DocumentChanged));
        }

        protected void OnViewerDiscarded(ViewerDiscardedEventArgs e)
        {
            if (ViewerDiscarded != null)
                ViewerDiscarded(this, e);
        }

        private bool DocumentChanged
        {
            get { return false; }
        }

        public IFile CreateFile(byte[] data, string name)
        {
            var file = DocumentManagementUtility.CreateFile(_context, name, FORMAT, GetMimeType(name), data);
            file.ClassCode = "IMAGING";

            // Every created file gets this same LOINC-coded typeCode.
            file.Properties["typeCode"] = new CV("34108-1", "2.16.840.1.113883.6.1", "LOINC", null, "Outpatient Evaluation And Management", null);

            return file;
        }

        private string GetMimeType(string fileName)
        {
            // Example: "scan.JPG" gives "JPG", mapped to "jpeg", returning "image/jpeg"; "x.tif"
            // gives "image/tiff"; a name without an extension gives "image/".
            var ext = Path.GetExtension(fileName).Replace(".", "");

            switch (ext.ToUpper())
            {
                case "JPG":
                    ext = "jpeg";
                    break;
                case "TIF":
                    ext = "tiff";
                    break;
            }

            return "image/" + ext.ToLower();
        }

        public Icon GetIcon(IFile file)
        {
            return Icon;
        }

        public bool Sign()
        {
            throw new System.Exception("The method or operation is not implemented.");
        }
    }
}
