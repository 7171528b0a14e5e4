/*
 * Implements an FTP client over raw sockets. FtpSession and its nested collections send every
 * command through the static FtpConnection class, so every instance shares one control connection,
 * one data connection, one local file stream and one record of the last reply. SendCommand writes
 * a CRLF-terminated line and then blocks in ProcessControlReplies until a line with a three-digit
 * code arrives; callers then branch on LastResponseCode and LastResponseText. ReceiveDataText
 * opens a data path, sends LIST and returns the raw text, which is split into lines and matched
 * against ListingPatterns: directories go to ListingCollection and files go to TransferQueue. A
 * transfer begins with a *Core method that opens the local file, sends the commands and accepts
 * the data connection. The caller then reads DownloadComplete or UploadComplete repeatedly, moving
 * one 512-byte block per read, until one returns true.
 */
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Runtime.InteropServices;
using System.Text;
using System.Text.RegularExpressions;

namespace OpenFTP
{
    /// <summary>
    /// This class implements the main FTP client protocol
    /// </summary>
    internal class FtpSession
    {
        // Number of bytes received so far from the remote file requested.
        private long offset;
        // Total number of bytes to receive, if known.
        private long length;
        /// <summary>
        /// Listing receives the directory lines and Transfers receives the file lines of the last
        /// ParseResponseLines call, and both are cleared by that call. The nested collections also
        /// refill themselves through their own listing methods.
        /// </summary>
        public ListingCollection Listing = new ListingCollection();
        public TransferQueue Transfers = new TransferQueue();

        /// <summary>
        /// MatchListingLine tries these patterns in array order and returns the first success, so
        /// an earlier pattern wins even when a later one would capture more groups. The parsers
        /// read only the named groups name, size and timestamp. When the matching pattern does not
        /// define one of them, Group.Value is the empty string, so the entry gets an empty name, a
        /// size of 0 or DateTime.MinValue. Unnamed groups are never read.
        /// </summary>
        private static readonly string[] ListingPatterns = new string[] { "^([^\\s]+)\\s+([^\\s]+)\\s+(<DIR>)\\s+([^\\s].*)$", "^(?<permission>[\\-ld](?:[\\-r][\\-w][\\-xs]){2}[\\-rwxt]+)\\s+\\d+\\s+(\\S+)\\s+(\\S+)\\s+(\\d+)\\s+(?<month>\\w{3})\\s+(?<day>\\d+)\\s+(?<timeOrYear>(?:(?<time>\\d+:\\d+))|(?<year>\\d{4}))\\s+(?<fileName>.+)$", "^(?<permission>[\\-ld](?:[\\-r][\\-w][\\-xs]){2}[\\-rwxt]+)\\s+\\d+\\s+(?<owner>\\w+|\\w+\\s\\w+|\\w+)\\s+(?<group>\\w+|\\w+\\s\\w+|\\w+)\\s+(?<size>\\d+)\\s+(?<timestamp>((?<month>\\w+)\\s+(?<day>\\d+)\\s+(?:(?<year>\\d+)|(?<time>\\d+:\\d+)))|\\d{4}-\\d{2}-\\d{2}\\s+\\d{2}:\\d{2}(AM|PM))\\s+(?<name>.+)$", "\\s*([0-9]{2}-[0-9]{2}-[0-9]{2}\\s+[0-9]{2}:?[0-9]{2}[ap]?m?)\\s+(.+)$", "\\s*([0-9]{2}-[0-9]{2}-[0-9]{2}\\s+[0-9]{2}:?[0-9]{2}[ap]?m?)\\s+(<DIR>)\\s+(.+)$", "^(?<permission>[\\-ld](?:[\\-r][\\-w][\\-xs]){2}[\\-rwxt]+)\\s+\\d+\\s+(?<owner>\\w+|\\w+\\s\\w+|\\w+)\\s+(?<group>\\w+|\\w+\\s\\w+|\\w+)\\s+(?<size>\\d+)\\s+(?<timestamp>(?<month>\\w{3})\\s+(?<day>\\d{1,2})\\s+(?:(?<year>\\d{4})|(?<time>\\d{1,2}:\\d{2})))\\s+(?<name>.+)$", "^(?<permission>[\\-ld](?:[\\-r][\\-w][\\-xs]){2}[\\-rwxt]+)\\s+\\d+\\s+(?<owner>\\w+|\\w+\\s\\w+|\\w+)\\s+(?<group>\\w+|\\w+\\s\\w+|\\w+)\\s+(?<size>\\d+)\\s+(?<timestamp>\\d{4}-\\d{2}-\\d{2}\\s+\\d{2}:\\d{2})\\s+(?<name>.+)$" };

        public FtpSession()
        {
        }

        public long Offset
        {
            get
            {
                return offset;
            }

            set
            {
                offset = value;
            }
        }

        /// <summary>
        /// Reading FtpConnection.PendingOutput also clears it, so checking HasOutput discards the
        /// buffered preamble lines of the last reply.
        /// </summary>
        public bool HasOutput
        {
            get
            {
                return FtpConnection.PendingOutput.Length > 0;
            }
        }

        /// <summary>
        /// Password, PassiveMode, Port, Host and UserName all forward to static FtpConnection
        /// fields, so a change made through one FtpSession is seen by every other instance.
        /// </summary>
        public string Password
        {
            get
            {
                return FtpConnection.Password;
            }
        }

        public bool PassiveMode
        {
            get
            {
                return FtpConnection.PassiveMode;
            }

            set
            {
                FtpConnection.PassiveMode = value;
            }
        }

        public int Port
        {
            get
            {
                return FtpConnection.Port;
            }
        }

        public string Host
        {
            get
            {
                return FtpConnection.Host;
            }
        }

        public long Length
        {
            get
            {
                return length;
            }

            set
            {
                length = value;
            }
        }

        public string UserName
        {
            get
            {
                return FtpConnection.UserName;
            }
        }

        // Returns the first listing pattern that matches the line, or null
        private static System.Text.RegularExpressions.Match MatchListingLine(string input)
        {
            // A new Regex is built for every pattern on every call, so parsing a listing of n
            // lines constructs up to seven times n Regex objects. Returns null only when none of
            // the seven patterns matches.
            for (int i = 0; i <= FtpSession.ListingPatterns.Length - 1; i++)
            {
                System.Text.RegularExpressions.Regex rgx = new System.Text.RegularExpressions.Regex(FtpSession.ListingPatterns[i]);
                System.Text.RegularExpressions.Match result = rgx.Match(input);
                if (result.Success == true)
                    return result;
            }

            return null;
        }

        // Change the current working directory to the given path
        public void ChangeDirectory(string path)
        {
            // CWD is sent only while the control socket reports Connected. A 250 reply is followed
            // at once by ParseResponseLines, which performs a full LIST and refills Listing and
            // Transfers. Any other code is written to the console and thrown as the reply text,
            // and the control connection stays open.
            if (FtpConnection.IsConnected)
            {
                FtpConnection.SendCommand("CWD " + path);
                switch (FtpConnection.LastResponseCode)
                {
                    case FtpConnection.ResponseCode.ActionOkay:
                        this.ParseResponseLines();
                        break;
                    default:
                        System.Console.Write("CWD Failed, Bad path or access. Received: " + FtpConnection.LastResponseText);
                        throw new System.Exception(FtpConnection.LastResponseText);
                }
            }
            else
            {
                throw new System.Exception("Not connected");
            }
        }

