using System.ComponentModel;

namespace Cyotek.Net
{
  /// <summary>
  /// Lists available FTP commands.
  /// </summary>
  public enum FtpCommand
  {
    /// <summary>
    /// Zero is the default value of the enum, so an unset or unmatched command reads as Unknown.
    /// Every member after it has no explicit value and is numbered from 1 in declaration order, so
    /// inserting or reordering members changes the numeric value of every later command. Keep the
    /// order fixed if these values are ever stored or compared as integers.
    /// </summary>
    Unknown = 0,
    /// <summary>
    /// Abort an active file transfer.
    /// </summary>
    [Description("Abort an active file transfer.")]
    ABOR,
    /// <summary>
    /// Account information.
    /// </summary>
    [Description("Account information.")]
    ACCT,
    /// <summary>
    /// Authentication/Security Data
    /// </summary>
    [Description("Authentication/Security Data")]
    ADAT,
    /// <summary>
    /// Allocate sufficient disk space to receive a file.
    /// </summary>
    [Description("Allocate sufficient disk space to receive a file.")]
    ALLO,
    /// <summary>
    /// Append.
    /// </summary>
    [Description("Append.")]
    APPE,
    /// <summary>
    /// Authentication/Security Mechanism
    /// </summary>
    [Description("Authentication/Security Mechanism")]
    AUTH,
    /// <summary>
    /// Clear Command Channel
    /// </summary>
    [Description("Clear Command Channel")]
    CCC,
    /// <summary>
    /// Change to Parent Directory.
    /// </summary>
    [Description("Change to Parent Directory.")]
    CDUP,
    /// <summary>
    /// Confidentiality Protection Command
    /// </summary>
    [Description("Confidentiality Protection Command")]
    CONF,
    /// <summary>
    /// Change working directory.
    /// </summary>
    [Description("Change working directory.")]
    CWD,
    /// <summary>
    /// Delete file.
    /// </summary>
    [Description("Delete file.")]
    DELE,
    /// <summary>
    /// Privacy Protected Channel
    /// </summary>
    [Description("Privacy Protected Channel")]
    ENC,
    /// <summary>
    /// Specifies an extended address and port to which the server should connect.
    /// </summary>
    [Description("Specifies an extended address and port to which the server should connect.")]
    EPRT,
    /// <summary>
    /// Enter extended passive mode.
    /// </summary>
    [Description("Enter extended passive mode.")]
    EPSV,
    /// <summary>
    /// Get the feature list implemented by the server.
    /// </summary>
    [Description("Get the feature list implemented by the server.")]
    FEAT,
    /// <summary>
    /// Returns usage documentation on a command if specified, else a general help document is returned.
    /// </summary>
    [Description("Returns usage documentation on a command if specified, else a general help document is returned.")]
    HELP,
    /// <summary>
    /// Identify desired virtual host on server, by name.
    /// </summary>
    [Description("Identify desired virtual host on server, by name.")]
    HOST,
    /// <summary>
    /// Language Negotiation
    /// </summary>
    [Description("Language Negotiation")]
    LANG,
    /// <summary>
    /// Returns information of a file or directory if specified, else information of the current working directory is returned.
    /// </summary>
    [Description("Returns information of a file or directory if specified, else information of the current working directory is returned.")]
    [FtpDataConnection]
    LIST,
    /// <summary>
    /// Specifies a long address and port to which the server should connect.
    /// </summary>
    [Description("Specifies a long address and port to which the server should connect.")]
    LPRT,
    /// <summary>
    /// Enter long passive mode.
    /// </summary>
    [Description("Enter long passive mode.")]
    LPSV,
    /// <summary>
    /// Return the last-modified time of a specified file.
    /// </summary>
    [Description("Return the last-modified time of a specified file.")]
    MDTM,
    /// <summary>
    /// Integrity Protected Command
    /// </summary>
    [Description("Integrity Protected Command")]
    MIC,
    /// <summary>
    /// Make directory.
    /// </summary>
    [Description("Make directory.")]
    MKD,
    /// <summary>
    /// Lists the contents of a directory if a directory is named.
    /// </summary>
    [Description("Lists the contents of a directory if a directory is named.")]
    [FtpDataConnection]
    MLSD,
    /// <summary>
    /// Provides data about exactly the object named on its command line, and no others.
    /// </summary>
    [Description("Provides data about exactly the object named on its command line, and no others.")]
    MLST,
    /// <summary>
    /// Sets the transfer mode (Stream, Block, or Compressed).
    /// </summary>
    [Description("Sets the transfer mode (Stream, Block, or Compressed).")]
    MODE,
    /// <summary>
    /// Returns a list of file names in a specified directory.
    /// </summary>
    [Description("Returns a list of file names in a specified directory.")]
    [FtpDataConnection]
    NLST,
    /// <summary>
    /// No operation (dummy packet; used mostly on keepalives).
    /// </summary>
    [Description("No operation (dummy packet; used mostly on keepalives).")]
    NOOP,
    /// <summary>
    /// Select options for a feature.
    /// </summary>
    [Description("Select options for a feature.")]
    OPTS,
    /// <summary>
    /// Authentication password.
    /// </summary>
    [Description("Authentication password.")]
    PASS,
    /// <summary>
    /// Enter passive mode.
    /// </summary>
    [Description("Enter passive mode.")]
    PASV,
    /// <summary>
    /// Protection Buffer Size
    /// </summary>
    [Description("Protection Buffer Size")]
    PBSZ,
    /// <summary>
    /// Specifies an address and port to which the server should connect.
    /// </summary>
    [Description("Specifies an address and port to which the server should connect.")]
    PORT,
    /// <summary>
    /// Data Channel Protection Level.
    /// </summary>
    [Description("Data Channel Protection Level.")]
    PROT,
    /// <summary>
    /// Print working directory. Returns the current directory of the host.
    /// </summary>
    [Description("Print working directory. Returns the current directory of the host.")]
    PWD,
    /// <summary>
    /// Disconnect.
    /// </summary>
    [Description("Disconnect.")]
    QUIT,
    /// <summary>
    /// Re initializes the connection.
    /// </summary>
    [Description("Re initializes the connection.")]
    REIN,
    /// <summary>
    /// Restart transfer from the specified point.
    /// </summary>
    [Description("Restart transfer from the specified point.")]
    REST,
    /// <summary>
    /// Retrieve a copy of the file
    /// </summary>
    [Description("Retrieve a copy of the file")]
    [FtpDataConnection]
    RETR,
    /// <summary>
    /// Remove a directory.
    /// </summary>
    [Description("Remove a directory.")]
    RMD,
    /// <summary>
    /// Rename from.
    /// </summary>
    [Description("Rename from.")]
    RNFR,
    /// <summary>
    /// Rename to.
    /// </summary>
    [Description("Rename to.")]
    RNTO,
    /// <summary>
    /// Sends site specific commands to remote server.
    /// </summary>
    [Description("Sends site specific commands to remote server.")]
    SITE,
    /// <summary>
    /// Return the size of a file.
    /// </summary>
    [Description("Return the size of a file.")]
    SIZE,
    /// <summary>
    /// Mount file structure.
    /// </summary>
    [Description("Mount file structure.")]
    SMNT,
    /// <summary>
    /// Returns the current status.
    /// </summary>
    [Description("Returns the current status.")]
    STAT,
    /// <summary>
    /// Accept the data and to store the data as a file at the server site
    /// </summary>
    [Description("Accept the data and to store the data as a file at the server site")]
    [FtpDataConnection]
    STOR,
    /// <summary>
    /// Store file uniquely.
    /// </summary>
    [Description("Store file uniquely.")]
    STOU,
    /// <summary>
    /// Set file transfer structure.
    /// </summary>
    [Description("Set file transfer structure.")]
    STRU,
    /// <summary>
    /// Return system type.
    /// </summary>
    [Description("Return system type.")]
    SYST,
    /// <summary>
    /// Sets the transfer mode (ASCII/Binary).
    /// </summary>
    [Description("Sets the transfer mode (ASCII/Binary).")]
    TYPE,
    /// <summary>
    /// Authentication username.
    /// </summary>
    [Description("Authentication username.")]
    USER,
    /// <summary>
    /// Change to the parent of the current working directory
    /// </summary>
    [Description("Change to the parent of the current working directory")]
    XCUP,
    /// <summary>
    /// Make a directory
    /// </summary>
    [Description("Make a directory")]
    XMKD,
    /// <summary>
    /// Print the current working directory
    /// </summary>
    [Description("Print the current working directory")]
    XPWD,
    /// <summary>
    /// This member has no Description attribute, unlike most of its neighbours. Any code that reads
    /// the DescriptionAttribute through reflection will find none here and must cope with the
    /// missing attribute. Its implicit value still counts in the sequence, so removing it would
    /// shift XRMD and every member after it.
    /// </summary>
    XRCP,
    /// <summary>
    /// Remove the directory
    /// </summary>
    [Description("Remove the directory")]
    XRMD,
    /// <summary>
    /// Like XRCP, this member has no Description attribute, so a description lookup will come back
    /// empty for it. It also holds a slot in the implicit numbering, so it cannot be dropped
    /// without renumbering the members that follow.
    /// </summary>
    XRSQ,
    /// <summary>
    /// Send, mail if cannot
    /// </summary>
    [Description("Send, mail if cannot")]
    XSEM,
    /// <summary>
    /// Send to terminal
    /// </summary>
    [Description("Send to terminal")]
    XSEN,
    /// <summary>
    /// Modify the creation time of an object
    /// </summary>
    [Description("Modify the creation time of an object")]
    MFCT,
    /// <summary>
    /// Modify the last modification time of an object
    /// </summary>
    [Description("Modify the last modification time of an object")]
    MFMT
  }
}
