// Stand-in for the MinoTia host: the types the plug-in uses, and a Main doing the host's part.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;

namespace MinoTia.Plugins
{
    public interface IPlugin
    {
    }
}

namespace MinoTia.HL7.ITS
{
    public class CV
    {
        public CV(string code, string codeSystem, string codeSystemName, string codeSystemVersion, string displayName, string originalText)
        {
            Code = code;
        }

        public string Code { get; }
    }
}

namespace MinoTia.DocumentManagement
{
    public interface IFile
    {
        string Name { get; }
        string FormatCode { get; }
        string MimeType { get; }
        byte[] Data { get; }
        string ClassCode { get; set; }
        IDictionary<string, object> Properties { get; }
    }

    public interface ITemplate
    {
    }

    public class DMContext
    {
    }

    public static class DocumentManagementUtility
    {
        public static IFile CreateFile(DMContext context, string name, string formatCode, string mimeType, byte[] data)
        {
            return new DMFile { Name = name, FormatCode = formatCode, MimeType = mimeType, Data = data };
        }
    }

    internal class DMFile : IFile
    {
        public string Name { get; set; }
        public string FormatCode { get; set; }
        public string MimeType { get; set; }
        public byte[] Data { get; set; }
        public string ClassCode { get; set; }
        public IDictionary<string, object> Properties { get; } = new Dictionary<string, object>();
    }
}

namespace MinoTia.DocumentManagement.Common.Controls
{
    public interface IPreviewControl
    {
        Control Control { get; }
    }

    public class PreviewControlBase : IPreviewControl
    {
        public PreviewControlBase(Control control, object first, object second)
        {
            Control = control;
        }

        public Control Control { get; }
    }
}

namespace MinoTia.DocumentManagement.Viewers
{
    public interface IDocumentViewer
    {
        string DisplayName { get; }
        Icon Icon { get; }
        Common.Controls.IPreviewControl Preview { get; }
        event ViewerDiscardedEventHandler ViewerDiscarded;
        void Initialize(ITemplate template, IFile document, DMContext context);
        IFile CreateFile(byte[] data, string name);
        bool CanHandleFile(IFile file);
        void Open();
    }

    public interface IDocumentViewerLite
    {
    }

    public delegate void ViewerDiscardedEventHandler(object sender, ViewerDiscardedEventArgs e);

    public class ViewerDiscardedEventArgs : EventArgs
    {
        public ViewerDiscardedEventArgs(bool documentChanged)
        {
            DocumentChanged = documentChanged;
        }

        public bool DocumentChanged { get; }
    }

    static class Program
    {
        static void Main(string[] args)
        {
            var viewer = (IDocumentViewer)Activator.CreateInstance(Assembly.LoadFrom(args[0]).GetTypes().First(typeof(IDocumentViewer).IsAssignableFrom));
            viewer.Initialize(null, null, new DMContext());
            IFile file = null;
            foreach (var path in args.Skip(1))
            {
                file = viewer.CreateFile(File.ReadAllBytes(path), Path.GetFileName(path));
                Console.WriteLine(string.Join(", ", file.Name, file.FormatCode, file.MimeType, file.ClassCode, viewer.CanHandleFile(file)));
            }
            viewer.Initialize(null, file, new DMContext());
            viewer.ViewerDiscarded += (sender, e) => Console.WriteLine("ViewerDiscarded " + e.DocumentChanged);
            var window = new Form { Text = viewer.DisplayName, Icon = viewer.Icon };
            window.Controls.Add(viewer.Preview.Control);
            window.Shown += (sender, e) => viewer.Open();
            Application.Run(window);
        }
    }
}
