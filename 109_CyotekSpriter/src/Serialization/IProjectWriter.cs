/*
 * Contract for writing a given SpriterProject to a stream, with the target file name passed
 * alongside.
 */
using System.IO;

namespace Cyotek.Spriter.Serialization
{
  public interface IProjectWriter
  {
    #region Methods

    void Write(SpriterProject project, Stream stream, string fileName);

    #endregion
  }
}
