using System;
using System.IO;
using System.Net;
using System.Threading;

namespace Cyotek.Net
{
  /// <summary>
  /// Defines the interface for a FTP client.
  /// </summary>
  public interface IFtpClient : IDisposable
  {
    #region Events

    /// <summary>
    /// Occurs when a command is being sent to the server.
    /// </summary>
    event EventHandler<FtpCommandEventArgs> Command;

    /// <summary>
    /// Occurs when the client connects to the server.
    /// </summary>
    event EventHandler Connected;

    /// <summary>
    /// Occurs when the client's current directory changes.
    /// </summary>
    event EventHandler CurrentDirectoryChanged;

    /// <summary>
    /// Occurs when the client disconnects from the server.
    /// </summary>
    event EventHandler Disconnected;

    /// <summary>
    /// Occurs when a downloaded is completed.
    /// </summary>
    event EventHandler<FtpTransferCompleteEventArgs> Downloaded;

    /// <summary>
    /// Occurs when a download is in progress
    /// </summary>
    event EventHandler<FtpTransferEventArgs> Downloading;

    /// <summary>
    /// Occurs when information is available from the server that should be displayed
    /// to the user.
    /// </summary>
    event EventHandler<FtpInfoEventArgs> Info;

    /// <summary>
    /// Occurs when a response is received from the server.
    /// </summary>
    event EventHandler<FtpReponseEventArgs> ResponseReceived;

    /// <summary>
    /// Occurs when an upload is completed.
    /// </summary>
    event EventHandler<FtpTransferCompleteEventArgs> Uploaded;

    /// <summary>
    /// Occurs when an upload is in progress.
    /// </summary>
    event EventHandler<FtpTransferEventArgs> Uploading;

    #endregion

    #region Properties

    /// <summary>
    /// Gets or sets a value indicating whether the client connects anonymously.
    /// </summary>
    /// <value><c>true</c> if the client connects anonymously; otherwise, <c>false</c>.</value>
    bool Anonymous { get; set; }

    /// <summary>
    /// Gets the capabilities of the server.
    /// </summary>
    /// <value>The capabilities of the server. Contains a list of commands supported by the server.</value>
    FtpCapabilities Capabilities { get; }

    /// <summary>
    /// Gets or sets a value indicating whether the connected server should be checked for capabilities on a connection.
    /// </summary>
    /// <value><c>true</c> if the connected server should be checked for capabilities on a connection; otherwise, <c>false</c>.</value>
    /// <remarks>
    /// Capabilities checking queries the server for a list of commands it supports and can enable additional features
    /// within the client. For example some servers support creation and modification times (MFMT/MLST commands).
    /// Disable only if there are issues connecting to the FTP server.
    /// </remarks>
    bool CheckCapabilitiesOnConnect { get; set; }

    /// <summary>
    /// Gets or sets the credentials used to connect to the FTP server.
    /// </summary>
    /// <value>The credentials used to connect to the FTP server.</value>
    NetworkCredential Credentials { get; set; }

    /// <summary>
    /// Gets the name of the current remote directory.
    /// </summary>
    /// <value>The current remote directory.</value>
    string CurrentDirectory { get; }

    /// <summary>
    /// Gets or sets the host name or IP address of the FTP server.
    /// </summary>
    /// <value>The host name or IP address of the FTP server.</value>
    string Host { get; set; }

    /// <summary>
    /// Indicates whether client is currently connected to the server.
    /// </summary>
    /// <value><c>true</c> if this client is connected to the server; otherwise, <c>false</c>.</value>
    bool IsConnected { get; }

    /// <summary>
    /// Gets or sets the port that will be used to connect to the host.
    /// </summary>
    /// <value>The port number.</value>
    int Port { get; set; }

    /// <summary>
    /// Gets or sets a value indicating whether the connected server should support hidden files to the client.
    /// </summary>
    /// <value><c>true</c> if hidden files should be shown; otherwise, <c>false</c>.</value>
    bool ShowHidden { get; set; }

    /// <summary>
    /// Gets or sets the time in milliseconds to be used when reading data from the server.
    /// </summary>
    /// <value>
    /// A value that specifies the time-out value of the connection in milliseconds.
    /// </value>
    int Timeout { get; set; }

    /// <summary>
    /// Gets or sets the mode used to transfer data between the client and the server.
    /// </summary>
    /// <value>The transfer mode.</value>
    FtpTransferMode TransferMode { get; set; }

