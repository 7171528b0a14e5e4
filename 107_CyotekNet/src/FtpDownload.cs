/*
 * Downloads one remote file into a new local file or a caller's stream. BeginDownload must run
 * first: it sizes the buffer, fetches the remote size, opens the data socket, sends RETR and
 * connects. IsComplete is then polled. Each call copies one buffer and updates the shared progress
 * arguments. When the transfer ends it also finishes the data connection.
 */
using System;
using System.IO;
using System.Threading;

namespace Cyotek.Net
{
  internal sealed class FtpDownload
  {
    #region Constants

    private readonly CancellationToken _cancellationToken;

    private readonly FtpClient _client;

    private readonly Stream _destination;

    private readonly string _localFileName;

    /// <summary>
    /// True only for the file-name constructor, whose stream is closed at the end. A caller's
    /// stream is flushed but left open.
    /// </summary>
    private readonly bool _ownedStream;

    private readonly string _remoteFileName;

    #endregion

    #region Fields

    private byte[] _buffer;

    private long _bytesProcessed;

    private int _percentComplete;

    /// <summary>
    /// Converts bytes read to a percentage. For a 200-byte file it is 0.5, so 150 bytes read gives
    /// 75.
    /// </summary>
    private double _percentMultiplier;

    private long _totalBytes;

    private FtpTransferEventArgs _transferEventArgs;

    private FtpResponse _completionResponse;

    #endregion

    #region  Constructors

    public FtpDownload(FtpClient client, string remoteFileName, string localFileName, CancellationToken cancellationToken)
    {
      _client = client;
      // File.Create runs here, so the local file exists from construction on, even if the server
      // later refuses RETR.
      _destination = File.Create(localFileName);
      _localFileName = localFileName;
      _remoteFileName = remoteFileName;
      _cancellationToken = cancellationToken;
      _ownedStream = true;
    }

    public FtpDownload(FtpClient client, string remoteFileName, Stream destination, CancellationToken cancellationToken)
    {
      _client = client;
      _destination = destination;
      _remoteFileName = remoteFileName;
      _cancellationToken = cancellationToken;
      _ownedStream = false;
    }

    #endregion

    #region Properties

    internal FtpTransferEventArgs TransferEventArgs
    {
      get
      {
        return _transferEventArgs;
      }
    }

    public FtpResponse CompletionResponse
    {
      get
      {
        return _completionResponse;
      }
    }

    #endregion

    #region Methods

    public FtpResponse BeginDownload()
    {
      FtpResponse response;
      string command;

      _buffer = new byte[_client.ReceiveBufferSize];

      _totalBytes = _client.GetFileSize(_remoteFileName);

      // A zero size gives a zero multiplier. The percentage then stays at 0, and completion relies
      // on a zero-byte read.
      _percentMultiplier = _totalBytes != 0 ? 100d / _totalBytes : 0;

      if (double.IsInfinity(_percentMultiplier) || double.IsNaN(_percentMultiplier))
      {
        _percentMultiplier = 0;
      }

      _transferEventArgs = new FtpTransferEventArgs(_remoteFileName, _totalBytes);

      // The data socket is prepared before RETR is sent and connected only after the server
      // accepts with one of the two codes checked below.
      _client.OpenDataSocket();

      command = FtpClient.BuildCommand(FtpCommand.RETR, _remoteFileName);

      response = _client.SendCommand(command);

      if (response.ResponseCode != FtpResponseCode.TransferStarting && response.ResponseCode != FtpResponseCode.OpeningDataConnection)
      {
        throw new FtpInvalidResponseException(response);
      }

      _client.ConnectDataSocket();

      return response;
    }

    public bool IsComplete()
    {
      bool complete;

      // Either the token or a handler setting Cancel on the shared arguments stops the transfer.
      // ABOR is sent and nothing more is read.
      if (_cancellationToken.IsCancellationRequested || _transferEventArgs.Cancel)
      {
        _client.SendCommand(FtpCommand.ABOR);

        complete = true;
      }
      else
      {
        complete = false;

        try
        {
          int bytesRead;

          bytesRead = _client.ReadData(_buffer);

          if (bytesRead > 0)
          {
            _destination.Write(_buffer, 0, bytesRead);

            _bytesProcessed += bytesRead;

            _transferEventArgs.BytesProcessed = _bytesProcessed;

            if (_totalBytes > 0)
            {
              int percentComplete;

              percentComplete = (int)(_percentMultiplier * _bytesProcessed);

              if (_percentComplete != percentComplete)
              {
                _percentComplete = percentComplete;
                _transferEventArgs.PercentComplete = _percentComplete;
              }
            }

            // Reaching 100% ends the transfer without waiting for a zero-byte read. With 200 bytes
            // and a 128-byte buffer, the two reads give 64% and then 100%.
            if (_percentComplete >= 100)
            {
              complete = true;
            }
          }
          else
          {
            complete = true;
          }

          if (complete)
          {
            _destination.Flush();

            if (_ownedStream)
            {
              _destination.Close();
            }

            _client.CloseDataSocket();

            _completionResponse = _client.ReadResponse();

            if (_completionResponse.ResponseCode != FtpResponseCode.ClosingDataConnection && _completionResponse.ResponseCode != FtpResponseCode.FileActionCompleted)
            {
              throw new FtpInvalidResponseException(_completionResponse);
            }

            // The remote timestamp is copied only when the client reports that capability and a
            // local file name exists, so never for the stream constructor.
            if ((_client.Capabilities & FtpCapabilities.GetLastModified) != 0 && !string.IsNullOrEmpty(_localFileName))
            {
              FtpResponse modificationTimeResponse;

              modificationTimeResponse = _client.SendCommand(FtpCommand.MDTM, _remoteFileName);

              if (modificationTimeResponse.ResponseCode == FtpResponseCode.FileStatus)
              {
                DateTime modified;

                // The first four characters of the reply data are skipped, and the rest is parsed
                // and applied as UTC.
                modified = modificationTimeResponse.Data.Substring(4).ToFtpDateTime();

                File.SetCreationTimeUtc(_localFileName, modified);
                File.SetLastWriteTimeUtc(_localFileName, modified);
              }
            }
          }
        }
        catch
        {
          _client.CloseDataSocket();

          _client.ReadResponse();

          throw;
        }
      }

      return complete;
    }

    #endregion
  }
}
