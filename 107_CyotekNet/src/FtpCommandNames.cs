/*
 * Maps between FTP command words as text and the FtpCommand enumeration, in both directions. Each
 * constant holds the upper-case spelling of one command. FromName turns text into an enum member,
 * accepting any letter case and a few aliases. FromCommand turns a member back into its single
 * canonical spelling. The two methods share no state and can be called in any order. Because
 * aliases collapse onto one member, a round trip from text to enum and back normalises the input,
 * so "get" comes back as "RETR".
 */
namespace Cyotek.Net
{
  /// <summary>
  /// Defines the command names used to interact with an FTP data stream.
  /// </summary>
  public static class FtpCommandNames
  { 
    #region Constants

    /// <summary>
    /// Every constant equals its own identifier in upper case. FromName compares against these only
    /// after upper-casing its input, so a lower-case value here would never match anything.
    /// </summary>
    public const string ABOR = "ABOR";

    public const string ACCT = "ACCT";

    public const string ADAT = "ADAT";

    public const string ALLO = "ALLO";

    public const string APPE = "APPE";

    public const string AUTH = "AUTH";

    public const string CCC = "CCC";

    public const string CDUP = "CDUP";

    public const string CONF = "CONF";

    /// <summary>
    /// FromName also accepts CD for this member, but FromCommand only returns this spelling. So
    /// FromName("cd") followed by FromCommand gives "CWD".
    /// </summary>
    public const string CWD = "CWD";

    /// <summary>
    /// FromName accepts DELETE as an alias for this command, and the reverse mapping still yields
    /// the four-letter form.
    /// </summary>
    public const string DELE = "DELE";

    public const string ENC = "ENC";

    public const string EPRT = "EPRT";

    public const string EPSV = "EPSV";

    public const string FEAT = "FEAT";

    public const string HELP = "HELP";

    public const string HOST = "HOST";

    public const string LANG = "LANG";

    /// <summary>
    /// FromName maps LS and DIR here as well. All three spellings produce the same enum member and
    /// come back as "LIST".
    /// </summary>
    public const string LIST = "LIST";

    public const string LPRT = "LPRT";

    public const string LPSV = "LPSV";

    public const string MDTM = "MDTM";

    public const string MIC = "MIC";

    /// <summary>
    /// MKDIR is an alias in FromName. XMKD is not, because it has its own constant and its own enum
    /// member.
    /// </summary>
    public const string MKD = "MKD";

    public const string MLSD = "MLSD";

    public const string MLST = "MLST";

    public const string MODE = "MODE";

    public const string NLST = "NLST";

    public const string NOOP = "NOOP";

    public const string OPTS = "OPTS";

    public const string PASS = "PASS";

    public const string PASV = "PASV";

    public const string PBSZ = "PBSZ";

    public const string PORT = "PORT";

    public const string PROT = "PROT";

    public const string PWD = "PWD";

    /// <summary>
    /// FromName accepts CLOSE and DISCONNECT as aliases, and both resolve to this same member.
    /// </summary>
    public const string QUIT = "QUIT";

    public const string REIN = "REIN";

    public const string REST = "REST";

    /// <summary>
    /// GET and RECV resolve here in FromName. FromCommand(FtpCommand.RETR) returns only "RETR".
    /// </summary>
    public const string RETR = "RETR";

    /// <summary>
    /// RMDIR is an alias handled by FromName, while XRMD stays a separate member.
    /// </summary>
    public const string RMD = "RMD";

    public const string RNFR = "RNFR";

    public const string RNTO = "RNTO";

    public const string SITE = "SITE";

    public const string SIZE = "SIZE";

    public const string SMNT = "SMNT";

    public const string STAT = "STAT";

    /// <summary>
    /// SEND and PUT resolve here in FromName. The text returned for the member is always this one.
    /// </summary>
    public const string STOR = "STOR";

    public const string STOU = "STOU";

    public const string STRU = "STRU";

    public const string SYST = "SYST";

    public const string TYPE = "TYPE";

    public const string USER = "USER";

    /// <summary>
    /// Each X-prefixed name from here on maps to its own FtpCommand member. FromName("XPWD") is
    /// therefore not treated as PWD, and FromCommand keeps the prefix.
    /// </summary>
    public const string XCUP = "XCUP";

    public const string XMKD = "XMKD";

    public const string XPWD = "XPWD";

    public const string XRCP = "XRCP";

