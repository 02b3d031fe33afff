/*
 * Handler delegate that receives a sender and a ValidationEventArgs value.
 */
namespace Newtonsoft.Json.Schema
{
	public delegate void ValidationEventHandler(object sender, ValidationEventArgs e);
}