        public void Reconnect()
        {
            // ConnectAndLogin returns without logging in again while the control socket is still
            // connected, so this only reconnects after the socket has dropped.
            this.OpenSession(this.Host, this.Port, this.UserName, this.Password);
        }

        public void ReconnectToHost(string host, string user, string password)
        {
            // The currently stored Port is reused and only the host and credentials change. These
            // are stored even when the early return in ConnectAndLogin means no new login happens.
            this.OpenSession(host, this.Port, user, password);
        }

        public void OpenSession(string host, int port, string user, string password)
        {
            FtpConnection.ConnectAndLogin(host, port, user, password);
        }

        // Disconnect from the FTP server
        public void Disconnect()
        {
            // Closes the local file, the data socket and the control socket in that order, sending
            // QUIT first if the control socket is connected.
            FtpConnection.CloseConnections();
        }

        public void Reset()
        {
        }

        public void SetHostAndCredentials(string host, string user, string password)
        {
            // Only the settings are stored here. The next SendCommand calls ConnectWithSettings,
            // which connects and logs in with these values if the control socket is not connected.
            FtpConnection.Host = host;
            FtpConnection.Password = password;
            FtpConnection.UserName = user;
        }

        public void SetConnectionSettings(string host, int port, string user, string password)
        {
            FtpConnection.Host = host;
            FtpConnection.Port = port;
            FtpConnection.UserName = user;
            FtpConnection.Password = password;
        }

        public void ParseResponseLines()
        {
            int index;
            string line;

            // ReceiveDataText opens a data path, sends LIST and waits for the closing 226 reply,
            // so any failure in it throws before either collection is touched.
            System.Text.StringBuilder post = FtpConnection.ReceiveDataText();

            // Both collections are cleared only after the listing has arrived, so a failed LIST
            // leaves the previous entries in place.
            this.Listing.Clear();
            this.Transfers.Clear();
            // Splitting on '\n' alone leaves a trailing '\r' on each line of a CRLF listing; the
            // ParseAndAdd methods remove it.
            string[] split = post.ToString().Split(new char[] { '\n' });
            for (index = 0; index < split.Length; index++)
            {
                line = split[index];

                // Skips the "total N" summary line that Unix-style ls listings place first.
                if (Regex.Match(line, "^total ").Success)
                    continue;

                if ((line.Length > 0))
                {
                    // A line counts as a directory when its permission string starts with 'd' or
                    // when it contains "<DIR>" in any letter case, as in DOS-style listings. Lines
                    // starting with 'l' or '-' go to Transfers.
                    if ((line[0] == 'd') || (line.IndexOf("<DIR>", StringComparison.OrdinalIgnoreCase) >= 0))
                    {
                        this.Listing.ParseAndAdd(line);
                    }
                    else
                    {
                        // A line that no pattern matches makes ParseAndAdd throw
                        // ApplicationException. The loop stops at that point, leaving the
                        // collections filled only up to that line.
                        this.Transfers.ParseAndAdd(line);
                    }
                }
            }
        }

        /// <summary>
        /// A directory found in a listing.
        /// </summary>
        public class ListingEntry
        {
            private System.DateTime modified;
            private string name = "";

            public ListingEntry(string name, System.DateTime date)
            {
                this.Name = name;
                this.Modified = date;
            }

            public System.DateTime Modified
            {
                get
                {
                    return modified;
                }

                set
                {
                    modified = value;
                }
            }

            // This is the name of the directory found
            public string Name
            {
                get
                {
                    return this.name;
                }

                set
                {
                    name = value;
                }
            }
        }

        /// <summary>
        /// A list of the directories found in a listing.
        /// </summary>
        public class ListingCollection : System.Collections.CollectionBase
        {
            public ListingCollection()
            {
            }

            /// <summary>
            /// Creates the collection already holding one entry built from the given name and date.
            /// </summary>
            public ListingCollection(string name, System.DateTime date)
            {
                List.Add(new ListingEntry(name, date));
            }

            public ListingEntry this[int iIndex]
            {
                get
                {
                    // The cast goes through CollectionBase.List, so an index outside 0..Count-1
                    // throws ArgumentOutOfRangeException.
                    return (ListingEntry)List[iIndex];
                }
            }

            // Parses a listing line and adds the directory it describes
            public void ParseAndAdd(string vLine)
            {
                // The '\r' left over by the caller's split on '\n' is removed before matching, so
                // a pattern ending in (.+)$ does not capture it into the name.
                vLine = vLine.Replace("\r", string.Empty);
                System.Text.RegularExpressions.Match match = MatchListingLine(vLine);
                string pName;
                System.DateTime pDate;

                if (match == null)
                {
                    // Unmatched lines are not skipped. The exception stops the caller's loop.
                    throw new System.ApplicationException("Unable to parse line: " + vLine);
                }

                pName = match.Groups["name"].Value;
                // Any timestamp text that DateTime.TryParse rejects under the current culture,
                // including an empty group, is stored as DateTime.MinValue.
                if ((!System.DateTime.TryParse(match.Groups["timestamp"].Value, out pDate)))
                    pDate = System.DateTime.MinValue;

                this.AddEntry(pName, pDate);
            }

            public void AddEntry(string name, System.DateTime date)
            {
                this.List.Add(new ListingEntry(name, date));
            }

            // Get the current working directory
            public string ReadCurrentDirectory()
            {
                // Sends PWD and accepts only a 257 reply. Any other code is thrown as the reply
                // text, and the connection stays open.
                if ((FtpConnection.IsConnected))
                {
                    FtpConnection.SendCommand("PWD");
                    if ((FtpConnection.LastResponseCode == FtpConnection.ResponseCode.PathCreated))
                    {
                        try
                        {
                            string tmp;
                            // Takes the text after the first double quote. For the reply 257 "/a
                            // ""b""" this yields /a ""b""", the next line cuts it at the last
                            // quote to /a ""b"", and the doubled quotes then collapse to /a "b".
                            // If the reply has no quote, IndexOf returns -1, so the whole text is
                            // kept, and the next line's Substring(0, -1) throws, which the catch
                            // rewraps.
                            tmp = FtpConnection.LastResponseText.Substring(FtpConnection.LastResponseText.IndexOf("\"", 0) + 1);
                            tmp = tmp.Substring(0, tmp.LastIndexOf('\"'));
                            tmp = tmp.Replace("\"\"", "\"");

                            return tmp;
                        }
                        catch (System.Exception ex)
                        {
                            throw new System.Exception("Failed to get PWD: " + ex.Message);
                        }
                    }
                    else
                    {
                        throw new System.Exception(FtpConnection.LastResponseText);
                    }
                }

                // Reached only when the control socket is not connected, because every connected
                // branch returns or throws.
                throw new System.Exception("Not connected");
            }

