/*
 * Raises PropertyChanging through the handler delegate declared in the same namespace.
 */
using System.ComponentModel;

namespace Newtonsoft.Json.ObservableSupport
{
	public interface INotifyPropertyChanging
	{
		event PropertyChangingEventHandler PropertyChanging;
	}
}
