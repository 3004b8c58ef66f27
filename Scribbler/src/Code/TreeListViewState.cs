/*
 * Records which tree nodes are expanded and which is focused, by item id and not by node object.
 * LoadState then matches nodes by id, so it applies to whatever nodes the tree holds at that call,
 * and saved ids with no node are skipped.
 */
using System.Collections.Generic;
using System.Linq;
using AtomicBiz.View_Models;
using DevExpress.XtraTreeList;

namespace Scribbler.Code
{
    /// <summary>
    /// Keeps which items of a tree are expanded and which is focused, by their ids.
    /// </summary>
    public class TreeListViewState
    {
        private readonly TreeList _tree;
        private HashSet<int> _expanded = new HashSet<int>();
        private int? _focused;

        public TreeListViewState(TreeList tree)
        {
            _tree = tree;
        }

        private int? Id(DevExpress.XtraTreeList.Nodes.TreeListNode node) => (_tree.GetDataRecordByNode(node) as TreeItemViewModel)?.ID;

        public void SaveState()
        {
            var nodes = _tree.GetNodeList();
            // A node without a TreeItemViewModel record is stored as id 0. So at LoadState, an
            // item whose id is 0 expands if any such node was expanded.
            _expanded = new HashSet<int>(nodes.Where(n => n.IsExpanded).Select(n => Id(n) ?? 0));
            _focused = Id(_tree.FocusedNode);
        }

        public void LoadState()
        {
            foreach (var node in _tree.GetNodeList())
            {
                if (_expanded.Contains(Id(node) ?? 0))
                {
                    node.Expand();
                }

                // Nodes without a record also give a null Id, so the null check stops a null
                // _focused from focusing them.
                if (_focused != null && Id(node) == _focused)
                {
                    _tree.FocusedNode = node;
                }
            }
        }
    }
}