            // Change to a directory and read its listing
            public void HandleReply(string directory)
            {
                // Unlike ChangeDirectory, this accepts either 250 or 257 after CWD. It refills
                // only this collection, with directory lines.
                if (!FtpConnection.IsConnected)
                {
                    throw new System.Exception("Not connected");
                }

                FtpConnection.SendCommand("CWD " + directory);
                FtpConnection.ResponseCode code = FtpConnection.LastResponseCode;
                switch (code)
                {
                    case FtpConnection.ResponseCode.ActionOkay:
                    case FtpConnection.ResponseCode.PathCreated:
                        this.ParseListing();
                        break;
                    default:
                        System.Console.Write("CWD Failed, Bad path or access. Received: " + FtpConnection.LastResponseText);
                        throw new System.Exception(FtpConnection.LastResponseText);
                }
            }

            // Reads the directory lines of a listing
            public void ParseListing()
            {
                // Works like ParseResponseLines but keeps only the directory lines. File lines are
                // dropped rather than routed to Transfers.
                int index;
                string line;

                System.Text.StringBuilder tmpData = FtpConnection.ReceiveDataText();
                // Cleared after ReceiveDataText returns, so a failed LIST keeps the old entries.
                this.Clear();
                string[] split = tmpData.ToString().Split(new char[] { '\n' });
                for (index = 0; index < split.Length; index++)
                {
                    line = split[index];

                    if (System.Text.RegularExpressions.Regex.Match(line, "^total ").Success)
                        continue;

                    if ((line.Length > 0))
                    {
                        if ((line[0] == 'd') || (line.IndexOf("<DIR>", StringComparison.OrdinalIgnoreCase) >= 0))
                        {
                            this.ParseAndAdd(line);
                        }
                    }
                }
            }

            // Change a file's status
            public void ListDirectory(string status)
            {
                // The argument is appended verbatim after "SITE CHMOD ", so the caller supplies
                // both the mode and the path, for example "755 name". Only a 250 reply is followed
                // by a fresh directory listing; any other reply is thrown.
                bool okay = FtpConnection.IsConnected;
                if (!(okay))
                {
                    throw new System.Exception("Not connected");
                }

                FtpConnection.SendCommand("SITE CHMOD " + status);
                switch (FtpConnection.LastResponseCode)
                {
                    case FtpConnection.ResponseCode.ActionOkay:
                        this.ParseListing();
                        break;
                    default:
                        System.Console.Write("SITE CHMOD Failed, Bad path or access. Received: " + FtpConnection.LastResponseText);
                        throw new System.Exception(FtpConnection.LastResponseText);
                }
            }
        }

        /// <summary>
        /// Static, so there is exactly one control connection, one data connection and one last
        /// reply for the whole process. Each command overwrites LastResponseCode and
        /// LastResponseText, so they must be read before the next command.
        /// </summary>
        internal static class FtpConnection
        {
            private static bool passiveMode;

            private static int port;
            private static int timeoutMs;

            /// <summary>
            /// Holds the lines of the most recent reply that came before its final coded line, with
            /// CR and LF stripped and each line ended by '\n'.
            /// </summary>
            private static string pendingOutput;
            private static string host;
            private static string userName;
            private static string password;
            /// <summary>
            /// Holds control-connection text that has been received but not yet returned as a line.
            /// It persists between commands, so surplus lines from one reply are read first by the
            /// next ProcessControlReplies.
            /// </summary>
            private static string receiveBuffer;

            /// <summary>
            /// ControlSocket carries commands and replies. ListenSocket exists only in active mode,
            /// between Listen and the single Accept. DataSocket carries the current listing or file
            /// transfer and is replaced for each one.
            /// </summary>
            internal static System.Net.Sockets.Socket ControlSocket;
            internal static System.Net.Sockets.Socket ListenSocket;
            internal static System.Net.Sockets.Socket DataSocket;

            internal static System.Net.IPEndPoint ControlEndPoint;
            internal static System.Net.IPEndPoint DataEndPoint;

            /// <summary>
            /// Holds the local file of the transfer in progress. A *Core method opens it, and
            /// DownloadComplete or UploadComplete closes it and resets it to null.
            /// </summary>
            internal static System.IO.FileStream FileStream;
            private static ResponseCode lastResponseCode;
            private static string lastResponseText;

            public static bool IsConnected
            {
                get
                {
                    if (ControlSocket == null)
                    {
                        return false;
                    }

                    // Socket.Connected reflects the state as of the last send or receive, so a
                    // connection the server has just dropped can still report true.
                    return ControlSocket.Connected;
                }
            }

            public static string PendingOutput
            {
                get
                {
                    // This is a read-once value: the getter returns the buffered text and empties
                    // it.
                    string tmp = pendingOutput;
                    pendingOutput = "";
                    return tmp;
                }
            }

            public static string Password
            {
                get
                {
                    return password;
                }

                set
                {
                    password = value;
                }
            }

            public static bool PassiveMode
            {
                get
                {
                    return passiveMode;
                }

                set
                {
                    passiveMode = value;
                }
            }

            public static int Port
            {
                get
                {
                    return port;
                }

                set
                {
                    port = value;
                }
            }

            /// <summary>
            /// The value comes from casting the first three digits of a reply to the enum, so it
            /// can hold codes that have no named member.
            /// </summary>
            public static ResponseCode LastResponseCode
            {
                get
                {
                    return lastResponseCode;
                }

                set
                {
                    lastResponseCode = value;
                }
            }

            public static string LastResponseText
            {
                get
                {
                    return lastResponseText;
                }

                set
                {
                    lastResponseText = value;
                }
            }

            public static string Host
            {
                get
                {
                    return host;
                }

                set
                {
                    host = value;
                }
            }

            /// <summary>
            /// Used in full as the control-reply wait limit and divided by ten as the wait for the
            /// first listing bytes. The default is 10000 ms.
            /// </summary>
            public static int TimeoutMs
            {
                get
                {
                    return timeoutMs;
                }

                set
                {
                    timeoutMs = value;
                }
            }

            public static string UserName
            {
                get
                {
                    return userName;
                }

                set
                {
                    userName = value;
                }
            }

            /// <summary>
            /// DataSocket is closed only if it is connected; otherwise only the reference is
            /// dropped. DataEndPoint is cleared in both cases. ListenSocket is not touched here.
            /// </summary>
            internal static void CloseDataSocket()
            {
                const string consoleOutput = "Sending PORT transfer...";

                System.Console.WriteLine(consoleOutput);
                if ((DataSocket != null))
                {
                    if ((DataSocket.Connected))
                    {
                        System.Console.WriteLine("Shutting down Accept socket...");
                        DataSocket.Close();
                        System.Console.WriteLine("Stoped Accept socket...");
                    }

                    DataSocket = null;
                }

                DataEndPoint = null;
            }

            internal static void ConnectWithSettings()
            {
                // SendCommand calls this before every command, so a dropped control connection is
                // reopened and logged in with the stored settings before the command goes out.
                ConnectAndLogin(Host, Port, UserName, Password);
            }

