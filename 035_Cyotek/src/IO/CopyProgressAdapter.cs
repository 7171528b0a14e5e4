using System;
using System.IO;
using Cyotek.Win32;

namespace Cyotek.IO
{
    /// <summary>
    /// Forwards native copy progress notifications to a <see cref="File.CopyFileCallback"/>.
    /// </summary>
    internal sealed class CopyProgressAdapter
    {
        #region Instance Fields

        private readonly File.CopyFileCallback _callback;

        private readonly FileInfo _destination;

        private readonly FileInfo _source;

        private readonly object _state;

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="CopyProgressAdapter" /> class.
        /// </summary>
        /// <param name="source">The file being copied.</param>
        /// <param name="destination">The file being written.</param>
        /// <param name="callback">The callback to notify of progress.</param>
        /// <param name="state">The user state passed to the callback.</param>
        public CopyProgressAdapter(FileInfo source, FileInfo destination, File.CopyFileCallback callback, object state)
        {
            // The source, destination and state are captured so the native callback, which only
            // gets sizes and handles, can report them.
            _source = source;
            _destination = destination;
            _callback = callback;
            _state = state;
        }

        #endregion

        #region Properties

        public NativeMethods.CopyProgressRoutine Handler
        {
            get { return this.OnProgress; }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Handles a native copy progress notification.
        /// </summary>
        /// <returns>The action the native copy should take next.</returns>
        public int OnProgress(long totalFileSize, long totalBytesTransferred, long streamSize, long streamBytesTransferred, int streamNumber, int callbackReason, IntPtr sourceFile, IntPtr destinationFile, IntPtr data)
        {
            // Only the total size and total bytes transferred are forwarded. The callback's result
            // is cast to int and returned to the native copy as its next action.
            return (int)_callback(_source, _destination, _state, totalFileSize, totalBytesTransferred);
        }

        #endregion
    }
}
