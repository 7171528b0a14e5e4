/*
 * Kinds of node: drive, directory, file, or unknown.
 */
namespace Cyotek.Windows.Forms
{
  public enum FileSystemTreeViewNodeType
  {
    Unknown,

    Drive,

    Directory,

    File
  }
}
