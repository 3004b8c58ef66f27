namespace AtomicConst
{
    public enum ItemType
    {
        System,
        Book,
        Chapter,
        Scene,
        Note,
        Folder,
        File,
        Bookmark
    }

    /// <summary>
    /// Content is the manuscript under its other name, so both select the manuscript tree.
    /// </summary>
    public enum ItemSection
    {
        Manuscript = 0,
        Content = Manuscript,
        Fragment = 1,
        Research = 2
    }

    public enum FileType
    {
        RichText
    }

    public enum Logtype
    {
        Info,
        Information,
        Error,
        Show
    }

    public enum OsFolders
    {
        MyDocuments,
        Home,
        AppData
    }

    public enum AtomicAction
    {
        Open,
        Close
    }
}

namespace AtomicConst.Values
{
    /// <summary>
    /// One value of a book's metadata; the view model only holds a list of them.
    /// </summary>
    public class BookMetaValue
    {
    }
}