            internal static void ConnectAndLogin(string server, int serverPort, string user, string pass)
            {
                ResponseCode code;

                // The settings are stored before validation, so they are replaced even when one of
                // the checks below throws.
                Host = server;
                Port = serverPort;
                UserName = user;
                Password = pass;

                // Only an empty host is rejected. A null host throws NullReferenceException here,
                // and the static constructor's empty defaults prevent that until a caller passes
                // null.
                if ((Host.Length == 0))
                {
                    throw new System.Exception("Need server address to connect.");
                }

                // Only an empty user name is rejected by this check; the password may be empty.
                if ((UserName.Length == 0))
                {
                    throw new System.Exception("Must have a password to connect");
                }

                // An existing live connection is kept as it is. The values just stored take effect
                // only after that socket closes and a later call reconnects.
                if (((ControlSocket != null)) && ((ControlSocket.Connected)))
                {
                    return;
                }

                ControlSocket = new System.Net.Sockets.Socket(System.Net.Sockets.AddressFamily.InterNetwork, System.Net.Sockets.SocketType.Stream, System.Net.Sockets.ProtocolType.Tcp);
                // The host is resolved through DNS, and the first address in the list is used with
                // the stored port.
                ControlEndPoint = new System.Net.IPEndPoint(System.Net.Dns.GetHostEntry(Host).AddressList[0], Port);
                try
                {
                    ControlSocket.Connect(ControlEndPoint);
                }
                catch (System.Exception ex)
                {
                    // Only the message survives this rethrow; the original exception type and
                    // stack trace are lost.
                    throw new System.Exception(ex.Message);
                }

                // Get reply from server, exception on fail
                ProcessControlReplies();

                // Expect the 220 greeting
                if (LastResponseCode != ResponseCode.ServiceReady)
                    ThrowLastResponse();

                // SendCommand calls ConnectWithSettings, which hits the early return because the
                // control socket is now connected, so no recursion into login occurs.
                SendCommand("USER " + UserName);

                code = LastResponseCode;
                // A 230 reply to USER means no password is needed.
                if (code == ResponseCode.LoggedIn)
                {
                    return;
                }

                // A 331 reply requests a password. A null password closes the connection and
                // throws, so PASS is never sent with a null value.
                if (code == ResponseCode.PasswordRequired)
                {
                    if (Password == null)
                    {
                        CloseAndThrow(new System.Exception("Unknown login response received from server. Connection closed"));
                    }

                    SendCommand("PASS " + Password);

                    // Any reply to PASS other than 230 closes all connections and throws the reply
                    // text.
                    if (LastResponseCode != ResponseCode.LoggedIn)
                    {
                        ThrowLastResponse();
                    }
                }
            }

            internal static void AcceptDataConnection()
            {
                // In passive mode EnterActiveMode has already connected DataSocket, so this
                // returns at once. Only active mode reaches the blocking Accept.
                if (DataSocket != null)
                    return;

                try
                {
                    System.Console.WriteLine("Accepting incoming connection");

                    // Accept blocks until the server connects, with no timeout of its own. The
                    // listening socket is then closed because only one connection is expected per
                    // transfer.
                    DataSocket = ListenSocket.Accept();
                    ListenSocket.Close();
                    ListenSocket = null;
                    if (DataSocket == null)
                    {
                        throw new System.Exception("Could not accept incoming connection: " + System.Convert.ToString(Marshal.GetLastWin32Error()));
                    }

                    System.Console.WriteLine("Incoming accepted connection");
                }
                catch (System.Exception ex)
                {
                    // Any accept failure is rethrown with only its message, prefixed by
                    // "OpenDataConnection: ".
                    throw new System.Exception("OpenDataConnection: " + ex.Message);
                }
            }

            internal static void CloseConnections()
            {
                // The steps run in this order: the local file is closed, then the data socket,
                // then QUIT is sent on the control socket before it is closed.
                if (FileStream != null) // Check active data xfers
                    FileStream.Close();

                CloseDataSocket();

                if (ControlSocket != null)
                {
                    if ((ControlSocket.Connected))
                    {
                        // SendCommand waits for the server's reply to QUIT before the control
                        // socket is closed.
                        SendCommand("QUIT");
                        ControlSocket.Close();
                    }

                    ControlSocket = null;
                }

                ControlEndPoint = null;

                FileStream = null;
            }

            internal static void ThrowLastResponse()
            {
                // Unlike the plain throws used elsewhere, this closes every connection before
                // throwing, so the next command has to reconnect and log in again.
                CloseAndThrow(new System.Exception(LastResponseText));
            }

            internal static void CloseAndThrow(System.Exception ex)
            {
                CloseConnections();
                throw ex;
            }

            /// <summary>
            /// Polls every 50 ms until the control socket has data. Once more than TimeoutMs has
            /// passed, it closes everything and throws. With the default of 10000 ms, the check
            /// first fails when totalTime reaches 10050, after 201 sleeps.
            /// </summary>
            internal static void ReceiveIntoBuffer()
            {
                byte[] buffer = new byte[512];

                int totalTime;
                long bytesRead;

                totalTime = 0;
                while (ControlSocket.Available < 1)
                {
                    System.Threading.Thread.Sleep(50);
                    totalTime = totalTime + 50;
                    if (totalTime > TimeoutMs)
                    {
                        CloseAndThrow(new System.Exception("Connection to server has timed out"));
                    }
                }

                // Keeps reading while bytes are waiting, pausing 50 ms after each read so that the
                // rest of a reply can arrive. It stops as soon as the socket has nothing buffered
                // after such a pause.
                while (ControlSocket.Available > 0)
                {
                    bytesRead = ControlSocket.Receive(buffer, 512, System.Net.Sockets.SocketFlags.None);
                    // Each chunk is decoded as ASCII on its own, so any byte above 127 becomes
                    // '?'.
                    receiveBuffer = receiveBuffer + System.Text.Encoding.ASCII.GetString(buffer, 0, (int)bytesRead);
                    System.Threading.Thread.Sleep(50);
                }
            }

            // Reads the listing sent over the data connection
            internal static System.Text.StringBuilder ReceiveDataText()
            {
                // The data path has to be set up before LIST is sent, because the server connects
                // to it or accepts on it only in response to that command. After the data is read,
                // the 226 reply is read from the control connection.
                System.Text.StringBuilder result;
                int iOffset;
                byte[] msg = new byte[512];
                long bytesRead;

                if ((!IsConnected))
                {
                    throw new System.Exception("Not connected");
                }

                EnterActiveMode();
                SendCommand("LIST");

                switch (LastResponseCode)
                {
                    case ResponseCode.DataAlreadyOpen:
                    case ResponseCode.TransferStarting:
                        {
                            result = new System.Text.StringBuilder();
                            AcceptDataConnection();
                            iOffset = 0;
                            // Waits at most TimeoutMs / 10 for the first listing bytes, which is
                            // 1000 ms with the default. On expiry it simply moves on, so a slow or
                            // empty listing yields whatever has arrived, possibly nothing.
                            while (DataSocket.Available < 1)
                            {
                                System.Threading.Thread.Sleep(50);
                                iOffset = iOffset + 50;
                                if ((iOffset > TimeoutMs / 10))
                                {
                                    break;
                                }
                            }

                            // Reading ends when no bytes are waiting after a 50 ms pause, so the
                            // length of the result depends on timing as well as on the server
                            // closing the connection.
                            while ((DataSocket.Available > 0))
                            {
                                bytesRead = DataSocket.Receive(msg, msg.Length, System.Net.Sockets.SocketFlags.None);
                                result.Append(System.Text.Encoding.ASCII.GetString(msg, 0, (int)bytesRead));
                                System.Threading.Thread.Sleep(50);
                            }

                            // The data socket is closed before the final control reply is read.
                            CloseDataSocket();
                            break;
                        }

                    default:
                        {
                            CloseDataSocket();
                            // Any reply to LIST other than 125 or 150 drops the data socket and
                            // throws the reply text, without closing the control connection.
                            throw new System.Exception(LastResponseText);
                        }
                }

                ProcessControlReplies();

                // Any final code other than 226 throws the reply text, and the listing text
                // already received is discarded.
                if ((LastResponseCode != ResponseCode.TransferComplete))
                {
                    throw new System.Exception(LastResponseText);
                }

                return result;
            }

