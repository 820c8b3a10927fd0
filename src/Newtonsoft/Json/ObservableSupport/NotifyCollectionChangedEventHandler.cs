/*
 * Handler delegate for collection changes; it receives a sender and
 * NotifyCollectionChangedEventArgs.
 */
namespace Newtonsoft.Json.ObservableSupport
{
	public delegate void NotifyCollectionChangedEventHandler(object sender, NotifyCollectionChangedEventArgs e);
}