    public const string XRMD = "XRMD";

    public const string XRSQ = "XRSQ";

    public const string XSEM = "XSEM";

    public const string XSEN = "XSEN";

    /// <summary>
    /// MFCT and MFMT are the last branches tested in both methods. A new constant needs a matching
    /// branch in each method; without them FromName returns Unknown for it and FromCommand returns
    /// null.
    /// </summary>
    public const string MFCT = "MFCT";

    public const string MFMT = "MFMT";

    #endregion

    #region Static Methods

    /// <summary>
    /// Resolves command text to an FtpCommand by upper-casing it and walking a chain of ordinal
    /// comparisons, where the first branch that matches wins. Null, empty and unrecognised text all
    /// give FtpCommand.Unknown rather than an exception. Leading or trailing spaces are not
    /// trimmed, so " LIST" comes back as Unknown.
    /// </summary>
    public static FtpCommand FromName(string name)
    {
      // Assigned on every path below, so the single return at the end always has a value.
      FtpCommand command;
    
      // Checked first because calling ToUpperInvariant on a null reference would throw. Empty text
      // falls to the same Unknown result.
      if (!string.IsNullOrEmpty(name))
      {
        // Invariant upper-casing makes "list", "List" and "LIST" equal. It also avoids
        // culture-specific case rules, under which an i can become a dotted capital and break
        // matches such as "quit".
        name = name.ToUpperInvariant();
    
        // string.Equals with two strings is an ordinal, case-sensitive comparison, which is why
        // the input was upper-cased first. No two branches test the same text, so the order only
        // affects how many comparisons run. ABOR matches after one; MFMT matches only after every
        // earlier branch has failed.
        if (string.Equals(name, FtpCommandNames.ABOR))
        {
          command = FtpCommand.ABOR;
        }
        else if (string.Equals(name, FtpCommandNames.ACCT))
        {
          command = FtpCommand.ACCT;
        }
        else if (string.Equals(name, FtpCommandNames.ADAT))
        {
          command = FtpCommand.ADAT;
        }
        else if (string.Equals(name, FtpCommandNames.ALLO))
        {
          command = FtpCommand.ALLO;
        }
        else if (string.Equals(name, FtpCommandNames.APPE))
        {
          command = FtpCommand.APPE;
        }
        else if (string.Equals(name, FtpCommandNames.AUTH))
        {
          command = FtpCommand.AUTH;
        }
        else if (string.Equals(name, FtpCommandNames.CCC))
        {
          command = FtpCommand.CCC;
        }
        else if (string.Equals(name, FtpCommandNames.CDUP))
        {
          command = FtpCommand.CDUP;
        }
        else if (string.Equals(name, FtpCommandNames.CONF))
        {
          command = FtpCommand.CONF;
        }
        else if (string.Equals(name, FtpCommandNames.CWD) || string.Equals(name, "CD"))
        {
          command = FtpCommand.CWD;
        }
        else if (string.Equals(name, FtpCommandNames.DELE) || string.Equals(name, "DELETE"))
        {
          command = FtpCommand.DELE;
        }
        else if (string.Equals(name, FtpCommandNames.ENC))
        {
          command = FtpCommand.ENC;
        }
        else if (string.Equals(name, FtpCommandNames.EPRT))
        {
          command = FtpCommand.EPRT;
        }
        else if (string.Equals(name, FtpCommandNames.EPSV))
        {
          command = FtpCommand.EPSV;
        }
        else if (string.Equals(name, FtpCommandNames.FEAT))
        {
          command = FtpCommand.FEAT;
        }
        else if (string.Equals(name, FtpCommandNames.HELP))
        {
          command = FtpCommand.HELP;
        }
        else if (string.Equals(name, FtpCommandNames.HOST))
        {
          command = FtpCommand.HOST;
        }
        else if (string.Equals(name, FtpCommandNames.LANG))
        {
          command = FtpCommand.LANG;
        }
        else if (string.Equals(name, FtpCommandNames.LIST) || string.Equals(name, "LS") || string.Equals(name, "DIR"))
        {
          command = FtpCommand.LIST;
        }
        else if (string.Equals(name, FtpCommandNames.LPRT))
        {
          command = FtpCommand.LPRT;
        }
        else if (string.Equals(name, FtpCommandNames.LPSV))
        {
          command = FtpCommand.LPSV;
        }
        else if (string.Equals(name, FtpCommandNames.MDTM))
        {
          command = FtpCommand.MDTM;
        }
        else if (string.Equals(name, FtpCommandNames.MIC))
        {
          command = FtpCommand.MIC;
        }
        else if (string.Equals(name, FtpCommandNames.MKD) || string.Equals(name, "MKDIR"))
        {
          command = FtpCommand.MKD;
        }
        else if (string.Equals(name, FtpCommandNames.MLSD))
        {
          command = FtpCommand.MLSD;
        }
        else if (string.Equals(name, FtpCommandNames.MLST))
        {
          command = FtpCommand.MLST;
        }
        else if (string.Equals(name, FtpCommandNames.MODE))
        {
          command = FtpCommand.MODE;
        }
        else if (string.Equals(name, FtpCommandNames.NLST))
        {
          command = FtpCommand.NLST;
        }
        else if (string.Equals(name, FtpCommandNames.NOOP))
        {
          command = FtpCommand.NOOP;
        }
        else if (string.Equals(name, FtpCommandNames.OPTS))
        {
          command = FtpCommand.OPTS;
        }
        else if (string.Equals(name, FtpCommandNames.PASS))
        {
          command = FtpCommand.PASS;
        }
        else if (string.Equals(name, FtpCommandNames.PASV))
        {
          command = FtpCommand.PASV;
        }
        else if (string.Equals(name, FtpCommandNames.PBSZ))
        {
          command = FtpCommand.PBSZ;
        }
        else if (string.Equals(name, FtpCommandNames.PORT))
        {
          command = FtpCommand.PORT;
        }
        else if (string.Equals(name, FtpCommandNames.PROT))
        {
          command = FtpCommand.PROT;
        }
        else if (string.Equals(name, FtpCommandNames.PWD))
        {
          command = FtpCommand.PWD;
        }
        else if (string.Equals(name, FtpCommandNames.QUIT) || string.Equals(name, "CLOSE") || string.Equals(name, "DISCONNECT"))
        {
          command = FtpCommand.QUIT;
        }
        else if (string.Equals(name, FtpCommandNames.REIN))
        {
          command = FtpCommand.REIN;
        }
        else if (string.Equals(name, FtpCommandNames.REST))
        {
          command = FtpCommand.REST;
        }
        else if (string.Equals(name, FtpCommandNames.RETR) || string.Equals(name, "GET") || string.Equals(name, "RECV"))
        {
          command = FtpCommand.RETR;
        }
        else if (string.Equals(name, FtpCommandNames.RMD) || string.Equals(name, "RMDIR"))
        {
          command = FtpCommand.RMD;
        }
        else if (string.Equals(name, FtpCommandNames.RNFR))
        {
          command = FtpCommand.RNFR;
        }
        else if (string.Equals(name, FtpCommandNames.RNTO))
        {
          command = FtpCommand.RNTO;
        }
        else if (string.Equals(name, FtpCommandNames.SITE))
        {
          command = FtpCommand.SITE;
        }
        else if (string.Equals(name, FtpCommandNames.SIZE))
        {
          command = FtpCommand.SIZE;
        }
        else if (string.Equals(name, FtpCommandNames.SMNT))
        {
          command = FtpCommand.SMNT;
        }
        else if (string.Equals(name, FtpCommandNames.STAT))
        {
          command = FtpCommand.STAT;
        }
        else if (string.Equals(name, FtpCommandNames.STOR) || string.Equals(name, "SEND") || string.Equals(name, "PUT"))
        {
          command = FtpCommand.STOR;
        }
        else if (string.Equals(name, FtpCommandNames.STOU))
        {
          command = FtpCommand.STOU;
        }
        else if (string.Equals(name, FtpCommandNames.STRU))
        {
          command = FtpCommand.STRU;
        }
        else if (string.Equals(name, FtpCommandNames.SYST))
        {
          command = FtpCommand.SYST;
        }
        else if (string.Equals(name, FtpCommandNames.TYPE))
        {
          command = FtpCommand.TYPE;
        }
        else if (string.Equals(name, FtpCommandNames.USER))
        {
          command = FtpCommand.USER;
        }
        else if (string.Equals(name, FtpCommandNames.XCUP))
        {
          command = FtpCommand.XCUP;
        }
        else if (string.Equals(name, FtpCommandNames.XMKD))
        {
          command = FtpCommand.XMKD;
        }
        else if (string.Equals(name, FtpCommandNames.XPWD))
        {
          command = FtpCommand.XPWD;
        }
        else if (string.Equals(name, FtpCommandNames.XRCP))
        {
          command = FtpCommand.XRCP;
        }
        else if (string.Equals(name, FtpCommandNames.XRMD))
        {
          command = FtpCommand.XRMD;
        }
        else if (string.Equals(name, FtpCommandNames.XRSQ))
        {
          command = FtpCommand.XRSQ;
        }
        else if (string.Equals(name, FtpCommandNames.XSEM))
        {
          command = FtpCommand.XSEM;
        }
        else if (string.Equals(name, FtpCommandNames.XSEN))
        {
          command = FtpCommand.XSEN;
        }
        else if (string.Equals(name, FtpCommandNames.MFCT))
        {
          command = FtpCommand.MFCT;
        }
        else if (string.Equals(name, FtpCommandNames.MFMT))
        {
          command = FtpCommand.MFMT;
        }
        else
        {
          // Non-empty text that matched no branch, such as "FOO" or "RETR " with a trailing space.
          command = FtpCommand.Unknown;
        }
      }
      else
      {
        // Null or empty input.
        command = FtpCommand.Unknown;
      }
    
      return command;
    }