            internal static string ReadBufferedLine()
            {
                int iOffset;

                // Returns the text before the first '\n', without it but with any preceding '\r'.
                // For a buffer holding "220 Ready\r\n331 ..." it returns "220 Ready\r" and leaves
                // "331 ..." in the buffer. If no '\n' is present, it keeps receiving, which can
                // throw the timeout from ReceiveIntoBuffer.
                iOffset = receiveBuffer.IndexOf('\n');
                while (iOffset < 0)
                {
                    ReceiveIntoBuffer();
                    iOffset = receiveBuffer.IndexOf('\n');
                }

                string result = receiveBuffer.Substring(0, iOffset);

                receiveBuffer = receiveBuffer.Substring(iOffset + 1);

                return result;
            }

            // Opens the data connection, passive or active
            internal static void EnterActiveMode()
            {
                // Despite its name, this sets up the data path for both modes. In passive mode it
                // connects DataSocket now. In active mode it leaves a listening socket for
                // AcceptDataConnection.
                if ((PassiveMode))
                {
                    string[] parts = null;
                    int len;

                    ConnectWithSettings();
                    // Passive mode accepts only a 227 reply; any other reply closes the connection
                    // and throws.
                    SendCommand("PASV");
                    if ((LastResponseCode != ResponseCode.PassiveModeEntered))
                        ThrowLastResponse();

                    string sIP;
                    int iPort;
                    try
                    {
                        // The fields between the parentheses are split on commas. If '(' is
                        // missing, q becomes 0; if ')' is missing, len is negative and Substring
                        // throws into the catch below.
                        int q = LastResponseText.IndexOf('(') + 1;
                        len = (LastResponseText.IndexOf(')') - q);
                        parts = LastResponseText.Substring(q, len).Split(new char[] { ',' });
                    }
                    catch (System.Exception)
                    {
                        CloseAndThrow(new System.Exception("Bad response: " + LastResponseText));
                        throw new System.Exception("Bad response: " + LastResponseText);
                    }

                    // Fewer than six comma-separated fields closes every connection and throws.
                    if (parts.Length < 6)
                    {
                        CloseAndThrow(new System.Exception("Bad response: " + LastResponseText));
                    }

                    sIP = string.Format("{0}.{1}.{2}.{3}", parts[0], parts[1], parts[2], parts[3]);
                    // The port is the fifth field times 256 plus the sixth. For the fields 19 and
                    // 137 this gives 19 * 256 + 137 = 5001. int.Parse throws FormatException on a
                    // field that is not a number.
                    iPort = (int.Parse(parts[4]) << 8) + int.Parse(parts[5]);

                    try
                    {
                        System.Console.WriteLine("IP is {0} and Port is {1}", sIP, iPort);
                        CloseDataSocket();
                        System.Console.WriteLine("Creating data socket");
                        DataSocket = new System.Net.Sockets.Socket(System.Net.Sockets.AddressFamily.InterNetwork, System.Net.Sockets.SocketType.Stream, System.Net.Sockets.ProtocolType.Tcp);
                        System.Console.WriteLine("Resolving data end point");
                        // Only the port parsed from the reply is used. The address comes from
                        // resolving the control Host again, taking the first DNS entry.
                        DataEndPoint = new System.Net.IPEndPoint(System.Net.Dns.GetHostEntry(Host).AddressList[0], iPort);
                        System.Console.WriteLine("Connecting data socket");
                        DataSocket.Connect(DataEndPoint);
                        System.Console.WriteLine("Data socket connected");
                    }
                    catch (System.Exception ex)
                    {
                        // Any failure while connecting is rethrown with only its message, after
                        // the "OpenDataConnection: " prefix.
                        throw new System.Exception("OpenDataConnection: " + ex.Message);
                    }
                }
                else
                {
                    ConnectWithSettings();

                    try
                    {
                        System.Console.WriteLine("Preparing active data connection");
                        CloseDataSocket();
                        System.Console.WriteLine("Creating listening socket");
                        ListenSocket = new System.Net.Sockets.Socket(System.Net.Sockets.AddressFamily.InterNetwork, System.Net.Sockets.SocketType.Stream, System.Net.Sockets.ProtocolType.Tcp);
                        System.Console.WriteLine("Binding listening socket");

                        // The listening socket is bound to the same local address as the control
                        // connection. The address is cut from the endpoint's "address:port" text
                        // at the first colon.
                        string localEndPoint = ControlSocket.LocalEndPoint.ToString();
                        int colon = localEndPoint.IndexOf(':');
                        if (colon < 0)
                        {
                            throw new System.Exception("Unable to read local end point: " + localEndPoint);
                        }

                        string localAddress = localEndPoint.Substring(0, colon);
                        // Port 0 lets the operating system choose a free port. That port is read
                        // back from LocalEndPoint after binding.
                        System.Net.IPEndPoint bindEndPoint = new System.Net.IPEndPoint(System.Net.IPAddress.Parse(localAddress), 0);
                        ListenSocket.Bind(bindEndPoint);

                        localEndPoint = ListenSocket.LocalEndPoint.ToString();
                        colon = localEndPoint.IndexOf(':');
                        if (colon < 0)
                        {
                            throw new System.Exception("Unable to read local end point: " + localEndPoint);
                        }

                        int localPort = int.Parse(localEndPoint.Substring(colon + 1));

                        System.Console.WriteLine("Listening on {0}:{1}", localAddress, localPort);
                        // A backlog of 1 is enough, because only the server's single data
                        // connection is expected.
                        ListenSocket.Listen(1);
                        // The port is split into high and low bytes. For port 5001 this gives 5001
                        // / 256 = 19 and 5001 % 256 = 137, so the command ends with ",19,137"
                        // after the four dotted address parts turned into commas.
                        SendCommand(string.Format("PORT {0},{1},{2}", localAddress.Replace('.', ','), localPort / 256, localPort % 256));
                        // Only a 200 reply is accepted. ThrowLastResponse closes everything, and
                        // its exception is then caught and rewrapped below.
                        if (LastResponseCode != ResponseCode.CommandOkay)
                        {
                            ThrowLastResponse();
                        }
                    }
                    catch (System.Exception ex)
                    {
                        throw new System.Exception("OpenDataConnection: " + ex.Message);
                    }
                }
            }

