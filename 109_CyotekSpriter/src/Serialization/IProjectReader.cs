/*
 * Contract for reading into a given SpriterProject from a stream, with the stream's file name
 * passed alongside.
 */
using System.IO;

namespace Cyotek.Spriter.Serialization
{
  public interface IProjectReader
  {
    #region Methods

    void Read(SpriterProject project, Stream stream, string fileName);

    #endregion
  }
}
