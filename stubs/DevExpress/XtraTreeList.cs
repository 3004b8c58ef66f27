// Stands in for DevExpress's TreeList over the Windows Forms TreeView: bound to a list, with drag
// and drop of nodes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraTreeList.Nodes;

namespace DevExpress.XtraTreeList
{
    public class BeforeDragNodeEventArgs : EventArgs
    {
        public TreeListNode Node { get; set; }
        public bool CanDrag { get; set; } = true;
    }

    public class BeforeDropNodeEventArgs : CancelEventArgs
    {
        public TreeListNode SourceNode { get; set; }
        public TreeListNode DestinationNode { get; set; }
    }

    public class AfterDropNodeEventArgs : EventArgs
    {
        public TreeListNode Node { get; set; }
        public TreeListNode DestinationNode { get; set; }
    }

    public class CustomColumnSortEventArgs : EventArgs
    {
    }

    public class TreeListHitInfo
    {
        public TreeListNode Node { get; set; }
    }

    /// <summary>
    /// Shows the records of DataSource (an IList): each under the record whose KeyFieldName value
    /// equals its ParentFieldName value, else at the root, children in list order, captioned by
    /// CaptionFieldName. A node dragged onto another, when no handler cancels, moves under it and
    /// its record's parent field is set to the target's key.
    /// </summary>
    public class TreeList : TreeView
    {
        private object _dataSource;

        public event EventHandler<BeforeDragNodeEventArgs> BeforeDragNode;
        public event EventHandler<BeforeDropNodeEventArgs> BeforeDropNode;
        public event EventHandler<AfterDropNodeEventArgs> AfterDropNode;
        /// <summary>
        /// Never raised in this stub. DevExpress's TreeList raises it to sort a column whose
        /// SortMode is Custom.
        /// </summary>
        public event EventHandler<CustomColumnSortEventArgs> CustomColumnSort;

        public TreeList()
        {
            HideSelection = false;
        }

        public string KeyFieldName { get; set; }
        public string ParentFieldName { get; set; }
        public string CaptionFieldName { get; set; }

        public object DataSource
        {
            get => _dataSource;
            set
            {
                _dataSource = value;
                RefreshDataSource();
            }
        }

        public new TreeListNodes Nodes => new TreeListNodes(base.Nodes);

        public TreeListNode FocusedNode
        {
            get => SelectedNode as TreeListNode;
            set => SelectedNode = value;
        }

        public object GetDataRecordByNode(TreeListNode node) => node?.Tag;

        public TreeListHitInfo CalcHitInfo(Point point) => new TreeListHitInfo { Node = GetNodeAt(point) as TreeListNode };

        public List<TreeListNode> GetNodeList()
        {
            var nodes = new List<TreeListNode>();
            void Add(TreeListNodes level)
            {
                foreach (var node in level)
                {
                    nodes.Add(node);
                    Add(node.Nodes);
                }
            }

            Add(Nodes);
            return nodes;
        }

        private static object Value(object record, string field) => field == null ? null : TypeDescriptor.GetProperties(record)[field]?.GetValue(record);

        /// <summary>
        /// Builds the nodes again from the list; expanded records stay expanded and the focused one focused.
        /// </summary>
        public void RefreshDataSource()
        {
            var expanded = new HashSet<object>(GetNodeList().Where(n => n.IsExpanded).Select(n => n.Tag));
            var focused = FocusedNode?.Tag;
            var records = (_dataSource as IList)?.Cast<object>().ToList() ?? new List<object>();
            var nodes = records.Select(r => new TreeListNode { Tag = r, Text = Convert.ToString(Value(r, CaptionFieldName)), TreeList = this }).ToList();
            var byKey = new Dictionary<object, TreeListNode>();
            foreach (var node in nodes.Where(n => Value(n.Tag, KeyFieldName) != null))
            {
                byKey[Value(node.Tag, KeyFieldName)] = node;
            }

            BeginUpdate();
            base.Nodes.Clear();
            foreach (var node in nodes)
            {
                var parentKey = Value(node.Tag, ParentFieldName);
                var parent = parentKey != null && byKey.TryGetValue(parentKey, out var p) && p != node ? p : null;
                (parent == null ? base.Nodes : ((TreeNode)parent).Nodes).Add(node);
            }

            foreach (var node in nodes.Where(n => expanded.Contains(n.Tag)))
            {
                node.Expand();
            }

            FocusedNode = nodes.FirstOrDefault(n => n.Tag == focused);
            EndUpdate();
        }

        protected override void OnItemDrag(ItemDragEventArgs e)
        {
            base.OnItemDrag(e);
            var args = new BeforeDragNodeEventArgs { Node = (TreeListNode)e.Item };
            BeforeDragNode?.Invoke(this, args);
            if (args.CanDrag)
            {
                DoDragDrop(args.Node, DragDropEffects.Move);
            }
        }

        protected override void OnDragDrop(DragEventArgs e)
        {
            base.OnDragDrop(e);
            if (e.Effect == DragDropEffects.Move && e.Data.GetData(typeof(TreeListNode)) is TreeListNode node && node.TreeList == this)
            {
                DropNode(node, CalcHitInfo(PointToClient(new Point(e.X, e.Y))).Node);
            }
        }

        /// <summary>
        /// What a drop of node onto destination does; a node never goes under itself.
        /// </summary>
        public void DropNode(TreeListNode node, TreeListNode destination)
        {
            for (var up = destination; up != null; up = up.ParentNode)
            {
                if (up == node)
                {
                    return;
                }
            }

            var args = new BeforeDropNodeEventArgs { SourceNode = node, DestinationNode = destination };
            BeforeDropNode?.Invoke(this, args);
            if (args.Cancel)
            {
                return;
            }

            TypeDescriptor.GetProperties(node.Tag)[ParentFieldName].SetValue(node.Tag, Value(destination.Tag, KeyFieldName));
            node.Remove();
            ((TreeNode)destination).Nodes.Add(node);
            destination.Expand();
            AfterDropNode?.Invoke(this, new AfterDropNodeEventArgs { Node = node, DestinationNode = destination });
        }
    }
}

namespace DevExpress.XtraTreeList.Nodes
{
    public class TreeListNode : TreeNode
    {
        public new TreeListNodes Nodes => new TreeListNodes(base.Nodes);

        public TreeListNode ParentNode => Parent as TreeListNode;

        /// <summary>
        /// The tree that made the node, also once the node has left it.
        /// </summary>
        public TreeList TreeList { get; internal set; }

        public bool HasChildren => base.Nodes.Count > 0;
    }

    public class TreeListNodes : IEnumerable<TreeListNode>
    {
        private readonly TreeNodeCollection _nodes;

        public TreeListNodes(TreeNodeCollection nodes)
        {
            _nodes = nodes;
        }

        public int Count => _nodes.Count;

        public TreeListNode this[int index] => (TreeListNode)_nodes[index];

        public int IndexOf(TreeListNode node) => _nodes.IndexOf(node);

        public IEnumerator<TreeListNode> GetEnumerator() => _nodes.Cast<TreeListNode>().GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
