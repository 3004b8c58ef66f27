// Stands in for DevExpress's tab control over the Windows Forms TabControl.
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraTab.ViewInfo;

namespace DevExpress.XtraTab
{
    public class XtraTabControl : TabControl
    {
        public new XtraTabPageCollection TabPages => new XtraTabPageCollection(this);

        public XtraTabPage SelectedTabPage
        {
            get => SelectedTab as XtraTabPage;
            set => SelectedTab = value;
        }

        /// <summary>
        /// The page whose tab is under the point, in client coordinates.
        /// </summary>
        public XtraTabHitInfo CalcHitInfo(Point point)
        {
            var pages = base.TabPages;
            for (int i = 0; i < pages.Count; i++)
            {
                if (GetTabRect(i).Contains(point))
                {
                    return new XtraTabHitInfo { Page = pages[i] as XtraTabPage };
                }
            }

            return new XtraTabHitInfo();
        }
    }

    public class XtraTabPageCollection : IEnumerable<XtraTabPage>
    {
        private readonly XtraTabControl _owner;

        public XtraTabPageCollection(XtraTabControl owner)
        {
            _owner = owner;
        }

        private TabControl.TabPageCollection Pages => ((TabControl)_owner).TabPages;

        public int IndexOf(XtraTabPage page) => Pages.IndexOf(page);

        public void Add(XtraTabPage page) => Pages.Add(page);

        public void Insert(int index, XtraTabPage page) => Pages.Insert(index, page);

        /// <summary>
        /// Mono keeps the index when the selected page leaves and leaves hidden the page that takes
        /// its place; that page is shown.
        /// </summary>
        public void Remove(XtraTabPage page)
        {
            Pages.Remove(page);
            _owner.SelectedTab?.Show();
        }

        /// <summary>
        /// Puts the page at index, an index counted before the page leaves its place; it stays selected
        /// and shown. It never leaves the tabs: Mono would then show the page that took its index.
        /// </summary>
        public void Move(int index, XtraTabPage page)
        {
            if (index > IndexOf(page))
            {
                index--;
            }

            _owner.Controls.SetChildIndex(page, index);
            _owner.SelectedTab = page;
        }

        public IEnumerator<XtraTabPage> GetEnumerator() => Pages.OfType<XtraTabPage>().GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    /// <summary>
    /// A hidden page leaves its control's tabs; shown again, it comes back as the first tab, and
    /// the selected tab stays selected.
    /// </summary>
    public class XtraTabPage : TabPage
    {
        private XtraTabControl _owner;

        public bool PageVisible
        {
            get => Parent != null;
            set
            {
                _owner = Parent as XtraTabControl ?? _owner;
                if (value && Parent == null)
                {
                    var selected = _owner.SelectedTab;
                    _owner.TabPages.Insert(0, this);
                    _owner.SelectedTab = selected ?? this;
                }
                else if (!value)
                {
                    _owner?.TabPages.Remove(this);
                }
            }
        }
    }
}

namespace DevExpress.XtraTab.ViewInfo
{
    public class XtraTabHitInfo
    {
        public XtraTabPage Page { get; set; }
    }
}
