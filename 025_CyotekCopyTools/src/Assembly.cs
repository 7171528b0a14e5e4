using System;

namespace Cyotek.CopyTools
{
	public enum AppendSourcePathMode
	{
		Disabled,
		AppendLastDirectory,
		AppendAll,
		// names used by the profile editor (029)
		Never = Disabled,
		IfRequired = AppendLastDirectory,
		Always = AppendAll
	}

	/// <summary>
	/// Bit values skip 0x100, 0x800 and 0x2000, so those bits have no named meaning.
	/// </summary>
	[Flags]
	public enum CopyFlags : long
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
		LogOnlyErrorsAndSummaries = 0x100000,
		// names and flags used by the client (001), editors (029) and local end point (031); the
		// copy-attribute flags are kept with the profile, the engine does not act on them
		MultiThreadedScanning = UseMultipleThreadsForScanning,
		CopyFlat = FlattenFolders,
		CopyOfflineFiles = 0x200000,
		AddTimestamp = 0x400000,
		AutoCloseCopyDialog = 0x800000,
		IgnoreSchedule = 0x1000000,
		CopyData = 0x2000000,
		CopyAttributes = 0x4000000,
		CopyTimeStamps = 0x8000000,
		DiscreteAccessControlList = 0x10000000,
		CopyObjectIds = 0x20000000,
		CopyAlternateDataStreams = 0x40000000,
		CopyLinks = 0x80000000,
		CopySymLink = 0x100000000,
		Restartable = 0x200000000,
		Backup = 0x400000000,
		Unbuffered = 0x800000000,
		Open = 0x1000000000,
		SkipUnmatchedItems = 0x2000000000,
		FailOnSkippedItems = 0x4000000000,
		DeleteIncorrectlyCopied = 0x8000000000
	}

	public enum CopyMode
	{
		None,
		Copy,
		Mirror,
		Move,
		Delete,
		// name used by the editors (029)
		MoveAndDelete = Move
	}

	[Flags]
	public enum DirectoryListOptions
	{
		None = 0x0,
		SubFolders = 0x1,
		ExcludeReparsePoints = 0x2,
		// names and options used by the end points (030-032)
		Recursive = SubFolders,
		BuildTree = SubFolders,
		NoReparse = ExcludeReparsePoints,
		Directories = 0x4
	}

	[Flags]
	public enum EndPointDefinitionOptions
	{
		None = 0x0,
		Local = 0x1,
		Locations = 0x2,
		RecycleBin = 0x4,
		LowResolutionTimestamps = 0x8,
		NestedDelete = 0x10,
		// options used by the end points (030-032) and editors (029)
		// (the local end point's folders are Locations on the local machine)
		SupportsContent = Locations,
		SupportsMetaData = 0x40,
		SupportsFilter = Local,
		Configuration = 0x100,
		Initializable = 0x200,
		RelativePaths = 0x400,
		Exits = 0x800,
		CanBrowse = Local,
		Storage = Local,
		LargeDriveSupport = Local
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
		Stop,
		Retry
	}

	public enum ExitMode
	{
		Exit,
		Shutdown,
		Restart,
		LogOff,
		// names used by the client (001)
		Normal = Exit,
		ExitOnly = Exit,
		ShutdownComputer = Shutdown,
		RestartComputer = Restart,
		LogOffUser = LogOff,
		UserLogoff = LogOff
	}

	[Flags]
	public enum FileOperationFlags : byte
	{
		None = 0,
		CheckSourceErrors = 1,
		Reverse = 2,
		UpdateParentFolder = 4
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
		RawAccess = 3,
		// names used by the end points (030-032): creating folders, writing at once (no commit)
		SupportsDirectories = Directories,
		CanEnumerate = Directories,
		SupportsAttributes = Realtime,
		Exists = Realtime,
		SupportsFileRename = 4
	}

}
