/*
 * Keeps language definitions keyed case-insensitively by their Language value. It fills them
 * either from one JSON stream or from per-language folders under the startup path. The Load
 * overloads chain from file to stream to text reader, each disposing what it opened, and the
 * reader version clears the collection before scanning tokens. LoadDefault instead deserializes
 * one language.json per subdirectory.
 */
using System;
using System.Collections.ObjectModel;
using System.IO;
using Cyotek.Text;

namespace Cyotek.ApplicationServices
{
  public class LanguageDefinitionCollection : KeyedCollection<string, LanguageDefinition>
  {
    #region Template Methods

    protected override string GetKeyForItem(LanguageDefinition item)
    {
      return item.Language;
    }

    #endregion Template Methods

    /// <summary>
    /// OrdinalIgnoreCase makes en-GB and EN-gb the same key, so adding both throws the
    /// duplicate-key ArgumentException from KeyedCollection.
    /// </summary>
    public LanguageDefinitionCollection()
      : base(System.StringComparer.OrdinalIgnoreCase)
    {
    }

    #region Public Methods

    public LanguageDefinition Add(string language, string name)
    {
      if (string.IsNullOrEmpty(language))
      {
        throw new ArgumentNullException("language");
      }

      if (string.IsNullOrEmpty(name))
      {
        throw new ArgumentNullException("name");
      }

      LanguageDefinition definition;

      definition = new LanguageDefinition
      {
        Name = name,
        Language = language
      };

      this.Add(definition);

      return definition;
    }

    /// <summary>
    /// Uses the language value as the display name as well, so Add("fr") creates an entry named fr.
    /// </summary>
    public LanguageDefinition Add(string language)
    {
      return this.Add(language, language);
    }

    public void Load(string fileName)
    {
      System.IO.Stream stream;

      stream = File.OpenRead(fileName);

      try
      {
        this.Load(stream);
      }
      finally
      {
        if (stream != null)
        {
          stream.Dispose();
        }
      }
    }

    public void Load(Stream stream)
    {
      StreamReader sr;

      sr = new StreamReader(stream);

      try
      {
        // Disposing the StreamReader also closes the stream passed in, so callers cannot reuse it
        // after Load.
        this.Load(sr);
      }
      finally
      {
        if (sr != null)
        {
          sr.Dispose();
        }
      }
    }

    public void Load(TextReader reader)
    {
      IJsonReader jsonReader;
      string language;
      string name;
      string localName;
      bool machine;

      language = null;
      name = null;
      localName = null;
      machine = false;
      jsonReader = new JsonReader(reader, JsonOptions.AllowEmptyOrNullValues);
      this.Clear();
      while (jsonReader.Read())
      {
        if (jsonReader.TokenType == JsonToken.PropertyName)
        {
          string key;

          // Property names are lowercased so localName, LocalName and LOCALNAME all match the same
          // case.
          key = jsonReader.GetLiteralString().ToLowerInvariant();

          switch (key)
          {
            case "language":
              jsonReader.Read();
              if (jsonReader.LiteralKind == JsonLiteralKind.String)
              {
                language = jsonReader.Value;
              }
              break;

            case "name":
              jsonReader.Read();
              if (jsonReader.LiteralKind == JsonLiteralKind.String)
              {
                name = jsonReader.Value;
              }
              break;

            case "localname":
              jsonReader.Read();
              if (jsonReader.LiteralKind == JsonLiteralKind.String)
              {
                localName = jsonReader.Value;
              }
              break;

            case "machine":
              jsonReader.Read();
              // Only string literals are read; Convert.ToBoolean accepts values like true or False
              // but throws FormatException for others such as yes.
              if (jsonReader.LiteralKind == JsonLiteralKind.String)
              {
                machine = Convert.ToBoolean(jsonReader.Value);
              }
              break;
          }

          // An entry is added as soon as the third of language, name and localName has been read,
          // and values persist across objects until then. For example, language de, name German,
          // machine true, localName Deutsch adds de with MachineTranslated true, whereas a machine
          // property after localName carries over to the next entry.
          if (!string.IsNullOrEmpty(language) && !string.IsNullOrEmpty(name) && !string.IsNullOrEmpty(localName))
          {
            this.Add(new LanguageDefinition
            {
              Name = name,
              Language = language,
              LocalName = localName,
              MachineTranslated = machine
            });

            language = null;
            name = null;
            localName = null;
            machine = false;
          }
        }
      }
    }

    public static LanguageDefinitionCollection LoadDefault()
    {
      LanguageDefinitionCollection definitions;
      string directory;

      // Directory.GetDirectories throws DirectoryNotFoundException when the Languages folder under
      // the startup path is missing.
      directory = Path.Combine(Application.Current.StartupPath, "Languages");
      definitions = new LanguageDefinitionCollection();
      foreach (string languageDir in Directory.GetDirectories(directory))
      {
        string file;

        file = Path.Combine(languageDir, "language.json");

        definitions.Add(Json.ParseFile<LanguageDefinition>(file, JsonOptions.None));
      }

      return definitions;
    }

    #endregion Public Methods
  }
}