    /// <summary>
    /// Gets or sets the transfer type for the client.
    /// </summary>
    /// <value>The transfer type.</value>
    FtpTransferType TransferType { get; set; }

    #endregion

    #region Methods

    /// <summary>
    /// Checks the capabilities of the server.
    /// </summary>
    /// <returns>The response of the server.</returns>
    /// <remarks>This method will always query the server for capabilities, ignoring the value of <see cref="CheckCapabilitiesOnConnect"/>.</remarks>
    FtpResponse CheckCapabilities();

    /// <summary>
    /// Connects this client to the host specified by the <see cref="Host"/> property.
    /// </summary>
    void Connect();

    /// <summary>
    /// Creates a new directory on the server.
    /// </summary>
    /// <param name="name">The name of the new directory.</param>
    /// <returns>The response of the server.</returns>
    FtpResponse CreateDirectory(string name);

    /// <summary>
    /// Deletes the specified file.
    /// </summary>
    /// <param name="name">The name of the file to delete, including path information.</param>
    /// <returns>The response of the server.</returns>
    FtpResponse DeleteFile(string name);

    /// <summary>
    /// Logs off the user, and disconnects from the FTP server.
    /// </summary>
    /// <returns>The response of the server.</returns>
    FtpResponse Disconnect();

    /// <summary>
    /// Downloads the specified file, overwriting any existing file.
    /// </summary>
    /// <param name="source">The file to download.</param>
    /// <param name="destination">The path where the downloaded file is to be saved.</param>
    /// <returns>The response of the server.</returns>
    FtpResponse DownloadFile(string source, string destination);

    /// <summary>
    /// Downloads the specified file, overwriting any existing file and cancelling the operation
    /// if <paramref name="cancellationToken"/> becomes signalled.
    /// </summary>
    /// <param name="source">The file to download.</param>
    /// <param name="destination">The path where the downloaded file is to be saved.</param>
    /// <param name="cancellationToken">A <see cref="T:System.Threading.CancellationToken"></see> that can be used to stop the action.</param>
    /// <returns>The response of the server.</returns>
    FtpResponse DownloadFile(string source, string destination, CancellationToken cancellationToken);

    /// <summary>
    /// Downloads the specified file and writes it to the specified <see cref="T:System.IO.Stream"></see>, cancelling the operation
    /// if <paramref name="cancellationToken"/> becomes signalled.
    /// </summary>
    /// <param name="source">The file to download.</param>
    /// <param name="destination">The stream to write the contents of the file to.</param>
    /// <param name="cancellationToken">A <see cref="T:System.Threading.CancellationToken"></see> that can be used to stop the action.</param>
    /// <returns>The response of the server.</returns>
    FtpResponse DownloadFile(string source, Stream destination, CancellationToken cancellationToken);

    /// <summary>
    /// Returns the size of the specified file.
    /// </summary>
    /// <param name="fileName">The path of the file.</param>
    /// <returns>The length in bytes of the file specified by <paramref name="fileName"/>.</returns>
    long GetFileSize(string fileName);

    /// <summary>
    /// Lists the contents of the current remote directory.
    /// </summary>
    /// <returns>A <see cref="FtpFolder"/> containing information about the directory contents.</returns>
    FtpFolder List();

    /// <summary>
    /// Lists the contents of the specified remote directory.
    /// </summary>
    /// <param name="path">The path of the remote directory.</param>
    /// <returns>A <see cref="FtpFolder"/> containing information about the directory contents.</returns>
    FtpFolder List(string path);

    /// <summary>
    /// Logs on to the connected server.
    /// </summary>
    /// <param name="userName">The username of the user logging on.</param>
    /// <param name="password">The password of the user logging on.</param>
    /// <returns>The response of the server.</returns>
    FtpResponse LogIn(string userName, string password);

    /// <summary>
    /// Removes the specified directory.
    /// </summary>
    /// <param name="path">The name of the directory to remove, including path information.</param>
    /// <returns>The response of the server.</returns>
    FtpResponse RemoveDirectory(string path);

    /// <summary>
    /// Removes the specified directory, optionally recursively deleting files.
    /// </summary>
    /// <param name="path">The name of the directory to remove, including path information.</param>
    /// <param name="recursive">if set to <c>true</c> all files and folders are deleted.</param>
    /// <returns>The response of the server.</returns>
    FtpResponse RemoveDirectory(string path, bool recursive);

