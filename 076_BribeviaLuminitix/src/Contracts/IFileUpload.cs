/*
 * WCF service contract for the upload service: an availability check, a per-file acceptance check
 * by name, and the streamed upload itself.
 */
using System.Runtime.InteropServices;
using System.ServiceModel;

namespace Bribevia.Luminitix.Contracts
{
    [ServiceContract]
    [ComVisible(false)]
    public interface IFileUpload
    {
        [OperationContract]
        bool IsAvailable();

        [OperationContract]
        bool IsFileUploadable(string fileName);

        [OperationContract]
        void UploadFile(RemoteFileInfo remoteFileInfo);
    }
}
