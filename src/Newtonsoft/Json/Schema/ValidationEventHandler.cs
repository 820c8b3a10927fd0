/*
 * Handler delegate for schema validation events; it receives a sender and ValidationEventArgs.
 */
namespace Newtonsoft.Json.Schema
{
  public delegate void ValidationEventHandler(object sender, ValidationEventArgs e);
}