    /// <summary>
    /// Returns the canonical upper-case command word for an enum member by testing it against each
    /// member in turn. Aliases are never produced. Any member without a branch here,
    /// FtpCommand.Unknown included, yields null, so callers receive null rather than an exception.
    /// </summary>
    public static string FromCommand(FtpCommand command)
    {
      // Set on every branch, including the final null fallback.
      string commandName;
    
      // Enum equality compares the underlying values. An integer cast to FtpCommand that matches
      // no branch also reaches the null result.
      if (command == FtpCommand.ABOR)
      {
        commandName = FtpCommandNames.ABOR;
      }
      else if (command == FtpCommand.ACCT)
      {
        commandName = FtpCommandNames.ACCT;
      }
      else if (command == FtpCommand.ADAT)
      {
        commandName = FtpCommandNames.ADAT;
      }
      else if (command == FtpCommand.ALLO)
      {
        commandName = FtpCommandNames.ALLO;
      }
      else if (command == FtpCommand.APPE)
      {
        commandName = FtpCommandNames.APPE;
      }
      else if (command == FtpCommand.AUTH)
      {
        commandName = FtpCommandNames.AUTH;
      }
      else if (command == FtpCommand.CCC)
      {
        commandName = FtpCommandNames.CCC;
      }
      else if (command == FtpCommand.CDUP)
      {
        commandName = FtpCommandNames.CDUP;
      }
      else if (command == FtpCommand.CONF)
      {
        commandName = FtpCommandNames.CONF;
      }
      else if (command == FtpCommand.CWD)
      {
        commandName = FtpCommandNames.CWD;
      }
      else if (command == FtpCommand.DELE)
      {
        commandName = FtpCommandNames.DELE;
      }
      else if (command == FtpCommand.ENC)
      {
        commandName = FtpCommandNames.ENC;
      }
      else if (command == FtpCommand.EPRT)
      {
        commandName = FtpCommandNames.EPRT;
      }
      else if (command == FtpCommand.EPSV)
      {
        commandName = FtpCommandNames.EPSV;
      }
      else if (command == FtpCommand.FEAT)
      {
        commandName = FtpCommandNames.FEAT;
      }
      else if (command == FtpCommand.HELP)
      {
        commandName = FtpCommandNames.HELP;
      }
      else if (command == FtpCommand.HOST)
      {
        commandName = FtpCommandNames.HOST;
      }
      else if (command == FtpCommand.LANG)
      {
        commandName = FtpCommandNames.LANG;
      }
      else if (command == FtpCommand.LIST)
      {
        commandName = FtpCommandNames.LIST;
      }
      else if (command == FtpCommand.LPRT)
      {
        commandName = FtpCommandNames.LPRT;
      }
      else if (command == FtpCommand.LPSV)
      {
        commandName = FtpCommandNames.LPSV;
      }
      else if (command == FtpCommand.MDTM)
      {
        commandName = FtpCommandNames.MDTM;
      }
      else if (command == FtpCommand.MIC)
      {
        commandName = FtpCommandNames.MIC;
      }
      else if (command == FtpCommand.MKD)
      {
        commandName = FtpCommandNames.MKD;
      }
      else if (command == FtpCommand.MLSD)
      {
        commandName = FtpCommandNames.MLSD;
      }
      else if (command == FtpCommand.MLST)
      {
        commandName = FtpCommandNames.MLST;
      }
      else if (command == FtpCommand.MODE)
      {
        commandName = FtpCommandNames.MODE;
      }
      else if (command == FtpCommand.NLST)
      {
        commandName = FtpCommandNames.NLST;
      }
      else if (command == FtpCommand.NOOP)
      {
        commandName = FtpCommandNames.NOOP;
      }
      else if (command == FtpCommand.OPTS)
      {
        commandName = FtpCommandNames.OPTS;
      }
      else if (command == FtpCommand.PASS)
      {
        commandName = FtpCommandNames.PASS;
      }
      else if (command == FtpCommand.PASV)
      {
        commandName = FtpCommandNames.PASV;
      }
      else if (command == FtpCommand.PBSZ)
      {
        commandName = FtpCommandNames.PBSZ;
      }
      else if (command == FtpCommand.PORT)
      {
        commandName = FtpCommandNames.PORT;
      }
      else if (command == FtpCommand.PROT)
      {
        commandName = FtpCommandNames.PROT;
      }
      else if (command == FtpCommand.PWD)
      {
        commandName = FtpCommandNames.PWD;
      }
      else if (command == FtpCommand.QUIT)
      {
        commandName = FtpCommandNames.QUIT;
      }
      else if (command == FtpCommand.REIN)
      {
        commandName = FtpCommandNames.REIN;
      }
      else if (command == FtpCommand.REST)
      {
        commandName = FtpCommandNames.REST;
      }
      else if (command == FtpCommand.RETR)
      {
        commandName = FtpCommandNames.RETR;
      }
      else if (command == FtpCommand.RMD)
      {
        commandName = FtpCommandNames.RMD;
      }
      else if (command == FtpCommand.RNFR)
      {
        commandName = FtpCommandNames.RNFR;
      }
      else if (command == FtpCommand.RNTO)
      {
        commandName = FtpCommandNames.RNTO;
      }
      else if (command == FtpCommand.SITE)
      {
        commandName = FtpCommandNames.SITE;
      }
      else if (command == FtpCommand.SIZE)
      {
        commandName = FtpCommandNames.SIZE;
      }
      else if (command == FtpCommand.SMNT)
      {
        commandName = FtpCommandNames.SMNT;
      }
      else if (command == FtpCommand.STAT)
      {
        commandName = FtpCommandNames.STAT;
      }
      else if (command == FtpCommand.STOR)
      {
        commandName = FtpCommandNames.STOR;
      }
      else if (command == FtpCommand.STOU)
      {
        commandName = FtpCommandNames.STOU;
      }
      else if (command == FtpCommand.STRU)
      {
        commandName = FtpCommandNames.STRU;
      }
      else if (command == FtpCommand.SYST)
      {
        commandName = FtpCommandNames.SYST;
      }
      else if (command == FtpCommand.TYPE)
      {
        commandName = FtpCommandNames.TYPE;
      }
      else if (command == FtpCommand.USER)
      {
        commandName = FtpCommandNames.USER;
      }
      else if (command == FtpCommand.XCUP)
      {
        commandName = FtpCommandNames.XCUP;
      }
      else if (command == FtpCommand.XMKD)
      {
        commandName = FtpCommandNames.XMKD;
      }
      else if (command == FtpCommand.XPWD)
      {
        commandName = FtpCommandNames.XPWD;
      }
      else if (command == FtpCommand.XRCP)
      {
        commandName = FtpCommandNames.XRCP;
      }
      else if (command == FtpCommand.XRMD)
      {
        commandName = FtpCommandNames.XRMD;
      }
      else if (command == FtpCommand.XRSQ)
      {
        commandName = FtpCommandNames.XRSQ;
      }
      else if (command == FtpCommand.XSEM)
      {
        commandName = FtpCommandNames.XSEM;
      }
      else if (command == FtpCommand.XSEN)
      {
        commandName = FtpCommandNames.XSEN;
      }
      else if (command == FtpCommand.MFCT)
      {
        commandName = FtpCommandNames.MFCT;
      }
      else if (command == FtpCommand.MFMT)
      {
        commandName = FtpCommandNames.MFMT;
      }
      else
      {
        // Reached for Unknown and for any value without a branch above.
        commandName = null;
      }
    
      return commandName;
    }

    #endregion
  }
}
