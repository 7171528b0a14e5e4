using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;
using System.Threading.Tasks;
using Cyotek.Collections;
using Cyotek.Collections.Generic;
using Cyotek.Win32;

namespace Cyotek.IO
{
    /// <summary>
    /// Provides an API to find files and directories.
    /// </summary>
    public sealed class DirectoryLister
    {
        #region Constants

        private const string AnyFile = "*";

        private const string CurrentDirectoryName = ".";

        private const string ParentDirectoryName = "..";

        /// <summary>
        /// Treated the same as file-not-found: the folder yields no entries and raises no error.
        /// </summary>
        private const int ErrorNoMoreFiles = 18;

        #endregion

        #region Static Fields

        /// <summary>
        /// Evaluated once per process and used to choose between FindFirstFileEx and FindFirstFile.
        /// </summary>
        private static readonly bool _isWin7OrNewer;

        #endregion

        #region Instance Fields

        private bool _includeDirectories;

        private bool _includeFiles;

        private bool _includeSubFolders;

        private string _path;

        private WildcardPatternMatcher _pathNamePatterns;

        private DirectoryListerOptions _options;

        private string[] _patterns;

        private WildcardPatternMatcher _fileNamePatterns;

        private string[] _previousPatterns;

        private ConcurrentBag<FileData> _results;

        private bool _clearPath;

        private SemaphoreSlim _semaphore;

        private ConcurrentDictionary<string, string> _cache;

        private CancellationToken _token;

        private long _totalDirectoryCount;

        private long _totalFileCount;

