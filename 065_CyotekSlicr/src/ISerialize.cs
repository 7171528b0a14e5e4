using Cyotek.Data.Nbt;

namespace Cyotek.Slicr
{
  /// <summary>
  /// Represents an interface for an object that can be serialized to and deserialized from
  /// a file or other persisten medium.
  /// </summary>
  public interface ISerialize
  {
    /// <summary>
    /// Loads the data from a given dat file
    /// </summary>
    /// <param name="fileName">The file to load data from</param>
    /// <param name="parent">The parent tag</param>
    void Deserialize(string fileName, Tag parent);

    /// <summary>
    /// Saves the data to a given dat file
    /// </summary>
    /// <param name="fileName">The file to save data to</param>
    /// <param name="parent">The parent tag</param>
    void Serialize(string fileName, Tag parent);
  }
}
