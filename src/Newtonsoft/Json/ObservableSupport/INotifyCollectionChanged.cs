/*
 * Declares an interface with a collection-changed event, and also an AddingNewEventHandler
 * delegate that takes a sender and AddingNewEventArgs.
 */
namespace Newtonsoft.Json.ObservableSupport
{
	public interface INotifyCollectionChanged
	{
		event NotifyCollectionChangedEventHandler CollectionChanged;
	}

    public delegate void AddingNewEventHandler(object sender, AddingNewEventArgs e);
}
