/*
 * Change-notification contracts: an event for collection changes, an event for a property about to
 * change, the five actions a collection change can report, and handler delegates taking a sender
 * and event arguments.
 */
namespace Newtonsoft.Json.ObservableSupport
{
    public delegate void AddingNewEventHandler(object sender, AddingNewEventArgs e);
    public interface INotifyCollectionChanged
    {
        event NotifyCollectionChangedEventHandler CollectionChanged;
    }
    public interface INotifyPropertyChanging
    {
        event PropertyChangingEventHandler PropertyChanging;
    }
    /// <summary>
    /// Without explicit values these number Add 0 through Reset 4.
    /// </summary>
    public enum NotifyCollectionChangedAction
    {
        Add,
        Remove,
        Replace,
        Move,
        Reset
    }
    public delegate void NotifyCollectionChangedEventHandler(object sender, NotifyCollectionChangedEventArgs e);
    public delegate void PropertyChangingEventHandler(object sender, PropertyChangingEventArgs e);
}