    /// <summary>
    /// Renames the specified file.
    /// </summary>
    /// <param name="source">The name of the existing file to rename including path information.</param>
    /// <param name="destination">The name to rename the file to including path information.</param>
    /// <returns>The response of the server.</returns>
    FtpResponse Rename(string source, string destination);

    /// <summary>
    /// Sends the specified command with no arguments to the server.
    /// </summary>
    /// <param name="command">The command.</param>
    /// <returns>The response of the server.</returns>
    FtpResponse SendCommand(FtpCommand command);

    /// <summary>
    /// Sends the specified command to the server.
    /// </summary>
    /// <param name="command">The command.</param>
    /// <param name="arguments">The arguments for the command.</param>
    /// <returns>The response of the server.</returns>
    FtpResponse SendCommand(FtpCommand command, string arguments);

    /// <summary>
    /// Sends the specified command to the server.
    /// </summary>
    /// <param name="command">The command.</param>
    /// <param name="checkResponse">if set to <c>true</c> response codes received from the server are processed; otherwise, they are simply returned.</param>
    /// <param name="arguments">The arguments for the command.</param>
    /// <returns>The response of the server.</returns>
    FtpResponse SendCommand(FtpCommand command, string arguments, bool checkResponse);

    /// <summary>
    /// Sends the specified command to the server.
    /// </summary>
    /// <param name="command">The command.</param>
    /// <returns>The response of the server.</returns>
    FtpResponse SendCommand(string command);

    /// <summary>
    /// Sets the creation time of the specified file
    /// </summary>
    /// <param name="remoteFileName">Name of the remote file.</param>
    /// <param name="creationTime">The creation time.</param>
    /// <returns>The response of the server.</returns>
    /// <remarks>Will raise an exception if the connected server doesn't support the MFMT command.</remarks>
    FtpResponse SetCreationTime(string remoteFileName, DateTime creationTime);

    /// <summary>
    /// Sets the current directory on the server.
    /// </summary>
    /// <param name="path">The path to the directory to change to.</param>
    /// <returns>The response of the server.</returns>
    FtpResponse SetCurrentDirectory(string path);

    /// <summary>
    /// Sets the current directory on the server, optionally creating the folder if is missing.
    /// </summary>
    /// <param name="path">The path to the directory to change to.</param>
    /// <param name="createIfMissing">if set to <c>true</c> the directory will attempt to be created if it is missing; otherwise, <c>false</c>.</param>
    /// <returns>The response of the server.</returns>
    FtpResponse SetCurrentDirectory(string path, bool createIfMissing);

    /// <summary>
    /// Sets the last write time of the specified file
    /// </summary>
    /// <param name="remoteFileName">Name of the remote file.</param>
    /// <param name="lastWriteTime">The last write time.</param>
    /// <returns>The response of the server.</returns>
    /// <remarks>Will raise an exception if the connected server doesn't support the MFMT command.</remarks>
    FtpResponse SetLastWriteTime(string remoteFileName, DateTime lastWriteTime);

    /// <summary>
    /// Uploads the specified file, overwriting any existing file.
    /// </summary>
    /// <param name="source">The file to upload.</param>
    /// <param name="destination">The path where the uploaded file is to be saved.</param>
    /// <returns>The response of the server.</returns>
    FtpResponse UploadFile(string source, string destination);

    /// <summary>
    /// Uploads the specified file, overwriting any existing file and cancelling the operation
    /// if <paramref name="cancellationToken"/> becomes signalled.
    /// </summary>
    /// <param name="source">The file to upload.</param>
    /// <param name="destination">The path where the uploaded file is to be saved.</param>
    /// <param name="cancellationToken">A <see cref="T:System.Threading.CancellationToken"></see> that can be used to stop the upload.</param>
    /// <returns>The response of the server.</returns>
    FtpResponse UploadFile(string source, string destination, CancellationToken cancellationToken);

    /// <summary>
    /// Uploads the data contained in the specified <see cref="T:System.IO.Stream"></see> to the specified file, overwriting any existing file
    /// and cancelling the operation if <paramref name="cancellationToken"/> becomes signalled.
    /// </summary>
    /// <param name="source">The file to upload.</param>
    /// <param name="destination">The path where the uploaded file is to be saved.</param>
    /// <param name="cancellationToken">A <see cref="T:System.Threading.CancellationToken"></see> that can be used to stop the upload.</param>
    /// <returns>The response of the server.</returns>
    FtpResponse UploadFile(Stream source, string destination, CancellationToken cancellationToken);

    #endregion
  }
}
