/*
 * WCF message contract for one upload: the access key, file name and length travel as headers the
 * receiver must understand, and the file content is the streamed body.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;
using System.ServiceModel;

namespace Bribevia.Luminitix.Contracts
{
    [MessageContract]
    [ComVisible(false)]
    public class RemoteFileInfo : IDisposable
    {
        [MessageHeader( MustUnderstand = true )]
        public string AccessKey;

        [MessageHeader( MustUnderstand = true )]
        public string FileName;

        [MessageHeader( MustUnderstand = true )]
        public long Length;

        [MessageBodyMember(Order = 1)]
        public Stream FileByteStream;

        /// <summary>
        /// Closes the stream and clears the field, so a second Dispose call does nothing.
        /// </summary>
        public void Dispose()
        {
            if (FileByteStream != null)
            {
                FileByteStream.Close();
                FileByteStream = null;
            }
        }
    }
}
