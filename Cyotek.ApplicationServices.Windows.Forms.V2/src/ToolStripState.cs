/*
 * Stores and restores the layout of one tool strip as an XML element. ReadXml fills the properties
 * from attributes and item children, and WriteXml writes them back in the same form. Both sides
 * use invariant-culture integers and the same attribute names.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Xml;

namespace Cyotek.ApplicationServices.Windows.Forms
{
  /// <summary>
  /// The saved place of one tool strip: its panel, position, size, visibility and item order, as
  /// one <c>toolstrip</c> element of the tool strip layout file.
  /// </summary>
  internal class ToolStripState
  {
    #region Properties

    public bool IsVisible { get; set; }

    public IList<string> ItemNames { get; set; }

    public Point Location { get; set; }

    public string Name { get; set; }

    public string OwnerName { get; set; }

    public Size Size { get; set; }

    #endregion

    #region Methods

    public void ReadXml(XmlReader reader)
    {
      // This moves past any whitespace or declaration to the element, so the attribute reads below
      // find its attributes.
      reader.MoveToContent();

      this.Name = reader.GetAttribute("name");
      this.OwnerName = reader.GetAttribute("owner");
      // A strip counts as visible unless the attribute is exactly "false", so a missing attribute
      // means visible.
      this.IsVisible = reader.GetAttribute("visible") != "false";
      // A missing or non-numeric coordinate becomes 0 through GetInt.
      this.Location = new Point(GetInt(reader, "x"), GetInt(reader, "y"));
      this.Size = new Size(GetInt(reader, "width"), GetInt(reader, "height"));

      // This reads until the reader is exhausted and collects every item element at any depth. It
      // should therefore be given a reader limited to this one element.
      while (reader.Read())
      {
        if (reader.IsStartElement("item"))
        {
          // ItemNames stays null when there are no items; WriteXml then writes no item children.
          if (this.ItemNames == null)
          {
            this.ItemNames = new List<string>();
          }

          // An item with no name attribute is kept as an empty string, so the count and order of
          // items are preserved.
          this.ItemNames.Add(reader.GetAttribute("name") ?? string.Empty);
        }
      }
    }

    public void WriteXml(XmlWriter writer)
    {
      // ReadXml does not check the element name, so only the attributes and item children need to
      // match.
      writer.WriteStartElement(Constants.XmlToolStripElement);
      writer.WriteAttributeString("name", this.Name);
      writer.WriteAttributeString("owner", this.OwnerName);
      writer.WriteAttributeString("visible", this.IsVisible ? "true" : "false");
      writer.WriteAttributeString("x", this.Location.X.ToString(CultureInfo.InvariantCulture));
      writer.WriteAttributeString("y", this.Location.Y.ToString(CultureInfo.InvariantCulture));
      writer.WriteAttributeString("width", this.Size.Width.ToString(CultureInfo.InvariantCulture));
      writer.WriteAttributeString("height", this.Size.Height.ToString(CultureInfo.InvariantCulture));

      if (this.ItemNames != null)
      {
        foreach (string name in this.ItemNames)
        {
          writer.WriteStartElement("item");
          writer.WriteAttributeString("name", name);
          writer.WriteEndElement();
        }
      }

      writer.WriteEndElement();
    }

    private static int GetInt(XmlReader reader, string name)
    {
      // TryParse leaves value at 0 when parsing fails.
      int.TryParse(reader.GetAttribute(name), NumberStyles.Integer, CultureInfo.InvariantCulture, out int value);

      return value;
    }

    #endregion
  }
}
