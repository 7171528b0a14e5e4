/*
 * Persists a Store as an XML document: a Store root with Version and Key attributes, a Schema
 * element of Column entries giving Name and the type's full name, and a Data element of Row
 * entries holding one child element per field. ReadStore rebuilds the schema first, then adds each
 * row through AddNew and SetValue. WriteStore emits the same shape, so a saved file loads back
 * into the same columns.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using Cyotek.Xml;

namespace Cyotek.Data
{
  public class XmlStore : Store
  {
    #region Constructors

    public XmlStore()
    {
    }

    public XmlStore(string fileName)
      : base(fileName)
    {
    }

    public XmlStore(StoreSchema schema)
      : base(schema)
    {
    }

    #endregion

    #region Methods

    public static bool IsStore(string fileName)
    {
      return XmlStore.IsStore(fileName, string.Empty);
    }

    /// <summary>
    /// Returns false for a missing file and for any error while loading it; an empty storeKey
    /// accepts any Key attribute.
    /// </summary>
    public static bool IsStore(string fileName, string storeKey)
    {
      bool result;

      result = false;
      if (File.Exists(fileName))
      {
        try
        {
          XmlDocument document;

          document = new XmlDocument();
          document.Load(fileName);

          if (document.DocumentElement != null)
          {
            result = document.DocumentElement.Name == "Store" && (string.IsNullOrEmpty(storeKey) || document.DocumentElement.GetAttribute("Key") == storeKey);
          }
        }
        catch
        {
          ;
        }
      }

      return result;
    }

    protected override void ReadStore(string fileName)
    {
      XmlDocument document;
      XmlNode schemaNode;
      XmlNode dataNode;

      document = new XmlDocument();
      document.Load(fileName);

      if (document.DocumentElement == null || document.DocumentElement.Name != "Store")
        throw new InvalidDataException();

      this.StoreKey = document.DocumentElement.AttributeAsString("Key");

      schemaNode = document.SelectSingleNode("Store/Schema");
      if (schemaNode != null)
      {
        StoreSchema schema;
        XmlNodeList columns;

        // The schema is replaced only when a Schema element exists; otherwise the store keeps the
        // one it already had.
        schema = new StoreSchema();
        columns = schemaNode.SelectNodes("Column");
        if (columns != null)
        {
          foreach (XmlNode column in columns)
          {
            // Type.GetType is given the full name that WriteStore wrote; it returns null for a
            // type it cannot resolve by that name alone, and Add then throws
            // ArgumentNullException.
            schema.Add(column.Attributes["Name"].Value, Type.GetType(column.Attributes["Type"].Value));
          }
        }

        this.Schema = schema;
      }

      dataNode = document.SelectSingleNode("Store/Data");
      if (dataNode != null)
      {
        XmlNodeList rows;

        rows = dataNode.SelectNodes("Row");
        foreach (XmlNode row in rows)
        {
          // AddNew moves the cursor onto the new row, so the SetValue calls below fill that row;
          // their change events do not save because LoadStore has batching switched on.
          this.AddNew();
          foreach (XmlNode child in row.ChildNodes)
          {
            string colName;
            object value;

            colName = child.Name.ToLowerInvariant();
            // The element text is converted to the column's schema type, for example "42" to 42
            // for an Int32 column; an element with no matching column makes the schema indexer
            // throw.
            value = Convert.ChangeType(child.AsString(), this.Schema[colName].Type);

            this.SetValue(colName, value);
          }
        }
      }
    }

    protected override void WriteStore(string fileName)
    {
      // File.Create overwrites any existing file at the path that SaveStore supplies.
      using (FileStream stream = File.Create(fileName))
      {
        XmlWriter writer;

        writer = CyotekXml.CreateXmlWriter(stream);
        writer.WriteStartDocument(true);

        writer.WriteStartElement("Store");
        writer.WriteAttributeString("Version", "1.0");
        writer.WriteAttributeString("Key", this.StoreKey);

        writer.WriteStartElement("Schema");
        foreach (StoreColumn column in this.Schema)
        {
          writer.WriteStartElement("Column");
          writer.WriteAttributeString("Name", column.Name);
          writer.WriteAttributeString("Type", column.Type.FullName);
          writer.WriteEndElement();
        }
        writer.WriteEndElement();

        writer.WriteStartElement("Data");
        for (int i = 0; i < this.RecordCount; i++)
        {
          writer.WriteStartElement("Row");
          // Only the fields present in a row are written, each as an element named by its
          // dictionary key.
          foreach (KeyValuePair<string, object> field in this.Data[i])
          {
            writer.WriteElementString(field.Key, field.Value.ToString());
          }
          writer.WriteEndElement();
        }
        writer.WriteEndElement();

        writer.WriteEndElement();
        writer.WriteEndDocument();
        writer.Close();
      }
    }

    #endregion
  }
}
