using System;

namespace Cyotek.CopyTools
{
	public enum AppendSourcePathMode
	{
		Disabled,
		AppendLastDirectory,
		AppendAll
	}

	/// <summary>
	/// Bit values skip 0x100, 0x800 and 0x2000, so those bits have no named meaning.
	/// </summary>
	[Flags]
	public enum CopyFlags
	{
		None = 0,
		OnlyArchive = 1,
		ResetArchive = 2,
		SkipSystem = 4,
		SkipHidden = 8,
		SkipReadOnly = 0x10,
		Compare = 0x20,
		UseRecycleBin = 0x40,
		AlwaysOverwrite = 0x80,
		RunWhenDeviceInserted = 0x200,
		DoNotCopySecurityAttributes = 0x400,
		CopyEmptyFolders = 0x1000,
		FlattenFolders = 0x4000,
		UseMultipleThreadsForScanning = 0x8000,
		UseCustomLog = 0x10000,
		ExcludeReparsePoints = 0x20000,
		OnlyMissing = 0x40000,
		DeleteEmptyFolders = 0x80000,
		LogOnlyErrorsAndSummaries = 0x100000
	}

	public enum CopyMode
	{
		None,
		Copy,
		Mirror,
		Move,
		Delete
	}

	[Flags]
	public enum DirectoryListOptions
	{
		None = 0x0,
		SubFolders = 0x1,
		ExcludeReparsePoints = 0x2
	}

	[Flags]
	public enum EndPointDefinitionOptions
	{
		None = 0x0,
		Local = 0x1,
		Locations = 0x2,
		RecycleBin = 0x4,
		LowResolutionTimestamps = 0x8,
		NestedDelete = 0x10
	}

	[Flags]
	public enum EndPoints
	{
		None = 0x0,
		Source = 0x1,
		Destination = 0x2,
		Both = 0x3
	}

	public enum ErrorAction
	{
		Continue,
		Stop
	}

	public enum ExitMode
	{
		Exit,
		Shutdown,
		Restart,
		LogOff
	}

	[Flags]
	public enum FileOperationFlags : byte
	{
		None = 0,
		CheckSourceErrors = 1,
		Reverse = 2
	}

	[Flags]
	public enum FileSystemFlags
	{
		None = 0,
		/// <summary>
		/// RawAccess equals Directories combined with Realtime rather than being a separate bit.
		/// </summary>
		Directories = 1,
		Realtime = 2,
		RawAccess = 3
	}

}
