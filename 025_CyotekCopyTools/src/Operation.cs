/*
 * Kind of change applied to a file system object: create, copy, move or delete.
 */
namespace Cyotek.CopyTools
{
	public enum Operation : byte
	{
		None = 0,
		Create = 1,
		Copy = 2,
		Move = 3,
		Delete = 4
	}
}
