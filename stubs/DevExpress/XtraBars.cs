// Stands in for DevExpress's bars, ribbon and docking, over Windows Forms tool strips, tabs and panels.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace DevExpress.XtraBars
{
    public enum BarItemVisibility
    {
        Always,
        Never
    }

    public enum BarButtonStyle
    {
        Default,
        Check,
        CheckDropDown
    }

    public class ItemClickEventArgs : EventArgs
    {
        public ItemClickEventArgs(BarItem item)
        {
            Item = item;
        }

        public BarItem Item { get; }
    }

    /// <summary>
    /// A tool strip button whose click raises ItemClick; in a popup menu the click closes the menu.
    /// </summary>
    public class BarItem : ToolStripButton
    {
        public event EventHandler<ItemClickEventArgs> ItemClick;

        public string Caption
        {
            get => Text;
            set => Text = value;
        }

        public BarItemVisibility Visibility
        {
            get => Available ? BarItemVisibility.Always : BarItemVisibility.Never;
            set => Available = value == BarItemVisibility.Always;
        }

        protected override void OnClick(EventArgs e)
        {
            base.OnClick(e);
            (Owner as ToolStripDropDown)?.Close();
            ItemClick?.Invoke(this, new ItemClickEventArgs(this));
        }
    }

    /// <summary>
    /// Check styles toggle Down on a click. With CheckDropDown and a DropDownControl, the arrow at
    /// the right opens that menu instead.
    /// </summary>
    public class BarButtonItem : BarItem
    {
        private const int ArrowWidth = 14;
        private BarButtonStyle _buttonStyle;
        private int _mouseX;

        public bool Down
        {
            get => Checked;
            set => Checked = value;
        }

        public BarButtonStyle ButtonStyle
        {
            get => _buttonStyle;
            set
            {
                _buttonStyle = value;
                CheckOnClick = value != BarButtonStyle.Default;
                Owner?.PerformLayout();
            }
        }

        public PopupMenu DropDownControl { get; set; }

        private bool HasArrow => _buttonStyle == BarButtonStyle.CheckDropDown && DropDownControl != null;

        public override Size GetPreferredSize(Size constrainingSize)
        {
            var size = base.GetPreferredSize(constrainingSize);
            return HasArrow ? new Size(size.Width + ArrowWidth, size.Height) : size;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (HasArrow)
            {
                TextRenderer.DrawText(e.Graphics, "▾", Font, new Rectangle(Width - ArrowWidth, 0, ArrowWidth, Height), ForeColor);
            }
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            _mouseX = e.X;
            base.OnMouseDown(e);
        }

        protected override void OnClick(EventArgs e)
        {
            if (HasArrow && _mouseX >= Width - ArrowWidth)
            {
                DropDownControl.Show(Owner, new Point(Bounds.Left, Bounds.Bottom));
                return;
            }

            base.OnClick(e);
        }
    }

    public class BarStaticItem : BarItem
    {
    }

    /// <summary>
    /// A context menu of bar items; its Opening event comes before it shows.
    /// </summary>
    public class PopupMenu : ContextMenuStrip
    {
    }
}

namespace DevExpress.XtraBars.Ribbon
{
    public class RibbonForm : Form
    {
    }

    /// <summary>
    /// The ribbon's pages are tabs; each page shows its groups side by side.
    /// </summary>
    public class RibbonControl : TabControl
    {
        public RibbonControl()
        {
            Dock = DockStyle.Top;
            Height = 60;
        }

        public RibbonPage SelectedPage
        {
            get => SelectedTab as RibbonPage;
            set => SelectedTab = value;
        }

        /// <summary>
        /// The menu shown on a right click of the control; null takes it away.
        /// </summary>
        public void SetPopupContextMenu(Control control, PopupMenu menu)
        {
            control.ContextMenuStrip = menu;
        }
    }

    public class RibbonPage : TabPage
    {
        private readonly FlowLayoutPanel _groups = new FlowLayoutPanel { Dock = DockStyle.Fill };

        public RibbonPage()
        {
            Controls.Add(_groups);
        }

        public ControlCollection Groups => _groups.Controls;
    }

    public class RibbonPageGroup : ToolStrip
    {
        public RibbonPageGroup()
        {
            Dock = DockStyle.None;
            GripStyle = ToolStripGripStyle.Hidden;
            Font = DefaultFont;
        }
    }

    public class RibbonStatusBar : StatusStrip
    {
    }
}

namespace DevExpress.XtraBars.Docking
{
    public class DockPanelCancelEventArgs : CancelEventArgs
    {
        public DockPanelCancelEventArgs(DockPanel panel)
        {
            Panel = panel;
        }

        public DockPanel Panel { get; }
    }

    public class DockManager : Component
    {
        public event EventHandler<DockPanelCancelEventArgs> ClosingPanel;

        public event EventHandler<DockPanelCancelEventArgs> StartDocking;

        internal static bool Raise(EventHandler<DockPanelCancelEventArgs> handler, DockManager manager, DockPanel panel)
        {
            var e = new DockPanelCancelEventArgs(panel);
            handler?.Invoke(manager, e);
            return !e.Cancel;
        }

        internal bool Closing(DockPanel panel) => Raise(ClosingPanel, this, panel);

        internal bool Docking(DockPanel panel) => Raise(StartDocking, this, panel);
    }

    /// <summary>
    /// A panel with a caption and a close button. Closing asks its manager first (ClosingPanel);
    /// pressing the caption raises StartDocking. Panels are not moved: docking is not stood in for.
    /// </summary>
    public class DockPanel : Panel
    {
        private readonly Label _caption = new Label { Dock = DockStyle.Fill, TextAlign = ContentAlignment.MiddleLeft };
        private readonly DockManager _manager;

        public DockPanel(DockManager manager)
        {
            _manager = manager;
            var header = new Panel { Dock = DockStyle.Top, Height = 22 };
            var close = new Button { Text = "×", Dock = DockStyle.Right, Width = 24, FlatStyle = FlatStyle.Flat };
            header.Controls.Add(_caption);
            header.Controls.Add(close);
            Controls.Add(header);
            close.Click += (s, e) => Close();
            _caption.MouseDown += (s, e) => manager.Docking(this);
        }

        public override string Text
        {
            get => _caption.Text;
            set => _caption.Text = value;
        }

        public void Close()
        {
            if (_manager.Closing(this))
            {
                var form = FindForm();
                Parent?.Controls.Remove(this);
                Dispose();
                // Mono makes another control active without focusing it when the focused close button goes: focus it, so a click into it is taken.
                form?.ActiveControl?.Focus();
            }
        }
    }
}
