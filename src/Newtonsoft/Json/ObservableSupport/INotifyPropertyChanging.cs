/*
 * Interface with one PropertyChanging event, which uses this namespace's own handler delegate.
 */
namespace Newtonsoft.Json.ObservableSupport
{
	public interface INotifyPropertyChanging
	{
		event PropertyChangingEventHandler PropertyChanging;
	}
}
