/*
 * Delegate type used by the CollectionChanged event of INotifyCollectionChanged.
 */
namespace Newtonsoft.Json.ObservableSupport
{
	public delegate void NotifyCollectionChangedEventHandler(object sender, NotifyCollectionChangedEventArgs e);
}
