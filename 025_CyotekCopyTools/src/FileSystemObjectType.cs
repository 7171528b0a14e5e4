/*
 * Kind of file system object an entry refers to: none, file or directory.
 */
namespace Cyotek.CopyTools
{
	public enum FileSystemObjectType : byte
	{
		None = 0,
		File = 1,
		Directory = 2
	}
}
