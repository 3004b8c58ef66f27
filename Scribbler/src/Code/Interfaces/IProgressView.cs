namespace Scribbler.Code.Interfaces
{
    /// <summary>
    /// The view that the program's work reports to: the main window.
    /// </summary>
    public interface IProgressView
    {
    }
}
