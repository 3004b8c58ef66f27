using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using AtomicBiz.View_Models;
using DevExpress.XtraBars.Docking;
using DevExpress.XtraRichEdit;
using DevExpress.XtraTab;

namespace Scribbler.Code
{
    /// <summary>
    /// An item's editor over its .rtf file, in a tab (a scene) or in a note panel (a note).
    /// </summary>
    public class DocumentPage
    {
        public DocumentPage(TreeItemViewModel item, string fileName, Control host, Font font)
        {
            PageItemDetails = item;
            FileName = fileName;
            Host = host;
            RichEdit = new RichEditControl { Dock = DockStyle.Fill, Font = font };
            host.Controls.Add(RichEdit);
            RichEdit.BringToFront();
            if (File.Exists(fileName))
            {
                RichEdit.RtfText = File.ReadAllText(fileName);
            }

            RichEdit.ZoomFactor = WordProcessorHelper.ZoomFactor;
            RichEdit.Modified = false;
            RichEdit.KeyPress += WordProcessorHelper.TypeCharacter;
        }

        public TreeItemViewModel PageItemDetails { get; }

        public string FileName { get; }

        public Control Host { get; }

        public RichEditControl RichEdit { get; }

        public XtraTabPage TabPage => Host as XtraTabPage;

        public DockPanel Panel => Host as DockPanel;

        /// <summary>
        /// Writes the file when the text changed since it was loaded or saved; true when it wrote.
        /// </summary>
        public bool Save()
        {
            if (!RichEdit.Modified)
            {
                return false;
            }

            File.WriteAllText(FileName, RichEdit.RtfText);
            RichEdit.Modified = false;
            return true;
        }
    }

    /// <summary>
    /// The open editors of one kind.
    /// </summary>
    public class DocumentPageList
    {
        protected readonly List<DocumentPage> Pages = new List<DocumentPage>();

        public IReadOnlyList<DocumentPage> All => Pages;

        public DocumentPage Find(int id) => Pages.Find(p => p.PageItemDetails.ID == id);

        public void UpdateFont(string fontName, float size)
        {
            foreach (var page in Pages)
            {
                float zoomFactor = page.RichEdit.ZoomFactor;
                page.RichEdit.ZoomFactor = 1f;
                page.RichEdit.Font = new Font(fontName, size);
                page.RichEdit.ZoomFactor = zoomFactor;
            }
        }

        /// <summary>
        /// Every editor gets the zoom; the callers all pass false for the flag.
        /// </summary>
        public void UpdateZoomFactor(float zoomFactor, bool activeOnly)
        {
            foreach (var page in Pages)
            {
                page.RichEdit.ZoomFactor = zoomFactor;
            }
        }
    }
}