            internal static void ProcessControlReplies()
            {
                // The preamble buffer is cleared at the start of each reply, so PendingOutput only
                // ever holds the lines of the latest reply.
                pendingOutput = "";
                while (true)
                {
                    string s = ReadBufferedLine();
                    System.Console.WriteLine(s);

                    // A line counts as final when it contains three digits followed by a space and
                    // at least one more character. Continuation lines such as "220-Welcome" have a
                    // dash after the digits and go to pendingOutput. The pattern is not anchored,
                    // so such a digit sequence anywhere in the line also ends the loop.
                    if (System.Text.RegularExpressions.Regex.Match(s, "[0-9]{3,3} .+").Success)
                    {
                        // Set last message received as examine string.
                        LastResponseText = s;
                        // The first three characters are cast to ResponseCode. LastResponseText
                        // keeps the trailing '\r' that ReadBufferedLine leaves on the line.
                        LastResponseCode = (ResponseCode)int.Parse(s.Substring(0, 3));
                        return;
                    }

                    // Not an error, and add to PendingOutput for the users if they need it.
                    pendingOutput = pendingOutput + System.Text.RegularExpressions.Regex.Replace(s, "(\r|\n)", "") + "\n";
                }
            }

            // Send a command to the FTP server and read its reply
            internal static void SendCommand(string command)
            {
                byte[] msg;

                // Connecting here means any command can open a new connection and log in before it
                // is sent.
                ConnectWithSettings();

                // Removing CR and LF keeps a command from splitting into several protocol lines;
                // the single CRLF terminator is added afterwards.
                command = command.Replace("\r", string.Empty).Replace("\n", string.Empty);
                msg = System.Text.Encoding.ASCII.GetBytes((command + "\r\n").ToCharArray());

                // The length test keeps Substring(0, 4) from throwing on commands shorter than
                // four characters. The comparison is case-sensitive, so only an upper-case PASS is
                // masked in the console.
                if (command.Length > 3 && command.Substring(0, 4) == "PASS")
                {
                    System.Console.WriteLine("PASS ********");
                }
                else
                {
                    System.Console.WriteLine("> " + command);
                }

                ControlSocket.Send(msg, msg.Length, System.Net.Sockets.SocketFlags.None);

                // Every command blocks here until its final reply line arrives or the timeout
                // throws, so the caller always sees that command's reply in LastResponseCode.
                ProcessControlReplies();
            }

            internal static void SetBinaryMode(bool binary)
            {
                SendCommand("TYPE " + (binary ? "I" : "A"));

                switch (LastResponseCode)
                {
                    case ResponseCode.CommandOkay:
                    case ResponseCode.TransferComplete:
                        break;
                    default:
                        ThrowLastResponse();
                        break;
                }
            }

            static FtpConnection()
            {
                // These defaults are passive mode, port 21, a 10000 ms timeout and empty strings.
                // The empty strings let the Length checks and string concatenation work before
                // anything has been set.
                passiveMode = true;
                port = 21;
                timeoutMs = 10000;
                pendingOutput = "";
                host = "";
                userName = "";
                password = "";
                receiveBuffer = "";
            }

            /// <summary>
            /// The values are numeric FTP reply codes. 350 is also the code that RNFR returns while
            /// it waits for RNTO.
            /// </summary>
            public enum ResponseCode
            {
                DataAlreadyOpen = 125,
                TransferStarting = 150,
                CommandOkay = 200,
                FileStatus = 213,
                ServiceReady = 220,
                TransferComplete = 226,
                PassiveModeEntered = 227,
                LoggedIn = 230,
                ActionOkay = 250,
                PathCreated = 257,
                PasswordRequired = 331,
                RestartPending = 350
            }
        }

        /// <summary>
        /// A file found in a listing.
        /// </summary>
        public class FileEntry
        {
            private string name = "";
            private System.DateTime modified;
            private long size;

            public FileEntry(string name, long size, System.DateTime date)
            {
                this.Name = name;
                this.Size = size;
                this.Modified = date;
            }

            public System.DateTime Modified
            {
                get
                {
                    return modified;
                }

                set
                {
                    modified = value;
                }
            }

            public string Name
            {
                get
                {
                    return name;
                }

                set
                {
                    name = value;
                }
            }

            public long Size
            {
                get
                {
                    return size;
                }

                set
                {
                    size = value;
                }
            }
        }

        /// <summary>
        /// Represents a strongly typed list of FileEntry objects that can be accessed by
        /// index. Provides methods to help in the parsing of listing lines. Also provides
        /// methods to get, put and rename files.
        /// </summary>
        public class TransferQueue : System.Collections.CollectionBase
        {
            // Set when the current transfer has finished
            private bool complete;

            // Sequence number of the file pointed to
            private int index;

            // Number of bytes received by a get or put
            private long bytesRead;

            // Size of the file to transfer. Used to calculate ratio for progress percentage
            private long totalBytes;

            // Percent complete
            private int percent;

            // Number of bytes transferred so far
            private long bytesTransferred;

            // Transfer buffer
            private readonly byte[] buffer = new byte[512];

            // Cache variable for this[string]
            private int cachedIndex = -1;

            public TransferQueue()
            {
            }

            /// <summary>
            /// Creates the queue already holding one file entry built from the given values.
            /// </summary>
            public TransferQueue(string name, int size, System.DateTime date)
            {
                List.Add(new FileEntry(name, size, date));
            }

            /// <summary>
            /// Set from the listed remote size for downloads and from the local file length for
            /// uploads. It is the divisor in the Percent calculation, so a value of 0 makes the
            /// first block throw DivideByZeroException, which goes through the cleanup catch.
            /// </summary>
            private long TotalBytes
            {
                get
                {
                    return totalBytes;
                }

                set
                {
                    totalBytes = value;
                }
            }

            // Receives the next block of a download; true when the download has finished
            public bool DownloadComplete
            {
                // Each read of this property receives one block of up to 512 bytes and appends it
                // to the local file. Finishing happens when Receive returns 0 or Percent reaches
                // 100. With TotalBytes 1300, blocks of 512, 512 and 276 give 39, 78 and 100
                // percent, and the third read returns true.
                get
                {
                    FtpConnection.ResponseCode code;

                    try
                    {
                        // Receive blocks until data arrives or the server closes the data
                        // connection.
                        bytesRead = FtpConnection.DataSocket.Receive(buffer, buffer.Length, System.Net.Sockets.SocketFlags.None);
                        complete = false;

                        if (bytesRead <= 0)
                        {
                            complete = true;
                        }
                        else
                        {
                            FtpConnection.FileStream.Write(buffer, 0, (int)bytesRead);
                            BytesTransferred = BytesTransferred + bytesRead;
                            Percent = (int)((BytesTransferred * 100) / TotalBytes);
                            if (Percent >= 100)
                            {
                                complete = true;
                            }
                        }

                        // On completion the steps run in this order: close the data socket and the
                        // file, read the transfer's final reply, reload the file list and return
                        // to ASCII. Any final code other than 226 or 250 throws into the catch.
                        if (complete)
                        {
                            FtpConnection.CloseDataSocket();
                            FtpConnection.FileStream.Close();
                            FtpConnection.FileStream = null;

                            FtpConnection.ProcessControlReplies();

                            code = FtpConnection.LastResponseCode;
                            if ((code != FtpConnection.ResponseCode.TransferComplete) && (code != FtpConnection.ResponseCode.ActionOkay))
                            {
                                throw new System.Exception(FtpConnection.LastResponseText);
                            }

                            // LoadListing runs a new LIST over a new data connection, so the
                            // listing is refreshed after every finished download.
                            this.LoadListing();
                            FtpConnection.SetBinaryMode(false);
                        }
                    }
                    catch
                    {
                        // On any failure, including a bad final reply, the data socket and the
                        // file are released. Then one more control reply is read and ASCII is
                        // restored. The original exception is rethrown only if those steps
                        // succeed.
                        FtpConnection.CloseDataSocket();
                        if (FtpConnection.FileStream != null)
                        {
                            FtpConnection.FileStream.Close();
                        }

                        FtpConnection.FileStream = null;

                        FtpConnection.ProcessControlReplies();
                        FtpConnection.SetBinaryMode(false);
                        throw;
                    }

                    return complete;
                }
            }

