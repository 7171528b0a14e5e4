// Stand-in for the Luminitix analytics upload service: implements the 076 contract and stores each
// uploaded journal as a file of the same name in its store folder.

using System;
using System.IO;
using System.ServiceModel;
using Bribevia.Luminitix.Contracts;

namespace Luminitix.Service
{
  [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single)]
  public sealed class FileUploadService : IFileUpload
  {
    #region Fields

    private readonly string folder;

    #endregion

    #region Constructors

    public FileUploadService(string folder)
    {
      this.folder = folder;
    }

    #endregion

    #region Methods

    public bool IsAvailable()
    {
      return true;
    }

    public bool IsFileUploadable(string fileName)
    {
      return string.Equals(Path.GetExtension(fileName), ".xml", StringComparison.OrdinalIgnoreCase);
    }

    public void UploadFile(RemoteFileInfo remoteFileInfo)
    {
      string fileName;

      fileName = Path.Combine(this.folder, Path.GetFileName(remoteFileInfo.FileName));

      using (FileStream stream = File.Create(fileName))
      {
        remoteFileInfo.FileByteStream.CopyTo(stream);
      }

      Console.WriteLine("Received {0}", fileName);
    }

    #endregion
  }
}
