using System.Drawing;
using System.Windows.Forms;
using AtomicBiz.View_Models;
using DevExpress.XtraBars.Docking;

namespace Scribbler.Code.Notes
{
    /// <summary>
    /// The notes open in panels, one above the other, sharing the notes page's height.
    /// </summary>
    public class NotePanels : DocumentPageList
    {
        private readonly Control _container;
        private readonly DockManager _dockManager;

        public NotePanels(Control container, DockManager dockManager)
        {
            _container = container;
            _dockManager = dockManager;
        }

        public int NotesCount => Pages.Count;

        public DocumentPage OpenNote(TreeItemViewModel item, string fileName, Font font)
        {
            var panel = new DockPanel(_dockManager) { Text = item.Caption, Dock = DockStyle.Top };
            _container.Controls.Add(panel);
            var note = new DocumentPage(item, fileName, panel, font);
            Pages.Add(note);
            ResizeNotesPanels();
            return note;
        }

        /// <summary>
        /// Closes the note's panel without saving.
        /// </summary>
        public void CloseNote(int id)
        {
            var note = Find(id);
            if (note != null)
            {
                Pages.Remove(note);
                note.Panel.Dispose();
                ResizeNotesPanels();
            }
        }

        /// <summary>
        /// The user closes the panel: the note keeps its text and leaves the list.
        /// </summary>
        public void RemoveNote(DockPanel panel)
        {
            var note = Pages.Find(n => n.Panel == panel);
            if (note != null)
            {
                note.Save();
                Pages.Remove(note);
                ResizeNotesPanels();
            }
        }

        public void ResizeNotesPanels()
        {
            foreach (var note in Pages)
            {
                note.Panel.Height = _container.ClientSize.Height / Pages.Count;
            }
        }
    }
}
