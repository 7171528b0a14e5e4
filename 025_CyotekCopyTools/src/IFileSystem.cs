/*
 * Abstracts a file system that copy work runs against. It covers path handling with its own
 * separators, listing of directories and files as DirectoryEntry and FileEntry objects or whole
 * trees, and create, copy, move, delete, attribute and stream access. Most I/O members take
 * FileSystemOptions and a CancellationToken, and the interface is disposable. Flags reports what
 * the implementation supports. CanUseDirectOperations is asked with both end point configurations
 * and the destination file system, so a pair of file systems can decide whether operations may go
 * directly between them. Commit is a separate call that also takes a CancellationToken.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;

namespace Cyotek.CopyTools
{
	public interface IFileSystem : IDisposable
	{
		char DirectorySeparator { get; }

		char[] DirectorySeparators { get; }

		FileSystemFlags Flags { get; }

		bool CanUseDirectOperations(EndPointConfiguration sourceConfig, EndPointConfiguration destinationConfig, IFileSystem destinationFileSystem);

		string CombinePath(string path1, string path2);

		void Commit(CancellationToken cancellationToken);

		/// <summary>
		/// Three overloads cover path to path, stream to path and path to stream, so data can pass
		/// between two file systems through a Stream.
		/// </summary>
		void Copy(string source, string destination, FileSystemOptions options, CancellationToken cancellationToken);

		void Copy(Stream source, string destination, FileSystemOptions options, CancellationToken cancellationToken);

		void Copy(string source, Stream destination, FileSystemOptions options, CancellationToken cancellationToken);

		void CreateDirectory(string path, FileSystemOptions options, CancellationToken cancellationToken);

		void DeleteDirectory(string path, FileSystemOptions options, CancellationToken cancellationToken);

		void DeleteFile(string path, FileSystemOptions options, CancellationToken cancellationToken);

		FileAttributes GetAttributes(string path, FileSystemOptions options, CancellationToken cancellationToken);

		/// <summary>
		/// Each listing and tree call comes in a pair, one with a Predicate&lt;FileEntryBase&gt;
		/// match and one without.
		/// </summary>
		IEnumerable<DirectoryEntry> GetDirectories(DirectoryEntry directory, DirectoryListOptions options, CancellationToken cancellationToken);

		IEnumerable<DirectoryEntry> GetDirectories(DirectoryEntry directory, DirectoryListOptions options, Predicate<FileEntryBase> match, CancellationToken cancellationToken);

		DirectoryEntry GetDirectory(DirectoryEntry directory, string name);

		string GetDirectoryName(string path);

		DirectoryEntry GetDirectoryTree(string location, DirectoryListOptions options, CancellationToken cancellationToken);

		DirectoryEntry GetDirectoryTree(string location, DirectoryListOptions options, Predicate<FileEntryBase> match, CancellationToken cancellationToken);

		FileEntry GetFile(DirectoryEntry directory, string name);

		string GetFileName(string path);

		IEnumerable<FileEntry> GetFiles(DirectoryEntry directory, DirectoryListOptions options, CancellationToken cancellationToken);

		IEnumerable<FileEntry> GetFiles(DirectoryEntry directory, DirectoryListOptions options, Predicate<FileEntryBase> match, CancellationToken cancellationToken);

		string GetPathRoot(string path);

		DirectoryEntry[] GetRootDirectories(EndPointConfiguration config);

		bool IsOnline(string location);

		void Move(string source, string destination, FileSystemOptions options, CancellationToken cancellationToken);

		Stream Open(string path, FileMode mode, FileAccess access, FileShare share, FileSystemOptions options, CancellationToken cancellationToken);

		void SetAttributes(string path, FileAttributes attributes, FileSystemOptions options, CancellationToken cancellationToken);
	}
}
