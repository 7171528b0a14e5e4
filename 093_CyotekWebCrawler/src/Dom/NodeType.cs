/*
 * Node kinds stored in a byte; counting Unknown as zero, Element is 1 through Notation 12,
 * matching the DOM nodeType numbering.
 */
namespace Cyotek.Web.Crawler.Dom
{
  public enum NodeType : byte
  {
    Unknown,
    Element,
    Attribute,
    Text,
    CharacterData,
    EntityReference,
    Entity,
    ProcessingInstruction,
    Comment,
    Document,
    DocumentType,
    DocumentFragment,
    Notation,
  }
}