            // Gets an item by index or by file name.
            public FileEntry this[int iIndex]
            {
                // The cast goes through CollectionBase.List, so an out-of-range index throws
                // ArgumentOutOfRangeException.
                get
                {
                    return (FileEntry)List[iIndex];
                }
            }

            public FileEntry this[string sIndex]
            {
                get
                {
                    // The name comparison is exact and case-sensitive. cachedIndex is reset on
                    // every call, so each lookup scans from the first entry. The shared field
                    // index is used as the loop counter and keeps its final value afterwards. A
                    // name that is not found throws.
                    cachedIndex = -1;
                    for (index = 0; index < Count; index++)
                    {
                        if (((FileEntry)List[index]).Name == sIndex)
                        {
                            cachedIndex = index;
                            break;
                        }
                    }

                    if (cachedIndex < 0)
                    {
                        throw new System.Exception("FTPDataFile CACHING ERROR [this[string]");
                    }

                    return (FileEntry)List[cachedIndex];
                }
            }

            // The unit is percent. 100 is 100%, and 50 is 50% respectivelly.
            public int Percent
            {
                // Updated only by the Complete properties as BytesTransferred * 100 / TotalBytes
                // in integer arithmetic, so it is truncated: 1023 of 2048 bytes gives 49.
                get
                {
                    return percent;
                }

                set
                {
                    percent = value;
                }
            }

            public long BytesTransferred
            {
                get
                {
                    return bytesTransferred;
                }

                set
                {
                    bytesTransferred = value;
                }
            }

            // Sends the next block of an upload; true when the upload has finished
            public bool UploadComplete
            {
                // Each read of this property sends the next block of up to 512 bytes from the
                // local file. Finishing happens at end of file or when Percent reaches 100. After
                // the last block, the file is closed before the data socket, and closing the
                // socket marks the end of the data for the server before its final reply is read.
                get
                {
                    FtpConnection.ResponseCode code;

                    try
                    {
                        bytesRead = FtpConnection.FileStream.Read(buffer, 0, buffer.Length);
                        complete = false;

                        if (bytesRead <= 0)
                        {
                            complete = true;
                        }
                        else
                        {
                            // The number of bytes read from the file is what gets added to
                            // BytesTransferred.
                            FtpConnection.DataSocket.Send(buffer, (int)bytesRead, System.Net.Sockets.SocketFlags.None);
                            BytesTransferred = BytesTransferred + bytesRead;
                            Percent = (int)((BytesTransferred * 100) / TotalBytes);
                            if (Percent >= 100)
                            {
                                complete = true;
                            }
                        }

                        if (complete)
                        {
                            FtpConnection.FileStream.Close();
                            FtpConnection.FileStream = null;
                            FtpConnection.CloseDataSocket();

                            FtpConnection.ProcessControlReplies();

                            code = FtpConnection.LastResponseCode;
                            if ((code != FtpConnection.ResponseCode.TransferComplete) && (code != FtpConnection.ResponseCode.ActionOkay))
                            {
                                throw new System.Exception(FtpConnection.LastResponseText);
                            }

                            // As with downloads, a finished upload reloads the file list through a
                            // new LIST and then switches back to ASCII.
                            this.LoadListing();
                            FtpConnection.SetBinaryMode(false);
                        }
                    }
                    catch
                    {
                        // The cleanup mirrors the download one. The exception is rethrown only if
                        // reading a control reply and setting ASCII both succeed.
                        if (FtpConnection.FileStream != null)
                        {
                            FtpConnection.FileStream.Close();
                        }

                        FtpConnection.FileStream = null;
                        FtpConnection.CloseDataSocket();
                        FtpConnection.ProcessControlReplies();
                        FtpConnection.SetBinaryMode(false);
                        throw;
                    }

                    return complete;
                }
            }

            // Parses a listing line and adds the file it describes
            public void ParseAndAdd(string vLine)
            {
                // The '\r' left by the caller's split is removed first. A line no pattern matches
                // throws ApplicationException.
                vLine = vLine.Replace("\r", string.Empty);
                System.Text.RegularExpressions.Match match = MatchListingLine(vLine);
                string pName;
                long pSize;
                System.DateTime pDate;

                if (match == null)
                    throw new System.ApplicationException("Unable to parse line: " + vLine);

                pName = match.Groups["name"].Value;
                // A missing or non-numeric size group leaves pSize at 0, because TryParse sets its
                // out value to 0 on failure.
                long.TryParse(match.Groups["size"].Value, out pSize);

                // Any timestamp text that DateTime.TryParse rejects, including an empty group, is
                // stored as DateTime.MinValue.
                if ((!System.DateTime.TryParse(match.Groups["timestamp"].Value, out pDate)))
                    pDate = System.DateTime.MinValue;

                this.AddEntry(pName, pSize, pDate);
            }

            public void AddEntry(string name, long size, System.DateTime date)
            {
                this.List.Add(new FileEntry(name, size, date));
            }

            public void DownloadFile(string source)
            {
                // The local name is the file-name part of source, relative to the process's
                // current directory, so "pub/a.txt" is saved as "a.txt".
                this.DownloadFileCore(source, System.IO.Path.GetFileName(source), false);
            }

            public void DownloadFileWithMode(string source, bool resume)
            {
                this.DownloadFileCore(source, System.IO.Path.GetFileName(source), resume);
            }

            public void DownloadFileAs(string source, string dest)
            {
                this.DownloadFileCore(source, dest, false);
            }

