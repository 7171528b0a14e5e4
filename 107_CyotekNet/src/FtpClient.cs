/*
 * Synchronous FTP client over raw IPv4 sockets. One control connection carries text commands and
 * their replies, and each listing or transfer opens its own data connection. Connect opens the
 * control socket and checks the greeting; it then optionally logs in, reads FEAT capabilities,
 * sends TYPE and reads PWD. Every command goes through SendCommand(string), which writes one UTF-8
 * line ending in CRLF and blocks in ReadResponse for the reply. Listings and uploads follow a
 * fixed order: OpenDataSocket, the command, CheckTransferStarted, ConnectDataSocket, the byte
 * copy, CloseDataSocket, then reading and checking the final reply.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;

namespace Cyotek.Net
{
  /// <summary>
  /// Plain FTP (RFC 959) over a control socket, with a data socket per transfer in passive or
  /// active mode.
  /// </summary>
  public class FtpClient : IFtpClient
  {
    #region Fields

    /// <summary>
    /// Captures the six numbers of a PASV reply: the first four form the IPv4 address and the last
    /// two the port. For example, 19 and 137 give port 19*256+137 = 5001.
    /// </summary>
    private static readonly Regex _passiveAddress = new Regex(@"(\d+),(\d+),(\d+),(\d+),(\d+),(\d+)");

    /// <summary>
    /// Written only by CheckCapabilities; SetCreationTime and SetLastWriteTime refuse to send when
    /// their flag is missing.
    /// </summary>
    private FtpCapabilities _capabilities;

    /// <summary>
    /// Null until Connect succeeds and again after CloseControl; IsConnected reads this socket.
    /// </summary>
    private Socket _control;

    private StreamReader _controlReader;

    private NetworkStream _controlStream;

    private string _currentDirectory;

    /// <summary>
    /// In passive mode OpenDataSocket connects this socket itself; in active mode ConnectDataSocket
    /// takes it from _listener.
    /// </summary>
    private Socket _data;

    private NetworkStream _dataStream;

    /// <summary>
    /// Exists only in active mode, between OpenDataSocket and CloseDataSocket.
    /// </summary>
    private TcpListener _listener;

    /// <summary>
    /// Kept while disconnected; Connect sends it to the server after logging in.
    /// </summary>
    private FtpTransferType _transferType;

    #endregion

    #region Constructors

    /// <summary>
    /// Defaults are port 21, a 30000 ms timeout for each blocking socket call, passive transfers, a
    /// capability check on connect and a 16384-byte copy buffer.
    /// </summary>
    public FtpClient()
    {
      this.Port = 21;
      this.Timeout = 30000;
      this.TransferMode = FtpTransferMode.Passive;
      this.CheckCapabilitiesOnConnect = true;
      this.ReceiveBufferSize = 16384;
    }

    #endregion

    #region Events

    public event EventHandler<FtpCommandEventArgs> Command;

    public event EventHandler Connected;

    public event EventHandler CurrentDirectoryChanged;

    public event EventHandler Disconnected;

    public event EventHandler<FtpTransferCompleteEventArgs> Downloaded;

    public event EventHandler<FtpTransferEventArgs> Downloading;

    public event EventHandler<FtpInfoEventArgs> Info;

    public event EventHandler<FtpReponseEventArgs> ResponseReceived;

    public event EventHandler<FtpTransferCompleteEventArgs> Uploaded;

    public event EventHandler<FtpTransferEventArgs> Uploading;

    #endregion

    #region Properties

    public bool Anonymous { get; set; }

    public FtpCapabilities Capabilities
    {
      get { return _capabilities; }
    }

    public bool CheckCapabilitiesOnConnect { get; set; }

    public NetworkCredential Credentials { get; set; }

    public string CurrentDirectory
    {
      get { return _currentDirectory; }
    }

    public string Host { get; set; }

    public bool IsConnected
    {
      // Socket.Connected reflects the socket's state as of its last operation, so a dropped server
      // may only show up on the next command.
      get { return _control != null && _control.Connected; }
    }

    public int Port { get; set; }

    public int ReceiveBufferSize { get; set; }

    public bool ShowHidden { get; set; }

    public int Timeout { get; set; }

    public FtpTransferMode TransferMode { get; set; }

    /// <summary>
    /// Sent to the server (TYPE A or TYPE I) straight away when connected; Default means binary.
    /// </summary>
    public FtpTransferType TransferType
    {
      get { return _transferType; }
      set
      {
        _transferType = value;

        if (this.IsConnected)
        {
          // Ascii sends TYPE A and every other value sends TYPE I; an error reply throws from
          // SendCommand.
          this.SendCommand(FtpCommand.TYPE, value == FtpTransferType.Ascii ? "A" : "I");
        }
      }
    }

    #endregion

    #region Methods

    public static string BuildCommand(FtpCommand command, string arguments)
    {
      // For example, (LIST, null) gives "LIST" and (CWD, "pub") gives "CWD pub".
      return string.IsNullOrEmpty(arguments) ? command.ToString() : command + " " + arguments;
    }

    public FtpResponse CheckCapabilities()
    {
      FtpResponse response;
      string features;

      // The FEAT reply is not checked, so a server that rejects FEAT simply ends up with no
      // capabilities.
      response = this.SendCommand(FtpCommand.FEAT, null, false);
      features = response.ResponseType == FtpResponseType.Success ? response.Data : string.Empty;

      // Cleared before matching, so each call reflects only the latest FEAT reply.
      _capabilities = FtpCapabilities.None;

      // Multiline lets ^ match at the start of every feature line, and \b stops a longer word that
      // begins with MDTM from matching.
      if (Regex.IsMatch(features, @"^\s*MDTM\b", RegexOptions.Multiline))
      {
        _capabilities |= FtpCapabilities.GetLastModified;
      }

      if (Regex.IsMatch(features, @"^\s*MFMT\b", RegexOptions.Multiline))
      {
        _capabilities |= FtpCapabilities.SetLastModified;
      }

      if (Regex.IsMatch(features, @"^\s*MFCT\b", RegexOptions.Multiline))
      {
        _capabilities |= FtpCapabilities.SetCreated;
      }

      return response;
    }

    public void CloseDataSocket()
    {
      // Each step allows for a null field, so this can be called with no data connection open; the
      // fields are nulled so the next transfer starts clean.
      _dataStream?.Dispose();
      _data?.Close();
      _listener?.Stop();

      _dataStream = null;
      _data = null;
      _listener = null;
    }

    /// <summary>
    /// Opens the control connection and reads the greeting. Logs in when Anonymous is set or
    /// Credentials are given, then selects the transfer type and reads the current directory.
    /// </summary>
    public void Connect()
    {
      FtpResponse response;

      if (string.IsNullOrEmpty(this.Host))
      {
        throw new FtpArgumentException("No host specified.");
      }

      // The timeouts cover every blocking send and receive on the control connection.
      _control = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp)
      {
        ReceiveTimeout = this.Timeout,
        SendTimeout = this.Timeout
      };

      try
      {
        _control.Connect(this.Host, this.Port);
      }
      catch
      {
        // A failed connect leaves _control null, so IsConnected stays false.
        _control.Close();
        _control = null;
        throw;
      }

      // The stream does not own the socket; CloseControl disposes the stream and closes the socket
      // as separate steps.
      _controlStream = new NetworkStream(_control, false);
      _controlReader = new StreamReader(_controlStream, Encoding.UTF8);

      response = this.ReadResponse();

      // Any greeting other than ReadyForNewUser closes the control connection before throwing.
      if (response.ResponseCode != FtpResponseCode.ReadyForNewUser)
      {
        this.CloseControl();
        throw new FtpInvalidResponseException(response);
      }

      this.Info?.Invoke(this, new FtpInfoEventArgs(response.ResponseDescription));
      this.Connected?.Invoke(this, EventArgs.Empty);

      // Without Anonymous or Credentials nothing beyond the greeting happens, and the caller must
      // log in and set things up itself; Anonymous wins when both are set.
      if (this.Anonymous || this.Credentials != null)
      {
        this.LogIn(this.Anonymous ? "anonymous" : this.Credentials.UserName, this.Anonymous ? "anonymous@" : this.Credentials.Password);

        if (this.CheckCapabilitiesOnConnect)
        {
          this.CheckCapabilities();
        }

        // Assigning the field's own value through the property sends TYPE now that the connection
        // is up.
        this.TransferType = _transferType;
        this.UpdateCurrentDirectory();
      }
    }

    /// <summary>
    /// Passive mode connects here, active mode waits for the server to connect to the port sent in
    /// OpenDataSocket.
    /// </summary>
    public void ConnectDataSocket()
    {
      // In active mode this blocks until the server connects, which it only does after it has
      // received the transfer command, so this must come after that command.
      if (_listener != null)
      {
        _data = _listener.AcceptSocket();
      }

      _data.ReceiveTimeout = this.Timeout;
      _data.SendTimeout = this.Timeout;
      // Like the control stream, this stream does not own its socket; CloseDataSocket closes the
      // socket separately.
      _dataStream = new NetworkStream(_data, false);
    }

    public FtpResponse CreateDirectory(string name)
    {
      return this.SendCommand(FtpCommand.MKD, name);
    }

    public FtpResponse DeleteFile(string name)
    {
      return this.SendCommand(FtpCommand.DELE, name);
    }

    /// <summary>
    /// Returns null when not connected. The QUIT reply is not checked, and the sockets are closed
    /// and Disconnected raised even when QUIT throws.
    /// </summary>
    public FtpResponse Disconnect()
    {
      FtpResponse response;

      response = null;

      if (this.IsConnected)
      {
        try
        {
          response = this.SendCommand(FtpCommand.QUIT, null, false);
        }
        finally
        {
          this.CloseDataSocket();
          this.CloseControl();
          this.Disconnected?.Invoke(this, EventArgs.Empty);
        }
      }

      return response;
    }

    public void Dispose()
    {
      this.Disconnect();
    }

    public FtpResponse DownloadFile(string source, string destination)
    {
      return this.DownloadFile(source, destination, CancellationToken.None);
    }

    public FtpResponse DownloadFile(string source, string destination, CancellationToken cancellationToken)
    {
      return this.Download(new FtpDownload(this, source, destination, cancellationToken), source);
    }

    public FtpResponse DownloadFile(string source, Stream destination, CancellationToken cancellationToken)
    {
      return this.Download(new FtpDownload(this, source, destination, cancellationToken), source);
    }

    /// <summary>
    /// SIZE needs binary mode on most servers; 0 when the server gives no size.
    /// </summary>
    public long GetFileSize(string fileName)
    {
      FtpResponse response;
      long size;

      response = this.SendCommand(FtpCommand.SIZE, fileName, false);

      // The size is read from the text after the code; for example, "213 1024" gives 1024, while
      // any other code or non-numeric text gives 0.
      return response.ResponseCode == FtpResponseCode.FileStatus && long.TryParse(response.ResponseDescription?.Trim(), out size) ? size : 0;
    }

    public FtpFolder List()
    {
      return this.List(null);
    }

    public FtpFolder List(string path)
    {
      FtpFolder result;
      string listing;
      string folder;

      this.OpenDataSocket();
      // ShowHidden adds "-a": a null path gives "LIST -a" and "pub" gives "LIST -a pub".
      this.CheckTransferStarted(this.SendCommand(BuildCommand(FtpCommand.LIST, this.ShowHidden ? ("-a " + path).Trim() : path)));
      this.ConnectDataSocket();

      using (StreamReader reader = new StreamReader(_dataStream, Encoding.UTF8))
      {
        // ReadToEnd returns once the server closes the data connection, which ends the listing.
        listing = reader.ReadToEnd();
      }

      this.CloseDataSocket();
      // The final reply is read only after the data connection is closed.
      this.CheckTransferComplete(this.ReadResponse());

      // Without a path the listing belongs to the cached current directory, which also forms each
      // entry's FullPath.
      folder = string.IsNullOrEmpty(path) ? _currentDirectory : path;
      result = new FtpFolder(folder);

      foreach (string line in listing.Split(new[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries))
      {
        FtpParseInfo info;
        FtpFileSystemInfo item;

        info = LegacyParser.Parse(line);

        // Skips lines the parser could not name, the "." and ".." entries, and names already
        // listed.
        if (info.Name == null || info.Name == "." || info.Name == ".." || result.Files.Contains(info.Name) || result.Directories.Contains(info.Name))
        {
          continue;
        }

        if (info.IsDirectory)
        {
          item = new FtpDirectoryInfo(line);
          result.Directories.Add((FtpDirectoryInfo)item);
        }
        else
        {
          item = new FtpFileInfo(line);
          result.Files.Add((FtpFileInfo)item);
        }

        item.FullPath = FtpPath.Combine(folder, info.Name);
      }

      return result;
    }

    public FtpResponse LogIn(string userName, string password)
    {
      FtpResponse response;

      response = this.SendCommand(FtpCommand.USER, userName);

      // PASS is sent only when the server asks for a password; otherwise the USER reply is
      // returned as it is. An error reply to either command throws from SendCommand.
      if (response.ResponseCode == FtpResponseCode.PasswordRequired)
      {
        response = this.SendCommand(FtpCommand.PASS, password);
      }

      return response;
    }

    /// <summary>
    /// Passive mode asks the server for an address (PASV) and connects at once; active mode
    /// listens on the control connection's local address and sends it with PORT.
    /// </summary>
    public void OpenDataSocket()
    {
      // Any previous data connection is closed first, so each transfer has exactly one.
      this.CloseDataSocket();

      if (this.TransferMode == FtpTransferMode.Active)
      {
        IPEndPoint local;
        byte[] address;

        local = (IPEndPoint)_control.LocalEndPoint;
        // Listens on the control connection's local address; port 0 lets the system pick a free
        // port, and the backlog of 1 fits the single expected connection.
        _listener = new TcpListener(local.Address, 0);
        _listener.Start(1);
        address = local.Address.GetAddressBytes();
        local = (IPEndPoint)_listener.LocalEndpoint;

        // The port is sent as two bytes; for example, 5001 goes out as 19,137 (5001 >> 8 = 19,
        // 5001 & 255 = 137).
        this.SendCommand(FtpCommand.PORT, string.Join(",", address[0], address[1], address[2], address[3], local.Port >> 8, local.Port & 255));
      }
      else
      {
        FtpResponse response;
        Match match;
        int[] parts;

        response = this.SendCommand(FtpCommand.PASV);
        match = _passiveAddress.Match(response.ResponseDescription ?? string.Empty);

        if (!match.Success)
        {
          throw new FtpInvalidResponseException(response);
        }

        parts = new int[6];

        for (int i = 0; i < 6; i++)
        {
          parts[i] = int.Parse(match.Groups[i + 1].Value);
        }

        _data = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);
        // Rebuilds the port from its two bytes, for example (19 << 8) | 137 = 5001.
        _data.Connect(new IPAddress(new[] { (byte)parts[0], (byte)parts[1], (byte)parts[2], (byte)parts[3] }), (parts[4] << 8) | parts[5]);
      }
    }

    public int ReadData(byte[] buffer)
    {
      // Returns 0 once the server has closed the data connection.
      return _dataStream.Read(buffer, 0, buffer.Length);
    }

    /// <summary>
    /// Reads one reply; a multi-line reply ("123-" ... "123 ") is kept whole in Data.
    /// </summary>
    public FtpResponse ReadResponse()
    {
      FtpResponse response;
      StringBuilder data;
      string line;
      string first;
      int code;

      // ReadLine gives null once the control connection is closed, and that is reported as an
      // invalid response.
      first = line = _controlReader.ReadLine();

      if (line == null || line.Length < 3 || !int.TryParse(line.Substring(0, 3), out code))
      {
        throw new FtpInvalidResponseException("Invalid FTP response: " + line);
      }

      data = new StringBuilder(line);

      // For example, "211-Features" opens a multi-line reply that ends at a line starting "211 "
      // or equal to "211"; every line in between is appended to Data.
      if (first.Length > 3 && first[3] == '-')
      {
        do
        {
          line = _controlReader.ReadLine();
          data.AppendLine().Append(line);
        } while (line != null && !(line.StartsWith(first.Substring(0, 3)) && (line.Length == 3 || line[3] == ' ')));
      }

      // The description is the first line after the code and its separator, so "220 Ready" gives
      // "Ready".
      response = new FtpResponse(code, first.Length > 4 ? first.Substring(4) : string.Empty, data.ToString());

      this.ResponseReceived?.Invoke(this, new FtpReponseEventArgs(response));

      return response;
    }

    public FtpResponse RemoveDirectory(string path)
    {
      return this.RemoveDirectory(path, false);
    }

    public FtpResponse RemoveDirectory(string path, bool recursive)
    {
      // Files are deleted first, then each subdirectory is removed the same way, so the directory
      // is empty before RMD; each level opens its own data connection to list.
      if (recursive)
      {
        FtpFolder folder;

        folder = this.List(path);

        foreach (FtpFileInfo file in folder.Files)
        {
          this.DeleteFile(file.FullPath);
        }

        foreach (FtpDirectoryInfo directory in folder.Directories)
        {
          this.RemoveDirectory(directory.FullPath, true);
        }
      }

      return this.SendCommand(FtpCommand.RMD, path);
    }

    public FtpResponse Rename(string source, string destination)
    {
      // An error reply to RNFR throws from SendCommand, so RNTO is only sent after the source was
      // accepted.
      this.SendCommand(FtpCommand.RNFR, source);

      return this.SendCommand(FtpCommand.RNTO, destination);
    }

    public FtpResponse SendCommand(FtpCommand command)
    {
      return this.SendCommand(command, null, true);
    }

    public FtpResponse SendCommand(FtpCommand command, string arguments)
    {
      return this.SendCommand(command, arguments, true);
    }

    /// <summary>
    /// With checkResponse, a 4xx or 5xx reply throws FtpInvalidResponseException.
    /// </summary>
    public FtpResponse SendCommand(FtpCommand command, string arguments, bool checkResponse)
    {
      FtpResponse response;

      response = this.SendCommand(BuildCommand(command, arguments));

      if (checkResponse && (response.ResponseType == FtpResponseType.TemporaryError || response.ResponseType == FtpResponseType.FatalError))
      {
        throw new FtpInvalidResponseException(response);
      }

      return response;
    }

    public FtpResponse SendCommand(string command)
    {
      FtpCommand name;
      byte[] buffer;
      int space;

      if (!this.IsConnected)
      {
        throw new FtpException("Not connected.");
      }

      // The first word names the command for the Command event only; an unknown name becomes
      // Unknown and the line is still sent unchanged.
      space = command.IndexOf(' ');

      if (!Enum.TryParse(space == -1 ? command : command.Substring(0, space), true, out name))
      {
        name = FtpCommand.Unknown;
      }

      this.Command?.Invoke(this, new FtpCommandEventArgs(name, space == -1 ? null : command.Substring(space + 1)));

      // FTP lines end with CRLF, and the reply is read at once, so commands and replies stay
      // paired one to one.
      buffer = Encoding.UTF8.GetBytes(command + "\r\n");
      _controlStream.Write(buffer, 0, buffer.Length);

      return this.ReadResponse();
    }

    public FtpResponse SetCreationTime(string remoteFileName, DateTime creationTime)
    {
      if ((_capabilities & FtpCapabilities.SetCreated) == 0)
      {
        throw new FtpNotSupportedException("The server does not support setting creation times.");
      }

      // MFCT takes the UTC time first and the path second, separated by a space.
      return this.SendCommand(FtpCommand.MFCT, creationTime.ToUniversalTime().ToFtpDateTimeString() + " " + remoteFileName);
    }

    public FtpResponse SetCurrentDirectory(string path)
    {
      return this.SetCurrentDirectory(path, false);
    }

    public FtpResponse SetCurrentDirectory(string path, bool createIfMissing)
    {
      FtpResponse response;

      // With createIfMissing the first CWD does not throw. If it fails, MKD creates the directory
      // and CWD is sent again, this time throwing on an error reply.
      response = this.SendCommand(FtpCommand.CWD, path, !createIfMissing);

      if (response.ResponseType != FtpResponseType.Success)
      {
        this.CreateDirectory(path);
        response = this.SendCommand(FtpCommand.CWD, path);
      }

      // PWD is read again so CurrentDirectory holds the server's own form of the path.
      this.UpdateCurrentDirectory();
      this.CurrentDirectoryChanged?.Invoke(this, EventArgs.Empty);

      return response;
    }

    public FtpResponse SetLastWriteTime(string remoteFileName, DateTime lastWriteTime)
    {
      if ((_capabilities & FtpCapabilities.SetLastModified) == 0)
      {
        throw new FtpNotSupportedException("The server does not support setting modification times.");
      }

      return this.SendCommand(FtpCommand.MFMT, lastWriteTime.ToUniversalTime().ToFtpDateTimeString() + " " + remoteFileName);
    }

    public FtpResponse UploadFile(string source, string destination)
    {
      return this.UploadFile(source, destination, CancellationToken.None);
    }

    public FtpResponse UploadFile(string source, string destination, CancellationToken cancellationToken)
    {
      using (Stream stream = File.OpenRead(source))
      {
        return this.UploadFile(stream, destination, cancellationToken);
      }
    }

    public FtpResponse UploadFile(Stream source, string destination, CancellationToken cancellationToken)
    {
      FtpTransferEventArgs e;
      FtpResponse response;
      byte[] buffer;
      int count;

      // TotalBytes is the bytes left in a seekable source, or 0 otherwise, in which case
      // PercentComplete stays 0. For example, 1000000 bytes after one 16384-byte block gives 1.
      e = new FtpTransferEventArgs(destination, source.CanSeek ? source.Length - source.Position : 0);
      buffer = new byte[this.ReceiveBufferSize];

      this.OpenDataSocket();
      this.CheckTransferStarted(this.SendCommand(BuildCommand(FtpCommand.STOR, destination)));
      this.ConnectDataSocket();

      try
      {
        // The copy stops on end of source, on a cancelled token, or when an Uploading handler sets
        // e.Cancel.
        while (!cancellationToken.IsCancellationRequested && !e.Cancel && (count = source.Read(buffer, 0, buffer.Length)) > 0)
        {
          _dataStream.Write(buffer, 0, count);

          e.BytesProcessed += count;
          e.PercentComplete = e.TotalBytes > 0 ? (int)(e.BytesProcessed * 100 / e.TotalBytes) : 0;

          this.Uploading?.Invoke(this, e);
        }
      }
      finally
      {
        // Closing the data connection marks the end of the file for the server, which only then
        // sends the final reply read below.
        this.CloseDataSocket();
      }

      response = this.ReadResponse();
      this.CheckTransferComplete(response);

      this.Uploaded?.Invoke(this, new FtpTransferCompleteEventArgs(destination, e.BytesProcessed, response));

      return response;
    }

    private void CheckTransferComplete(FtpResponse response)
    {
      // Only ClosingDataConnection and FileActionCompleted count as a finished transfer.
      if (response.ResponseCode != FtpResponseCode.ClosingDataConnection && response.ResponseCode != FtpResponseCode.FileActionCompleted)
      {
        throw new FtpInvalidResponseException(response);
      }
    }

    private void CheckTransferStarted(FtpResponse response)
    {
      if (response.ResponseCode != FtpResponseCode.TransferStarting && response.ResponseCode != FtpResponseCode.OpeningDataConnection)
      {
        // The data connection opened for this transfer is closed before throwing, so no listener
        // or socket is left open.
        this.CloseDataSocket();
        throw new FtpInvalidResponseException(response);
      }
    }

    private void CloseControl()
    {
      // The reader is disposed before its stream and the socket is closed last; the fields are
      // nulled so IsConnected becomes false.
      _controlReader?.Dispose();
      _controlStream?.Dispose();
      _control?.Close();

      _controlReader = null;
      _controlStream = null;
      _control = null;
    }

    private FtpResponse Download(FtpDownload download, string source)
    {
      download.BeginDownload();

      // Each step of the download is followed by a Downloading event carrying the same progress
      // arguments.
      while (!download.IsComplete())
      {
        this.Downloading?.Invoke(this, download.TransferEventArgs);
      }

      if (download.CompletionResponse == null)
      {
        // cancelled: the server's replies to the aborted RETR are left to the ABOR exchange
        this.CloseDataSocket();
      }

      this.Downloaded?.Invoke(this, new FtpTransferCompleteEventArgs(source, download.TransferEventArgs.BytesProcessed, download.CompletionResponse));

      return download.CompletionResponse;
    }

    private void UpdateCurrentDirectory()
    {
      Match match;

      // Takes the first quoted path and undoubles embedded quotes; for example, 257 "/a""b" gives
      // /a"b. Without a match the previous value is kept.
      match = Regex.Match(this.SendCommand(FtpCommand.PWD, null, false).ResponseDescription ?? string.Empty, "\"((?:[^\"]|\"\")*)\"");

      if (match.Success)
      {
        _currentDirectory = match.Groups[1].Value.Replace("\"\"", "\"");
      }
    }

    #endregion
  }
}
