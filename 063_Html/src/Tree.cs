using System;

/// <summary>
/// A node of a binary tree
/// </summary>
internal sealed class TreeNode
{
	/// <summary>
	/// Colour flag; a new node starts black with rank zero.
	/// </summary>
	internal bool IsRed;
	internal UInt16 Rank;
	/// <summary>
	/// Both children start null; nothing here links them.
	/// </summary>
	internal TreeNode Left;
	internal TreeNode Right;

	//-----------------------------------------------------------------
	public TreeNode()
	{
	}
}

/// <summary>
/// Holds a pair of tree nodes
/// </summary>
[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1812:AvoidUninstantiatedInternalClasses")]
internal sealed class NodePair
{
	/// <summary>
	/// Both members start null until a caller assigns them.
	/// </summary>
	internal TreeNode First;
	internal TreeNode Second;

	//-----------------------------------------------------------------
	public NodePair()
	{
	}
}
