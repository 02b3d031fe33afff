/*
 * Handler delegate that receives a sender and an AddingNewEventArgs value.
 */
using System.ComponentModel;

namespace Newtonsoft.Json.ObservableSupport
{
	public delegate void AddingNewEventHandler(object sender, AddingNewEventArgs e);
}
