using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using AtomicBiz;
using AtomicBiz.View_Models;
using AtomicService;
using DevExpress.XtraTreeList;
using DevExpress.XtraTreeList.Nodes;
using Scribbler.Forms;

namespace Scribbler.Tests
{
    /// <summary>
    /// Opens a book's main window as Program does, with the default settings and this day's update
    /// check done, shows it, and answers the dialogs it shows.
    /// </summary>
    public abstract class FormTestBase : TestBase, IDisposable
    {
        private Timer _answers;
        protected ScribblerForm Form;
        protected string BookFile;

        protected ScribblerForm Open(string file = null, Action<AppSettings> settings = null)
        {
            var appSettings = new AppSettings { LastUpdatedDate = DateTime.Now.ToShortDateString() };
            settings?.Invoke(appSettings);
            new SettingsService().SaveAppSettings(appSettings);
            BookFile = file ?? SampleBook();
            return Show();
        }

        private ScribblerForm Show()
        {
            Form = Program.OpenBook(new[] { BookFile });
            Form.Show();
            Application.DoEvents();
            return Form;
        }

        /// <summary>
        /// Closes the window and opens the book again, as a new start of the program.
        /// </summary>
        protected void Reopen()
        {
            Form.Close();
            LockFile.DeleteLockFile();
            Show();
        }

        public void Dispose()
        {
            _answers?.Stop();
            Form?.Close();
            LockFile.DeleteLockFile();
        }

        protected T Field<T>(string name)
        {
            return (T)typeof(ScribblerForm).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Form);
        }

        protected object Call(string name, params object[] args)
        {
            return typeof(ScribblerForm).GetMethod(name, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(Form, args);
        }

        protected void Click(string handler)
        {
            Call(handler, null, null);
        }

        protected static TreeListNode Node(TreeList tree, int id)
        {
            return tree.GetNodeList().FirstOrDefault(n => ((TreeItemViewModel)tree.GetDataRecordByNode(n)).ID == id);
        }

        protected void OpenItems(params int[] ids)
        {
            foreach (int id in ids)
            {
                var tree = Field<TreeList>(id == 8 ? "treeListFragments" : "treeListManuscript");
                Call("TreeNodeDoubleClick", tree, new TreeNodeMouseClickEventArgs(Node(tree, id), MouseButtons.Left, 2, 0, 0));
            }
        }

        /// <summary>
        /// Text added as a user types it: the box counts itself modified.
        /// </summary>
        protected static void Type(RichTextBox box, string text)
        {
            box.AppendText(text);
            box.Modified = true;
        }

        protected static IEnumerable<Control> All(Control control)
        {
            return control.Controls.Cast<Control>().SelectMany(c => new[] { c }.Concat(All(c)));
        }

        /// <summary>
        /// Each answer, in turn, gets the next dialog shown: to read it, fill it in and close it.
        /// </summary>
        protected void Answer(params Action<Form>[] answers)
        {
            var queue = new Queue<Action<Form>>(answers);
            var answered = new HashSet<Form>();
            _answers?.Stop();
            _answers = new Timer { Interval = 50 };
            _answers.Tick += (s, e) =>
            {
                var dialog = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Modal && answered.Add(f));
                if (dialog != null && queue.Count > 0)
                {
                    queue.Dequeue()(dialog);
                }
            };
            _answers.Start();
        }

        /// <summary>
        /// Clicks the first of the buttons that the dialog has.
        /// </summary>
        protected static Action<Form> Press(params string[] buttons)
        {
            return dialog => buttons.Select(b => All(dialog).OfType<Button>().FirstOrDefault(c => c.Text == b)).First(c => c != null).PerformClick();
        }

        protected static Action<Form> Read(Action<string> text, string button = "OK")
        {
            return dialog =>
            {
                text(string.Join("|", new[] { dialog }.Concat(All(dialog)).Select(c => c.Text)));
                Press(button)(dialog);
            };
        }
    }
}
