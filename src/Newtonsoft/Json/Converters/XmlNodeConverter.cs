/*
 * Two internal node contracts: a declaration with a fixed version and settable encoding and
 * standalone values, and an element that attaches attributes and finds namespace prefixes.
 */
using System;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;
using Newtonsoft.Json.Utilities;

namespace Newtonsoft.Json.Converters
{
  internal interface IXmlDeclaration : IXmlNode
  {
      string Version { get; }
      string Encoding { get; set; }
      string Standalone { get; set; }
  }

  internal interface IXmlElement : IXmlNode
  {
      void SetAttributeNode(IXmlNode attribute);
      string GetPrefixOfNamespace(string namespaceURI);
  }
}
