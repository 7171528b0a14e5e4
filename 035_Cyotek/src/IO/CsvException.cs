using System;
using System.Runtime.Serialization;

namespace Cyotek.IO
{
    /// <summary>
    /// Represents a CSV exception.
    /// </summary>
    [Serializable]
    public class CsvException
        : Exception
    {
        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="CsvException"/> class.
        /// </summary>
        public CsvException()
        { }

        /// <summary>
        /// Initializes a new instance of the <see cref="CsvException"/> class.
        /// </summary>
        /// <param name="message">The message that describes the error.</param> 
        public CsvException(string message)
            : base(message)
        { }

        /// <summary>
        /// Initializes a new instance of the <see cref="CsvException"/> class.
        /// </summary>
        /// <param name="message">The message that describes the error.</param>
        /// <param name="innerException">The exception that is the cause of the current exception. If the innerException parameter is not a null reference (Nothing in Visual Basic), the current exception is raised in a <see langword="catch"/> block that handles the inner exception.</param>
        public CsvException(string message, Exception innerException)
            : base(message, innerException)
        { }

        /// <summary>
        /// Initializes a new instance of the <see cref="CsvException"/> class.
        /// </summary>
        /// <param name="info">The <see cref="T:System.Runtime.Serialization.SerializationInfo"></see> that holds the serialized object data about the exception being thrown.</param>
        /// <param name="context">The <see cref="T:System.Runtime.Serialization.StreamingContext"></see> that contains contextual information about the source or destination.</param>
        /// <exception cref="T:System.ArgumentNullException">The <paramref name="info">info</paramref> parameter is null.</exception>
        /// <exception cref="T:System.Runtime.Serialization.SerializationException">The class name is null or <see cref="P:System.Exception.HResult"></see> is zero (0).</exception>
        protected CsvException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        { }

        #endregion
    }
}