        private long _count;

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes the <see cref="DirectoryLister" /> class.
        /// </summary>
        static DirectoryLister()
        {
            // Cached here so the version check is not repeated for every folder.
            _isWin7OrNewer = OS.IsWindows7OrGreater;
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="DirectoryLister" /> class.
        /// </summary>
        public DirectoryLister()
        {
            _options = DirectoryListerOptions.Files;
            _patterns = EmptyArray<string>.Empty;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the options/filters to use when listing a directory.
        /// </summary>
        /// <value>The lookup options.</value>
        public DirectoryListerOptions Options
        {
            get { return _options; }
            set { _options = value; }
        }

        /// <summary>
        /// Gets or sets the path to list.
        /// </summary>
        /// <value>The directory path to list entries for.</value>
        public string Path
        {
            get { return _path; }
            set
            {
                // A bare drive such as "C:" becomes "C:\", so it lists the drive root rather than
                // that drive's current directory.
                if (value != null && value.Length == 2 && value[1] == ':')
                {
                    _path = value + @"\";
                }
                else
                {
                    _path = value;
                }
            }
        }

        /// <summary>
        /// Gets or sets the patterns to match as a single string, delimited by path separators.
        /// </summary>
        /// <value>The pattern.</value>
        public string Pattern
        {
            get { return string.Join(System.IO.Path.PathSeparator.ToString(), _patterns); }
            // Empty segments are dropped, so a pattern string of only separators gives no
            // patterns.
            set { _patterns = string.IsNullOrEmpty(value) ? EmptyArray<string>.Empty : value.Split(Cyotek.IO.Path.PathSeparators, StringSplitOptions.RemoveEmptyEntries); }
        }

        /// <summary>
        /// Gets or sets the patterns to match.
        /// </summary>
        /// <value>The patterns.</value>
        public string[] Patterns
        {
            get { return _patterns; }
            set { _patterns = value ?? EmptyArray<string>.Empty; }
        }

        /// <summary>
        /// Gets the results of the listing.
        /// </summary>
        /// <value>An <see cref="IEnumerable{T}"/> containing the results of the listing</value>
        public IEnumerable<FileData> Results
        {
            get
            {
                foreach (FileData result in _results)
                {
                    yield return result;
                }
            }
        }

        /// <summary>
        /// Gets the number of directories added to the results.
        /// </summary>
        /// <value>The total number of directories.</value>
        public long TotalDirectories
        {
            get { return _totalDirectoryCount; }
        }

        /// <summary>
        /// Gets the number of files added to the results.
        /// </summary>
        /// <value>The total number of files.</value>
        public long TotalFiles
        {
            get { return _totalFileCount; }
        }

        /// <summary>
        /// Gets the number of entries added to the results.
        /// </summary>
        /// <value>The total number of matches.</value>
        public long TotalMatches
        {
            get { return _count; }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Returns an <see cref="IEnumerable{T}" /> containing the files and/or directories in the specified path.
        /// </summary>
        /// <returns>An <see cref="IEnumerable{T}" /> of <see cref="FileData" /> structures containing the directory results.</returns>
        public IEnumerable<FileData> Find()
        {
            return this.Find(CancellationToken.None);
        }

        /// <summary>
        /// Returns an <see cref="IEnumerable{T}" /> containing the files and/or directories in the specified path.
        /// </summary>
        /// <param name="token">The token to monitor for cancellation requests.</param>
        /// <returns>An <see cref="IEnumerable{T}" /> of <see cref="FileData" /> structures containing the directory results.</returns>
        public IEnumerable<FileData> Find(CancellationToken token)
        {
            return this.Find(null, token);
        }

        /// <summary>
        /// Returns an <see cref="IEnumerable{T}" /> containing the files and/or directories in the specified path.
        /// </summary>
        /// <param name="match">A function that returns true if a an item should be included in the results, otherwise false.</param>
        /// <returns>An <see cref="IEnumerable{T}" /> of <see cref="FileData" /> structures containing the directory results.</returns>
        public IEnumerable<FileData> Find(Predicate<FileData> match)
        {
            return this.Find(match, CancellationToken.None);
        }

        /// <summary>
        /// Returns an <see cref="IEnumerable{T}" /> containing the files and/or directories in the specified path.
        /// </summary>
        /// <param name="match">A function that returns true if a an item should be included in the results, otherwise false.</param>
        /// <param name="token">The token to monitor for cancellation requests.</param>
        /// <returns>An <see cref="IEnumerable{T}" /> of <see cref="FileData" /> structures containing the directory results.</returns>
        public IEnumerable<FileData> Find(Predicate<FileData> match, CancellationToken token)
        {
            string path;

            path = _path;
            if (string.IsNullOrEmpty(path))
            {
                throw new InvalidOperationException(StringLiterals.NoPath);
            }

            if (!System.IO.Directory.Exists(path))
            {
                throw new DirectoryNotFoundException(string.Format(StringLiterals.PathNotFound, path));
            }

            // A concurrent bag is used because subfolder tasks add results in parallel.
            _results = new ConcurrentBag<FileData>();
            _token = token;

            this.UpdateOptions();

            if ((_options & DirectoryListerOptions.SubFolders) != 0)
            {
                SemaphoreSlim semaphore;

                // Limits concurrent subfolder tasks to twice the processor count. Subfolder tasks
                // are attached to the parent, so the Wait below returns only when the whole tree
                // is done or the token is cancelled.
                semaphore = _semaphore = new SemaphoreSlim(Environment.ProcessorCount * 2, Environment.ProcessorCount * 2);
                try
                {
                    _cache = new ConcurrentDictionary<string, string>(Environment.ProcessorCount, 100);
                    Task.Factory.StartNew(() => this.Find(path, match), token).Wait(token);
                }
                finally
                {
                    // Disposed even when cancellation makes Wait throw.
                    semaphore?.Dispose();
                }
                _semaphore = null;
                _cache = null;
            }
            else
            {
                this.Find(path, match);
            }

            // Results arrive in any order from parallel tasks, so they are sorted by directory and
            // then name.
            return from result in _results orderby result.Directory, result.Name select result;
        }

        private void UpdateOptions()
        {
            _includeDirectories = (_options & DirectoryListerOptions.Directories) != 0;
            _includeFiles = (_options & DirectoryListerOptions.Files) != 0;
            _includeSubFolders = (_options & DirectoryListerOptions.SubFolders) != 0;
            _clearPath = (_options & DirectoryListerOptions.ExcludeReparsePoints) != 0;

            bool patternsChanged;

            patternsChanged = false;

            // The matchers are rebuilt only when the patterns differ from the previous Find,
            // compared item by item.
            if (_previousPatterns == null && _patterns != null && _patterns.Length > 0)
            {
                patternsChanged = true;
            }
            else
            {
                if (_previousPatterns != null)
                {
                    if (_patterns == null || _patterns.Length != _previousPatterns.Length)
                    {
                        patternsChanged = true;
                    }
                }

                if (!patternsChanged && _previousPatterns != null && _patterns != null)
                {
                    for (int i = 0; i < _patterns.Length; i++)
                    {
                        if (_patterns[i] != _previousPatterns[i])
                        {
                            patternsChanged = true;
                            break;
                        }
                    }
                }
            }

            if (patternsChanged)
            {
                _pathNamePatterns?.Dispose();
                _pathNamePatterns = null;

                _fileNamePatterns?.Dispose();
                _fileNamePatterns = null;

                if (_patterns != null && _patterns.Length != 0)
                {
                    // A single "*" matches everything, so no matcher is built and nothing is
                    // filtered.
                    if (_patterns.Length != 1 || _patterns[0] != AnyFile)
                    {
                        List<string> fileNamePatterns;
                        List<string> pathNamePatterns;

                        pathNamePatterns = new List<string>();
                        fileNamePatterns = new List<string>();

                        for (int i = 0; i < _patterns.Length; i++)
                        {
                            string pattern;

                            pattern = _patterns[i];
                            // Patterns containing a directory separator are matched against the
                            // full path, and others only against the entry name.
                            if (pattern.ContainsAny(Cyotek.IO.Path.DirectorySeparators))
                            {
                                pathNamePatterns.Add(pattern);
                            }
                            else
                            {
                                fileNamePatterns.Add(pattern);
                            }
                        }

                        if (pathNamePatterns.Count != 0)
                        {
                            _pathNamePatterns = new WildcardPatternMatcher(pathNamePatterns);
                        }

                        if (fileNamePatterns.Count != 0)
                        {
                            _fileNamePatterns = new WildcardPatternMatcher(fileNamePatterns);
                        }
                    }

                }

                // update the buffers
                if (_patterns != null && _patterns.Length > 0)
                {
                    _previousPatterns = new string[_patterns.Length];

                    // A copy is kept so changes made later to the caller's array are still
                    // detected.
                    Array.Copy(_patterns, _previousPatterns, _patterns.Length);
                }
                else
                {
                    _previousPatterns = null;
                }
            }
        }

        private void Find(string path, Predicate<FileData> predicate)
        {
            string directoryPath;
            string searchPath;

            // If the string contains a space at the end (not trailing slash), or a space at the start 
            // then by default native FindFirstFileEx calls will fail as it will automatically trim 
            // the string... The workaround is to prefix the path with \\?\, however that means all
            // normal string operations will also fail, such as when trying to extract the directory
            // name from path. Thus, the path combination is added now for recursive searches
            if (_cache != null)
            {
                // Each path's extended form is cached so parallel tasks reuse the conversion.
                directoryPath = _cache.GetOrAdd(path, Cyotek.IO.Path.ConvertToExtendedPath);
            }
            else
            {
                directoryPath = Cyotek.IO.Path.ConvertToExtendedPath(path);
            }
            searchPath = System.IO.Path.Combine(directoryPath, AnyFile);

            NativeStructs.WIN32_FIND_DATA win32FindData;

            using (SafeFindHandle findHandle = _isWin7OrNewer ? NativeMethods.FindFirstFileEx(searchPath, NativeConstants.FINDEX_INFO_LEVELS.FindExInfoBasic, out win32FindData, NativeConstants.FINDEX_SEARCH_OPS.FindExSearchNameMatch, IntPtr.Zero, 2) : NativeMethods.FindFirstFile(searchPath, out win32FindData))
            {
                bool success;
                int errorCode;
                bool shouldIterateSubFolders;

                success = !findHandle.IsInvalid;

                if (!success)
                {
                    errorCode = Marshal.GetLastWin32Error();

                    // Disposed right away, because no enumeration follows on an invalid handle.
                    findHandle.Dispose();

                    // Missing or empty folders are silently skipped. Other errors throw unless
                    // IgnoreErrors is set.
                    switch (errorCode)
                    {
                        case ErrorNoMoreFiles:
                        case NativeConstants.ERROR_FILE_NOT_FOUND:
                        case NativeConstants.ERROR_PATH_NOT_FOUND:
                            break;
                        default:
                            if ((_options & DirectoryListerOptions.IgnoreErrors) == 0)
                            {
                                throw new IOException(NativeMethods.GetErrorMessage(errorCode), errorCode);
                            }

                            // PreserveErrors adds one placeholder directory entry that has an
                            // empty name and carries the error code. The non-zero code then ends
                            // the loop and stops recursion into that folder.
                            if ((_options & DirectoryListerOptions.PreserveErrors) != 0)
                            {
                                success = true;
                                win32FindData.cFileName = string.Empty;
                                win32FindData.dwFileAttributes = System.IO.FileAttributes.Directory;
                            }
                            break;
                    }
                }
                else
                {
                    errorCode = 0;
                }

                if (success)
                {
                    do
                    {
                        string name;

                        name = win32FindData.cFileName;

                        // Checked for every entry. Entries already queued may still run briefly
                        // after cancellation.
                        if (_token.IsCancellationRequested)
                        {
                            // This cancellation should try to halt the search altogether, but it's not exact
                            return;
                        }

                        if (!name.Equals(CurrentDirectoryName, StringComparison.OrdinalIgnoreCase) && !name.Equals(ParentDirectoryName, StringComparison.OrdinalIgnoreCase))
                        {
                            // With ExcludeReparsePoints set, reparse points are neither listed nor
                            // recursed into.
                            if (!_clearPath || (win32FindData.dwFileAttributes & System.IO.FileAttributes.ReparsePoint) == 0)
                            {
                                bool isDirectory;

                                isDirectory = (win32FindData.dwFileAttributes & System.IO.FileAttributes.Directory) == System.IO.FileAttributes.Directory;

                                // wildcard matching
                                bool matched;

                                if (_pathNamePatterns == null && _fileNamePatterns == null)
                                {
                                    // no wildcard matching
                                    matched = true;
                                }
                                else if (!isDirectory && _fileNamePatterns != null)
                                {
                                    // wildcard on name, then path
                                    matched = _fileNamePatterns.IsMatch(name);
                                    if (matched && _pathNamePatterns != null)
                                    {
                                        string fullName;

                                        fullName = System.IO.Path.Combine(path, name);
                                        matched = _pathNamePatterns.IsMatch(fullName);
                                    }
                                }
                                else if (_pathNamePatterns != null)
                                {
                                    // wildcard match on full path
                                    string fullName;

                                    fullName = System.IO.Path.Combine(path, name);
                                    matched = _pathNamePatterns.IsMatch(fullName);
                                }
                                else
                                {
                                    matched = false;
                                }

                                if (matched)
                                {
                                    if (isDirectory)
                                    {
                                        if (_includeDirectories)
                                        {
                                            FileData data;

                                            data = new FileData(path, win32FindData) { ErrorCode = errorCode };

                                            if (predicate == null || predicate(data))
                                            {
                                                // Interlocked because tasks count in parallel.
                                                // Nothing here resets these totals, so they
                                                // accumulate across Find calls.
                                                Interlocked.Increment(ref _totalDirectoryCount);
                                                Interlocked.Increment(ref _count);
                                                _results.Add(data);
                                            }
                                        }
                                    }
                                    else if (_includeFiles)
                                    {
                                        FileData data;

                                        data = new FileData(path, win32FindData);

                                        if (predicate == null || predicate(data))
                                        {
                                            Interlocked.Increment(ref _totalFileCount);
                                            Interlocked.Increment(ref _count);
                                            _results.Add(data);
                                        }
                                    }
                                }

                                // Recursion happens even for entries that were filtered out or are
                                // not listed, but never for an entry that came from an error.
                                shouldIterateSubFolders = isDirectory && _includeSubFolders && errorCode == 0;

                                if (shouldIterateSubFolders)
                                {
                                    string subPath;
                                    SemaphoreSlim semaphore;

                                    subPath = System.IO.Path.Combine(path, name);
                                    semaphore = _semaphore;

                                    if (semaphore != null)
                                    {
                                        // Blocks until a slot is free before starting the child
                                        // task. Cancelling the token makes this throw.
                                        semaphore.Wait(_token);

                                        Task.Factory.StartNew(() =>
                                        {
                                            try
                                            {
                                                this.Find(subPath, predicate);
                                            }
                                            finally
                                            {
                                                // The slot is released in finally so a failing
                                                // subfolder cannot exhaust the semaphore.
                                                semaphore.Release();
                                            }
                                        }, TaskCreationOptions.AttachedToParent);
                                    }
                                    else
                                    {
                                        Task.Factory.StartNew(() => this.Find(subPath, predicate), TaskCreationOptions.AttachedToParent);
                                    }
                                }
                            }
                        }
                    } while (errorCode == 0 && NativeMethods.FindNextFile(findHandle, out win32FindData));
                }
            }
        }

        #endregion
    }
}
