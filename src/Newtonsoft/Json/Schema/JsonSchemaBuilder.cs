/*
 * Handler signature for schema validation events, taking a sender and event arguments.
 */
namespace Newtonsoft.Json.Schema
{
    public delegate void ValidationEventHandler(object sender, ValidationEventArgs e);
}
