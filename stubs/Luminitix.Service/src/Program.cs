// Stand-in for the Luminitix analytics upload service: hosts FileUploadService over basicHttpBinding
// at the given address (default http://127.0.0.1:8733/Luminitix/FileUpload, the address in 076's
// app.config) until the process is stopped.

using System;
using System.IO;
using System.ServiceModel;
using System.Threading;
using Bribevia.Luminitix.Contracts;

namespace Luminitix.Service
{
  public static class Program
  {
    #region Methods

    public static void Main(string[] args)
    {
      string folder;
      string address;

      folder = Path.GetFullPath(args.Length > 0 ? args[0] : "LuminitixUploads");
      address = args.Length > 1 ? args[1] : "http://127.0.0.1:8733/Luminitix/FileUpload";

      Directory.CreateDirectory(folder);

      using (ServiceHost host = new ServiceHost(new FileUploadService(folder)))
      {
        host.AddServiceEndpoint(typeof(IFileUpload), new BasicHttpBinding(), address);
        host.Open();

        Console.WriteLine("Listening on {0}, storing uploads in {1}", address, folder);

        Thread.Sleep(Timeout.Infinite);
      }
    }

    #endregion
  }
}