            // Starts a download; the data is read through DownloadComplete
            public void DownloadFileCore(string source, string dest, bool resume)
            {
                FtpConnection.ResponseCode code;

                if ((!FtpConnection.IsConnected))
                    throw new System.Exception("Not connected");

                FtpConnection.SetBinaryMode(true);

                this.TotalBytes = this[source].Size;

                this.BytesTransferred = 0;

                this.Percent = 0;

                // Resuming happens only when it is requested and the local file exists. The server
                // is told the local length, and the file is positioned at its end. With 1000 local
                // bytes of a 3000-byte file, BytesTransferred starts at 1000, and the first
                // 512-byte block gives 1512 * 100 / 3000 = 50 percent.
                if (resume && System.IO.File.Exists(dest))
                {
                    try
                    {
                        FtpConnection.FileStream = new System.IO.FileStream(dest, System.IO.FileMode.Open);
                    }
                    catch
                    {
                        FtpConnection.FileStream = null;
                        throw;
                    }

                    FtpConnection.SendCommand("REST " + FtpConnection.FileStream.Length.ToString());
                    // The resume continues only if REST is answered with 350; any other reply
                    // throws the reply text.
                    if (FtpConnection.LastResponseCode != FtpConnection.ResponseCode.RestartPending)
                    {
                        throw new System.Exception(FtpConnection.LastResponseText);
                    }

                    FtpConnection.FileStream.Seek(FtpConnection.FileStream.Length, System.IO.SeekOrigin.Begin);
                    this.BytesTransferred = FtpConnection.FileStream.Length;
                }
                else
                {
                    try
                    {
                        // FileMode.Create replaces any existing file of that name with an empty
                        // one.
                        FtpConnection.FileStream = new System.IO.FileStream(dest, System.IO.FileMode.Create);
                    }
                    catch
                    {
                        FtpConnection.FileStream = null;
                        throw;
                    }
                }

                FtpConnection.EnterActiveMode();
                FtpConnection.SendCommand("STOR " + source);
                code = FtpConnection.LastResponseCode;
                switch (code)
                {
                    case FtpConnection.ResponseCode.DataAlreadyOpen:
                    case FtpConnection.ResponseCode.TransferStarting:
                        break;
                    default:
                        FtpConnection.FileStream.Close();
                        FtpConnection.FileStream = null;
                        throw new System.Exception(FtpConnection.LastResponseText);
                }

                // In active mode this blocks until the server connects back; in passive mode the
                // socket is already connected.
                FtpConnection.AcceptDataConnection();
            }

            // Clears the list and repopulates it with the files of the current directory
            public void LoadListing()
            {
                // Clears this queue and refills it with only the file lines of a new LIST; "total"
                // lines and directory lines are skipped. The transfer pollers and StoreFile call
                // this so the queue reflects the server after a change.
                int iOffset;
                string line;

                StringBuilder list = FtpConnection.ReceiveDataText();
                this.Clear();
                string[] fileList = list.ToString().Split(new char[] { '\n' });
                for (iOffset = 0; iOffset < fileList.Length; iOffset++)
                {
                    line = fileList[iOffset];
                    if ((line.Length > 0))
                    {
                        if (System.Text.RegularExpressions.Regex.Match(line, "^total ").Success)
                            continue;

                        if ((line[0] == 'd') || (line.IndexOf("<DIR>", StringComparison.OrdinalIgnoreCase) >= 0))
                            continue;

                        this.ParseAndAdd(line);
                    }
                }
            }

            public void RetrieveList(string dest)
            {
                // Unlike most methods here, this returns silently when not connected instead of
                // throwing.
                bool okay = FtpConnection.IsConnected;
                if (!(okay))
                {
                    return;
                }

                // The command goes over the control connection only, without setting up a data
                // path. Only a 250 reply leads to the list reload; any other reply is thrown.
                FtpConnection.SendCommand("STOR " + dest);
                switch (FtpConnection.LastResponseCode)
                {
                    case FtpConnection.ResponseCode.ActionOkay:
                        this.LoadListing();
                        break;
                    default:
                        System.Console.Write("STOR Failed, Bad path or access. Received: " + FtpConnection.LastResponseText);
                        throw new System.Exception(FtpConnection.LastResponseText);
                }
            }

            // Renames a file
            public void StoreFile(string S1, string s2)
            {
                // Renames S1 to s2 on the server, and returns silently when not connected. RNFR
                // must be answered with 350 and RNTO with 250, and either failure is written to
                // the console and thrown. On success the file list is reloaded.
                bool okay = FtpConnection.IsConnected;
                if (!(okay))
                {
                    return;
                }

                FtpConnection.SendCommand("RNFR " + S1);
                switch (FtpConnection.LastResponseCode)
                {
                    case FtpConnection.ResponseCode.RestartPending:
                        break;
                    default:
                        System.Console.Write("RNFR Failed, Bad path or access. Received: " + FtpConnection.LastResponseText);
                        throw new System.Exception(FtpConnection.LastResponseText);
                }

                FtpConnection.SendCommand("RNTO " + s2);
                switch (FtpConnection.LastResponseCode)
                {
                    case FtpConnection.ResponseCode.ActionOkay:
                        break;
                    default:
                        System.Console.Write("RNFR Failed, Bad path or access. Received: " + FtpConnection.LastResponseText);
                        throw new System.Exception(FtpConnection.LastResponseText);
                }

                this.LoadListing();
            }

            public void UploadFile(string filename)
            {
                // The same path is used as the local file to read and as the name sent with STOR.
                this.UploadFileCore(filename, filename, false);
            }

            public void UploadFileWithMode(string filename, bool resume)
            {
                // Resuming looks up the remote size under the given name, so that name must
                // already be in this queue.
                this.UploadFileCore(filename, filename, resume);
            }

            // Note: Only a connected Socket can call this method.
            public void UploadFileAs(string filename, string dest)
            {
                this.UploadFileCore(filename, dest, false);
            }

            // Starts an upload; the data is sent through UploadComplete
            public void UploadFileCore(string filename, string dest, bool resume)
            {
                // The data path is opened first, so in active mode the listening socket waits
                // while TYPE A and any REST are exchanged. When this returns normally, the caller
                // reads UploadComplete until it returns true.
                FtpConnection.ResponseCode code;

                if ((!FtpConnection.IsConnected))
                    throw new System.Exception("Not connected");

                FtpConnection.EnterActiveMode();

                // Passing false sends TYPE A, so the upload runs in ASCII mode.
                FtpConnection.SetBinaryMode(false);

                this.BytesTransferred = 0;

                Percent = 0;

                try
                {
                    // The local file opened for reading is the path given as dest. FileMode.Open
                    // throws if it does not exist, and FileStream is then reset to null before
                    // rethrowing.
                    FtpConnection.FileStream = new System.IO.FileStream(dest, System.IO.FileMode.Open);
                }
                catch
                {
                    FtpConnection.FileStream = null;
                    throw;
                }

                // The local file's length becomes the divisor for Percent, so an empty file throws
                // DivideByZeroException only if a block is ever sent. In practice end of file is
                // reached first, and the transfer completes without dividing.
                TotalBytes = FtpConnection.FileStream.Length;

                if ((resume))
                {
                    // The restart offset is the listed remote size of filename, and the indexer
                    // throws if that name is not listed. The local file is moved forward only if
                    // the server answers 350; otherwise the upload silently starts from the
                    // beginning.
                    FtpConnection.SendCommand("REST " + this[filename].Size.ToString());
                    if ((FtpConnection.LastResponseCode == FtpConnection.ResponseCode.RestartPending))
                        FtpConnection.FileStream.Seek(this[filename].Size, System.IO.SeekOrigin.Begin);
                }

                FtpConnection.SendCommand("STOR " + filename);
                code = FtpConnection.LastResponseCode;
                // Only 125 or 150 lets the upload continue. Any other reply closes the local file,
                // clears it and throws the reply text.
                switch (code)
                {
                    case FtpConnection.ResponseCode.DataAlreadyOpen:
                    case FtpConnection.ResponseCode.TransferStarting:
                        break;
                    default:
                        FtpConnection.FileStream.Close();
                        FtpConnection.FileStream = null;
                        throw new System.Exception(FtpConnection.LastResponseText);
                }

                // In active mode this blocks until the server connects; afterwards UploadComplete
                // sends the data over DataSocket.
                FtpConnection.AcceptDataConnection();
            }
        }
    }
}
