/*
 * Holds a plugin's manifest data and reads or writes it as UTF-8 JSON through the Json helper. The
 * LoadFrom overloads go from file to stream to reader before parsing, and the Save overloads
 * follow the same chain for writing. PluginManager reads Type first, then Types, and otherwise
 * loads FileName as an assembly.
 */
using System.IO;
using Cyotek.Collections;
using Cyotek.Text;

namespace Cyotek
{
  [JsonAttribute]
  public class PluginManifest : PluginSupportInfo
  {
    #region Fields

    private string _fileName;

    private string _id;

    private string _type;

    private string[] _types;

    #endregion

    #region Constructors

    public PluginManifest()
    {
      // Types starts as an empty array instead of null, and PluginManager treats an empty list
      // like a missing one, falling back to FileName.
      this.Types = EmptyArray<string>.Empty;
    }

    #endregion

    #region Properties

    [JsonAttribute("file")]
    public string FileName
    {
      get { return _fileName; }
      set { _fileName = value; }
    }

    public string Id
    {
      get { return _id; }
      set { _id = value; }
    }

    public string Type
    {
      get { return _type; }
      set { _type = value; }
    }

    public string[] Types
    {
      get { return _types; }
      set { _types = value; }
    }

    #endregion

    #region Methods

    public static PluginManifest LoadFrom(string fileName)
    {
      using (Stream stream = File.OpenRead(fileName))
      {
        return LoadFrom(stream);
      }
    }

    public static PluginManifest LoadFrom(Stream stream)
    {
      // Disposing the StreamReader also closes the stream passed in, so a caller's stream can't be
      // reused after parsing.
      using (TextReader reader = new StreamReader(stream, System.Text.Encoding.UTF8))
      {
        return LoadFrom(reader);
      }
    }

    public static PluginManifest LoadFrom(TextReader reader)
    {
      return Json.Parse<PluginManifest>(reader, JsonOptions.None);
    }
    
    public void Save(TextWriter writer)
    {
      const JsonOptions jsonOptions = JsonOptions.WriteWhitespace | JsonOptions.StrictParser;

      Json.Write(writer, this, jsonOptions);
    }

    public void Save(string fileName)
    {
      using (Stream stream = File.Create(fileName))
      {
        this.Save(stream);
      }
    }

    public void Save(Stream stream)
    {
      // Disposing the writer flushes the JSON and closes the stream before Save(string) ends its
      // own using block.
      using (TextWriter writer = new StreamWriter(stream, System.Text.Encoding.UTF8))
      {
        this.Save(writer);
      }
    }

    #endregion
  }
}
