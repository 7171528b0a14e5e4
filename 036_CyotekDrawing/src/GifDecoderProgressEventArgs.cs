using System;

namespace Cyotek.Drawing
{
    /// <summary>
    /// Provides data used by the GifDecoder.ProcessProgress event.
    /// </summary>
    public class GifDecoderProgressEventArgs : EventArgs
    {
        #region Fields

        private long _bytesProcessed;

        private int _progressPercentage;

        private long _totalBytesToProcess;

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the GifDecoderProgressEventArgs class.
        /// </summary>
        /// <param name="totalBytesToProcess">The total number of bytes to process.</param>
        /// <param name="bytesProcessed">The total number of bytes that have been processed including this batch.</param>
        public GifDecoderProgressEventArgs(long totalBytesToProcess, long bytesProcessed)
            : this()
        {
            // Both byte counts are stored as given; no check keeps BytesProcessed within
            // 0..TotalBytesToProcess.
            this.TotalBytesToProcess = totalBytesToProcess;
            this.BytesProcessed = bytesProcessed;
            // A total of zero or less gives 0 rather than dividing by zero. The product is taken
            // in long before dividing, so 150 of 200 bytes gives 15000 / 200 = 75. Processed
            // beyond the total yields more than 100, and a negative count yields a negative
            // percentage.
            this.ProgressPercentage = totalBytesToProcess <= 0 ? 0 : (int)(bytesProcessed * 100 / totalBytesToProcess);
        }

        /// <summary>
        /// Initializes a new instance of the GifDecoderProgressEventArgs.
        /// </summary>
        protected GifDecoderProgressEventArgs()
        {
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets the total number of bytes that have been processed including this batch.
        /// </summary>
        /// <value>The bytes processed.</value>
        public long BytesProcessed
        {
            get { return this._bytesProcessed; }
            protected set { this._bytesProcessed = value; }
        }

        /// <summary>
        /// Gets or sets the progress percentage.
        /// </summary>
        /// <value>The progress percentage.</value>
        public int ProgressPercentage
        {
            // Unlike the byte counts this setter is public, so a handler can overwrite the value
            // and it need not match BytesProcessed / TotalBytesToProcess.
            get { return this._progressPercentage; }
            set { this._progressPercentage = value; }
        }

        /// <summary>
        /// Gets the total number of bytes to process.
        /// </summary>
        /// <value>The total bytes to process.</value>
        public long TotalBytesToProcess
        {
            get { return this._totalBytesToProcess; }
            protected set { this._totalBytesToProcess = value; }
        }

        #endregion
    }
}
