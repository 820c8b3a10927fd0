/*
 * Internal XML declaration node with a read-only Version and settable Encoding and Standalone
 * strings.
 */
namespace Newtonsoft.Json.Converters
{
  internal interface IXmlDeclaration : IXmlNode
  {
    string Version { get; }

    string Encoding { get; set; }

    string Standalone { get; set; }
  }
}
