/*
 * Keeps language definitions keyed by their Language code, ignoring case. LoadDefault builds a
 * collection from a meta.json in each subfolder of a Localization folder beside the executable.
 * The Load overloads replace the current contents with entries read token by token from JSON text.
 * The Add overloads create entries directly from a code and a display name.
 */
using System;
using System.IO;
using System.Windows.Forms;
using Cyotek.Collections;
using Cyotek.Text;

namespace Cyotek.ApplicationServices.Windows.Forms
{
  public class LanguageDefinitionCollection : KeyedCollection<string, LanguageDefinition>
  {
    #region Constructors

    /// <summary>
    /// OrdinalIgnoreCase makes codes such as en-GB and EN-gb the same key.
    /// </summary>
    public LanguageDefinitionCollection()
      : base(StringComparer.OrdinalIgnoreCase)
    {
    }

    #endregion

    #region Public Methods

    public static LanguageDefinitionCollection LoadDefault()
    {
      LanguageDefinitionCollection result;
      string rootPath;

      // While debugging, the folder is looked for two levels above the startup path rather than
      // beside it.
      rootPath = Path.Combine(Application.StartupPath, ServiceManager.Current.IsDebugging() ? @"..\..\Localization" : "Localization");
      result = new LanguageDefinitionCollection();

      // A missing folder gives an empty collection, not an error.
      if (Directory.Exists(rootPath))
      {
        int count;
        string[] directories;

        directories = Directory.GetDirectories(rootPath);

        for (count = 0; count < directories.Length; count++)
        {
          string fileName;

          fileName = Path.Combine(directories[count], "meta.json");

          if (File.Exists(fileName))
          {
            try
            {
              LanguageDefinition language;

              language = Json.ParseFile<LanguageDefinition>(fileName, JsonOptions.None);

              // If two folders declare the same code, only the first one found is kept.
              if (!result.ContainsKey(language.Language))
              {
                result.Add(language);
              }
            }
            catch (Exception ex)
            {
              // A parse failure stops the program while debugging; otherwise it is reported and
              // that folder is skipped.
              if (ServiceManager.Current.IsDebugging())
              {
                throw;
              }

              ServicesApplication.ReportException(ex, false);
            }
          }
        }
      }

      return result;
    }


    public LanguageDefinition Add(string language, string name)
    {
      // Empty strings are rejected like null, and LocalName is left unset on the new entry.
      if (string.IsNullOrEmpty(language))
      {
        throw new ArgumentNullException(nameof(language));
      }

      if (string.IsNullOrEmpty(name))
      {
        throw new ArgumentNullException(nameof(name));
      }

      LanguageDefinition result;

      result = new LanguageDefinition
      {
        Name = name,
        Language = language
      };

      this.Add(result);

      return result;
    }

    public LanguageDefinition Add(string language)
    {
      // The code doubles as the display name, so Add("fr") gives Name and Language both "fr".
      return this.Add(language, language);
    }

    public void Load(string fileName)
    {
      using (Stream stream = File.OpenRead(fileName))
      {
        this.Load(stream);
      }
    }

    public void Load(Stream stream)
    {
      // Disposing the StreamReader also closes the stream that was passed in.
      using (StreamReader reader = new StreamReader(stream))
      {
        this.Load(reader);
      }
    }

    public void Load(TextReader reader)
    {
      // Existing entries are discarded even if parsing then fails.
      this.Clear();

      IJsonReader jsonReader;
      string language;
      string name;
      string localName;
      bool machineTranslated;

      language = null;
      name = null;
      localName = null;
      machineTranslated = false;

      jsonReader = new JsonReader(reader, JsonOptions.ErrorOnTrailingData);

      while (jsonReader.Read())
      {
        switch (jsonReader.TokenType)
        {
          case JsonToken.PropertyName:
            switch (jsonReader.GetLiteralString().ToLowerInvariant())
            {
              case "language":
                // Read moves to the value token; a value that is not a string literal is ignored
                // and leaves the field unchanged.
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

                if (jsonReader.LiteralKind == JsonLiteralKind.String)
                {
                  // Convert.ToBoolean accepts only "true" or "false" in any case, and throws a
                  // FormatException for other text.
                  machineTranslated = Convert.ToBoolean(jsonReader.Value);
                }
                break;
            }

            // This break leaves the switch, not the loop, so reading goes on until all three
            // values have been seen.
            if (string.IsNullOrEmpty(language) || string.IsNullOrEmpty(name) || string.IsNullOrEmpty(localName))
            {
              break;
            }

            // An entry is added as soon as the last of language, name and localName arrives, so
            // machine must come before that point to apply to it.
            this.Add(new LanguageDefinition { Name = name, Language = language, LocalName = localName, MachineTranslated = machineTranslated });

            language = null;
            name = null;
            localName = null;
            machineTranslated = false;
            break;
        }
      }
    }

    #endregion

    #region Protected Methods

    protected override string GetKeyForItem(LanguageDefinition item)
    {
      // Entries are looked up and deduplicated by their Language code.
      return item.Language;
    }

    #endregion
  }
}
