/*
 * Keeps the scene editors in step with the word processor's tab control. Opening adds a tab and
 * then builds its editor inside it. Closing removes the editor from the list, removes the tab and
 * disposes it. Pages are found by file name, by tab, or by item id through the base list.
 * ActivePage is the editor that owns the selected tab, so it is null when the selected tab has no
 * editor.
 */
using System.Drawing;
using System.Linq;
using AtomicBiz.View_Models;
using DevExpress.XtraTab;

namespace Scribbler.Code.Managers
{
    /// <summary>
    /// The scenes open in the word processor's tabs.
    /// </summary>
    public class DocumentPages : DocumentPageList
    {
        private readonly XtraTabControl _tabs;

        public DocumentPages(XtraTabControl tabs)
        {
            _tabs = tabs;
        }

        public DocumentPage ActivePage => GetPage(_tabs.SelectedTabPage);

        public DocumentPage GetPage(string fileName) => Pages.FirstOrDefault(p => p.FileName == fileName);

        public DocumentPage GetPage(XtraTabPage tabPage) => Pages.FirstOrDefault(p => p.TabPage == tabPage);

        public DocumentPage OpenPage(TreeItemViewModel item, string fileName, Font font)
        {
            var tabPage = new XtraTabPage { Text = item.Caption };
            _tabs.TabPages.Add(tabPage);
            var page = new DocumentPage(item, fileName, tabPage, font);
            Pages.Add(page);
            return page;
        }

        public void ClosePage(int id)
        {
            var page = Find(id);
            if (page != null)
            {
                ClosePage(page);
            }
        }

        /// <summary>
        /// Closes without saving; the callers save first where the text is kept.
        /// </summary>
        public void ClosePage(DocumentPage page)
        {
            Pages.Remove(page);
            _tabs.TabPages.Remove(page.TabPage);
            // Disposing the tab also disposes the editor it hosts, as WinForms disposes child
            // controls with their parent.
            page.TabPage.Dispose();
        }
    }
}
