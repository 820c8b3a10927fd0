/*
 * Handler delegate for the PropertyChanging event; it receives a sender and
 * PropertyChangingEventArgs.
 */
using System.ComponentModel;

namespace Newtonsoft.Json.ObservableSupport
{
	public delegate void PropertyChangingEventHandler(object sender, PropertyChangingEventArgs e);
}
