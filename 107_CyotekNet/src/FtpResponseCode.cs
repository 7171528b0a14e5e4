using System;
using System.ComponentModel;

namespace Cyotek.Net
{
  // General RFC's: 959/1579/2228/2428
  // AUTH RFC: 2228/2577/4217
  // EPSV/EPRT RFC: 2428

  /// <summary>
  /// Represents the code returned by the control connection.
  /// </summary>
  [Serializable]
  public enum FtpResponseCode
  {
    /// <summary>
    /// Zero is not a reply the protocol defines. It is the default value, used when no code has
    /// been parsed. The other values up to 633 are three-digit reply numbers whose first digit
    /// matches a value in FtpResponseType. For example, 550 / 100 = 5 maps to FatalError and 227 /
    /// 100 = 2 maps to Success. The values from 10054 upward are not three digits long, so the same
    /// division gives 100 for 10054, which is not a FtpResponseType value. Any mapping from code to
    /// category therefore has to handle them separately. Because the enum is Serializable, its
    /// numeric values are what get persisted. Renumbering an existing member would break data that
    /// was already serialized.
    /// </summary>
    Unknown = 0,
    /// <summary>
    /// Restart marker replay .
    /// In this case, the text is exact and not left to the particular implementation; it must read:
    /// MARK yyyy = mmmm
    /// where yyyy is User-process data stream marker, and mmmm server's equivalent marker (note the spaces between markers and "=").
    /// </summary>
    [Description("Restart marker replay . In this case, the text is exact and not left to the particular implementation; it must read: MARK yyyy = mmmm where yyyy is User-process data stream marker, and mmmm server's equivalent marker (note the spaces between markers and \"=\").")]
    RestartMarkerReplay = 110,
    /// <summary>
    /// Service ready in nnn minutes.
    /// </summary>
    [Description("Service ready in nnn minutes.")]
    ServiceNotReady = 120,
    /// <summary>
    /// Data connection already open; transfer starting.
    /// </summary>
    [Description("Data connection already open; transfer starting.")]
    TransferStarting = 125,
    /// <summary>
    /// OK
    /// </summary>
    [Description("OK")]
    OpeningDataConnection = 150,
    /// <summary>
    /// File status okay; about to open data connection.
    /// </summary>
    [Description("File status okay; about to open data connection.")]
    OK = 200,
    /// <summary>
    /// Command not implemented, superfluous at this site.
    /// </summary>
    [Description("Command not implemented, superfluous at this site.")]
    SuperfluousCommand = 202,
    /// <summary>
    /// System status, or system help reply.
    /// </summary>
    [Description("System status, or system help reply.")]
    SystemStatus = 211,
    /// <summary>
    /// Directory status.
    /// </summary>
    [Description("Directory status.")]
    DirectoryStatus = 212,
    /// <summary>
    /// File status.
    /// </summary>
    [Description("File status.")]
    FileStatus = 213,
    /// <summary>
    /// Help message.
    /// Explains how to use the server or the meaning of a particular non-standard command.
    /// This reply is useful only to the human user.
    /// </summary>
    [Description("Help message. Explains how to use the server or the meaning of a particular non-standard command. This reply is useful only to the human user.")]
    Help = 214,
    /// <summary>
    /// NAME system type.
    /// Where NAME is an official system name from the registry kept by IANA.
    /// </summary>
    [Description("NAME system type. Where NAME is an official system name from the registry kept by IANA.")]
    SystemType = 215,
    /// <summary>
    /// Service ready for new user.
    /// </summary>
    [Description("Service ready for new user.")]
    ReadyForNewUser = 220,
    /// <summary>
    /// Service closing control connection.
    /// </summary>
    [Description("Service closing control connection.")]
    ClosingControlConnection = 221,
    /// <summary>
    /// Data connection open; no transfer in progress.
    /// </summary>
    [Description("Data connection open; no transfer in progress.")]
    DataConnectionOpen = 225,
    /// <summary>
    /// Closing data connection.
    /// Requested file action successful (for example, file transfer or file abort).
    /// </summary>
    [Description("Closing data connection. Requested file action successful (for example, file transfer or file abort).")]
    ClosingDataConnection = 226,
    /// <summary>
    /// Entering Passive Mode (h1,h2,h3,h4,p1,p2).
    /// </summary>
    [Description("Entering Passive Mode (h1,h2,h3,h4,p1,p2).")]
    EnteringPassiveMode = 227,
    /// <summary>
    /// Entering Long Passive Mode (long address, port).
    /// </summary>
    [Description("Entering Long Passive Mode (long address, port).")]
    EnteringLongPassiveMode = 228,
    /// <summary>
    /// Entering Extended Passive Mode (|||port|).
    /// </summary>
    [Description("Entering Extended Passive Mode (|||port|).")]
    EnteringExtendedPassiveMode = 229,
    /// <summary>
    /// User logged in, proceed. Logged out if appropriate.
    /// </summary>
    [Description("User logged in, proceed. Logged out if appropriate.")]
    UserLoggedIn = 230,
    /// <summary>
    /// User logged out; service terminated.
    /// </summary>
    [Description("User logged out; service terminated.")]
    UserLoggedOut = 231,
    /// <summary>
    /// Logout command noted, will complete when transfer done.
    /// </summary>
    [Description("Logout command noted, will complete when transfer done.")]
    LogoutPending = 232,
    /// <summary>
    /// Specifies that the server accepts the authentication mechanism specified by the client,
    /// and the exchange of security data is complete.
    /// A higher level nonstandard code created by Microsoft.
    /// </summary>
    [Description("Specifies that the server accepts the authentication mechanism specified by the client, and the exchange of security data is complete. A higher level nonstandard code created by Microsoft.")]
    AuthenticationModeAccepted = 234,
    /// <summary>
    /// Requested file action okay, completed.
    /// </summary>
    [Description("Requested file action okay, completed.")]
    FileActionCompleted = 250,
    /// <summary>
    /// "PATHNAME" created.
    /// </summary>
    [Description("\"PATHNAME\" created.")]
    PathCreated = 257,
    /// <summary>
    /// User name okay, need password.
    /// </summary>
    [Description("User name okay, need password.")]
    PasswordRequired = 331,
    /// <summary>
    /// Need account for login.
    /// </summary>
    [Description("Need account for login.")]
    UserRequired = 332,
    /// <summary>
    /// Requested file action pending further information
    /// </summary>
    [Description("Requested file action pending further information")]
    FileActionPending = 350,
    /// <summary>
    /// Service not available, closing control connection.
    /// This may be a reply to any command if the service knows it must shut down.
    /// </summary>
    [Description("Service not available, closing control connection. This may be a reply to any command if the service knows it must shut down.")]
    ServiceNotAvailable = 421,
    /// <summary>
    /// Can't open data connection.
    /// </summary>
    [Description("Can't open data connection.")]
    CannotOpenDataConnection = 425,
    /// <summary>
    /// Connection closed; transfer aborted.
    /// </summary>
    [Description("Connection closed; transfer aborted.")]
    TransferAborted = 426,
    /// <summary>
    /// Invalid username or password
    /// </summary>
    [Description("Invalid username or password")]
    InvalidUsernameOrPassword = 430,
    /// <summary>
    /// Requested host unavailable.
    /// </summary>
    [Description("Requested host unavailable.")]
    HostNotAvailable = 434,
    /// <summary>
    /// Requested file action not taken.
    /// </summary>
    /// <remarks>
    /// The User may try again later
    /// File unavailable (e.g., file busy).
    /// </remarks>
    [Description("Requested file action not taken.")]
    FileActionNotTaken = 450,
    /// <summary>
    /// Requested action aborted. Local error in processing.
    /// </summary>
    [Description("Requested action aborted. Local error in processing.")]
    ActionAborted = 451,
    /// <summary>
    /// Requested action not taken. Insufficient storage space in system.File unavailable (e.g., file busy).
    /// </summary>
    [Description("Requested action not taken. Insufficient storage space in system.File unavailable (e.g., file busy).")]
    InsufficientStorageSpace = 452,
    /// <summary>
    /// Syntax error in parameters or arguments.
    /// </summary>
    [Description("Syntax error in parameters or arguments.")]
    SyntaxError = 501,
    /// <summary>
    /// Command not implemented.
    /// </summary>
    [Description("Command not implemented.")]
    CommandNotImplemented = 502,
    /// <summary>
    /// Bad sequence of commands.
    /// </summary>
    [Description("Bad sequence of commands.")]
    BadSequence = 503,
    /// <summary>
    /// Command not implemented for that parameter.
    /// </summary>
    [Description("Command not implemented for that parameter.")]
    ParameterNotImplemented = 504,
    /// <summary>
    /// Not logged in.
    /// </summary>
    [Description("Not logged in.")]
    NotLoggedIn = 530,
    /// <summary>
    /// Need account for storing files.
    /// </summary>
    [Description("Need account for storing files.")]
    NeedStorageAccount = 532,
    /// <summary>
    /// Could Not Connect to Server - Policy Requires SSL
    /// </summary>
    [Description("Could Not Connect to Server - Policy Requires SSL")]
    UnsecureConnectionNotAllowed = 534,
    /// <summary>
    /// Requested action not taken.
    /// </summary>
    /// <remarks>
    /// File unavailable (e.g., file not found, no access).
    /// </remarks>
    [Description("Requested action not taken. File unavailable (e.g., file not found, no access).")]
    FileUnavailable = 550,
    /// <summary>
    /// Requested action aborted. Page type unknown.
    /// </summary>
    [Description("Requested action aborted. Page type unknown.")]
    UnknownPageType = 551,
    /// <summary>
    /// Requested file action aborted.
    /// </summary>
    /// <remarks>
    /// Exceeded storage allocation (for current directory or dataset).
    /// </remarks>
    [Description("Requested file action aborted. Exceeded storage allocation (for current directory or dataset).")]
    StorageAllocationExceeded = 552,
    /// <summary>
    /// Requested action not taken. File name not allowed
    /// </summary>
    [Description("Requested action not taken. File name not allowed.")]
    FileNameNotAllowed = 553,
    /// <summary>
    /// Integrity protected reply.
    /// </summary>
    [Description("Integrity protected reply.")]
    IntegrityProtectedReply = 631,
    /// <summary>
    /// Confidentiality and integrity protected reply.
    /// </summary>
    [Description("Confidentiality and integrity protected reply.")]
    ConfidentlaAndIntegrityProtectedReply = 632,
    /// <summary>
    /// Confidentiality protected reply.
    /// </summary>
    [Description("Confidentiality protected reply.")]
    ConfidentialProtectedReply = 633,
    /// <summary>
    /// Connection reset by peer. The connection was forcibly closed by the remote host
    /// </summary>
    [Description("Connection reset by peer. The connection was forcibly closed by the remote host.")]
    ConnectionReset = 10054,
    /// <summary>
    /// Cannot connect to remote server
    /// </summary>
    [Description("Cannot connect to remote server.")]
    CannotConnect = 10060,
    /// <summary>
    /// Cannot connect to remote server. The connection is actively refused by the server
    /// </summary>
    [Description("Cannot connect to remote server. The connection is actively refused by the server.")]
    ConnectionRefused = 10061,
    /// <summary>
    /// Directory not empty
    /// </summary>
    [Description("Directory not empty.")]
    DirectoryNotEmpty = 10066,
    /// <summary>
    /// Too many users, server is full
    /// </summary>
    [Description("Too many users, server is full.")]
    TooManyUsers = 10068
  }
}
