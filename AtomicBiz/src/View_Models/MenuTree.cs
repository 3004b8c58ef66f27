/*
 * Defines the objects the UI layer works with. Every view model inherits a list of typed messages,
 * ScribblerViewModel groups the project's item trees and book metadata, SearchItemViewModel
 * describes one search hit, and TreeItemViewModel is a single tree node. Nodes are linked only
 * through ParentId and ordered by TreePosition, and two nodes with the same ID count as equal for
 * Equals, List.Remove, Contains and hash-based collections.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AtomicConst;

namespace AtomicBiz.View_Models
{
    public enum MessageType
    {
        Success,
        Error,
        Warning
    }

    public class Message
    {
        public MessageType Type { get; set; }
        public string Text { get; set; }
    }

    public class BaseViewModel
    {
        /// <summary>
        /// This is a public field created for each instance, so every view model starts with its
        /// own empty list.
        /// </summary>
        public List<Message> Messages = new List<Message>();
    }

    public class ScribblerViewModel : BaseViewModel
    {
        /// <summary>
        /// Throws InvalidOperationException when ContentTree has no Manuscript item of type Book.
        /// </summary>
        public string BookName { get { return ContentTree.First(i => i.ItemType == ItemType.Book && i.ItemSection == ItemSection.Manuscript).Caption; } }
        public List<View_Models.TreeItemViewModel> ContentTree { get; set; }
        public List<View_Models.TreeItemViewModel> RecentTree { get; set; }
        public List<AtomicConst.Values.BookMetaValue> BookMeta { get; set; }
        public List<View_Models.TreeItemViewModel> FragmentsTree { get; set; }
        public List<View_Models.TreeItemViewModel> ResearchTree { get; set; }
        public List<View_Models.TreeItemViewModel> TrashResearchList { get; set; }

    }

    public class SearchItemViewModel
    {
        public int StartInParagraph { get; set; }
        public int ParagraphId { get; set; }
        public View_Models.TreeItemViewModel TreeItem { get; set; }
        public string SearchValue { get; set; }
        public string Extract { get; set; }
        /// <summary>
        /// Throws when Extract is null.
        /// </summary>
        public string DisplayExtract { get { return Extract.Trim(); } }
    }

    /// <summary>
    /// Equality uses ID only, while ordering uses TreePosition. A null compared item sorts first.
    /// </summary>
    public class TreeItemViewModel : BaseViewModel, IEquatable<TreeItemViewModel>, IComparable<TreeItemViewModel>
    {
        public int ID { get; set; }
        public ItemType ItemType { get; set; }
        public ItemSection ItemSection { get; set; }
        public string Caption { get; set; }
        public int ParentId { get; set; }
        public int TreePosition { get; set; }
        public bool TreeOpen { get; set; }
        public string FileExtension { get; set; }

        /// <summary>
        /// Iterates a snapshot of the list, so items.Sort can run inside the loop without breaking
        /// the enumeration. When an item has children, it recurses on a new list of them, and
        /// sorting that copy does not reorder the list passed in. When an item has no children, the
        /// whole list passed in is sorted by TreePosition.
        /// </summary>
        public void SortListOfMe(List<TreeItemViewModel> items)
        {
            foreach (var item in items.ToList())
            {
                var results = items.Where(i => i.ParentId == item.ID);
                if(results.Count() > 0)
                {
                    SortListOfMe(results.ToList());
                } else 
                {

                    items.Sort((x,y)=> x.TreePosition.CompareTo(y.TreePosition));
                }
            }
        }

        public override bool Equals(object obj)
        {
            if (obj == null) return false;
            var objAsItem = obj as TreeItemViewModel;
            if (objAsItem == null) return false;
            return Equals(objAsItem);
        }

        /// <summary>
        /// Only ID is compared, so two nodes with different captions or positions but the same ID
        /// are equal.
        /// </summary>
        public bool Equals(TreeItemViewModel other)
        {
            if (other == null) return false;
            return (this.ID.Equals(other.ID));
        }
        /// <summary>
        /// Equal TreePosition values give 0, and List.Sort is not stable, so such nodes may end up
        /// in either order.
        /// </summary>
        public int CompareTo(TreeItemViewModel compareObj)
        {
            if (compareObj == null) return 1;
            return this.TreePosition.CompareTo(compareObj.TreePosition);
        }

        /// <summary>
        /// Compares the two integers passed in and ignores this instance, so 3 against 5 gives a
        /// negative result.
        /// </summary>
        public int SortByNameAscending(int position1, int position2)
        {
            return position1.CompareTo(position2);
        }


        /// <summary>
        /// Returning ID keeps the hash consistent with Equals, which also compares ID alone.
        /// </summary>
        public override int GetHashCode()
        {
            return ID;
        }

        /// <summary>
        /// Any type not listed, including Scene, maps to "scene".
        /// </summary>
        public string ItemTypeAsString()
        {
            switch (ItemType)
            {
                case ItemType.Book:
                    return "book";
                case ItemType.File:
                    return "file";
                case ItemType.Folder:
                    return "folder";
                case ItemType.Note:
                    return "note";
                case ItemType.Bookmark:
                    return "bookmark";
                default:
                    return "scene";
           
            }
        }


    }


}
