/*
 * Handler delegate that receives a sender and a PropertyChangingEventArgs value.
 */
using System.ComponentModel;

namespace Newtonsoft.Json.ObservableSupport
{
	public delegate void PropertyChangingEventHandler(object sender, PropertyChangingEventArgs e);
}
