/*
 * Kinds of node in a file system tree. Unknown has the value 0, so it is the default.
 */
namespace Cyotek.CopyTools.Editors
{
  public enum FileSystemTreeViewNodeType
  {
    Unknown,

    Drive,

    Directory,

    File
  }
}
