/*
 * Maps numeric HTTP status codes to reason phrases. A static constructor builds a jagged table
 * once, indexed by the hundreds digit and then by the remainder, and GetStatusDescription looks a
 * code up in it, returning null for any code the table does not cover.
 */
using System;

namespace Cyotek.Net.Http
{
  internal static class StatusDescriptions
  {
    #region Fields

    /// <summary>
    /// Row 0 is left null and never read, since only codes 100 to 599 are looked up; rows 1 to 5
    /// hold the 1xx to 5xx phrases.
    /// </summary>
    private static readonly string[][] _descriptions;

    #endregion

    #region Constructors

    static StatusDescriptions()
    {
      String[][] array;
      String[] clientErrors;
      String[] serverErrors;

      array = new String[6][];

      array[1] = new String[]
                   {
                     "Continue",
                     "Switching Protocols",
                     "Processing"
                   };
      array[2] = new String[]
                   {
                     "OK",
                     "Created",
                     "Accepted",
                     "Non-Authoritative Information",
                     "No Content",
                     "Reset Content",
                     "Partial Content",
                     "Multi-Status"
                   };
      // The null slot at index 6 makes 306 return null, while 307 still finds its phrase.
      array[3] = new String[]
                   {
                     "Multiple Choices",
                     "Moved Permanently",
                     "Found",
                     "See Other",
                     "Not Modified",
                     "Use Proxy",
                     null,
                     "Temporary Redirect"
                   };

      // Sized 52 so slot 51 can hold 451; unassigned slots such as 20, 21 and 25 give null for
      // 420, 421 and 425, and 452 upward falls past the end.
      clientErrors = new String[52];
      clientErrors[0] = "Bad Request";
      clientErrors[1] = "Unauthorized";
      clientErrors[2] = "Payment Required";
      clientErrors[3] = "Forbidden";
      clientErrors[4] = "Not Found";
      clientErrors[5] = "Method Not Allowed";
      clientErrors[6] = "Not Acceptable";
      clientErrors[7] = "Proxy Authentication Required";
      clientErrors[8] = "Request Timeout";
      clientErrors[9] = "Conflict";
      clientErrors[10] = "Gone";
      clientErrors[11] = "Length Required";
      clientErrors[12] = "Precondition Failed";
      clientErrors[13] = "Request Entity Too Large";
      clientErrors[14] = "Request-URI Too Long";
      clientErrors[15] = "Unsupported Media Type";
      clientErrors[16] = "Requested Range Not Satisfiable";
      clientErrors[17] = "Expectation Failed";
      clientErrors[18] = "I'm a teapot";
      clientErrors[19] = "Client Error";
      clientErrors[22] = "Unprocessable Entity";
      clientErrors[23] = "Locked";
      clientErrors[24] = "Failed Dependency";
      clientErrors[26] = "Upgrade Required";
      clientErrors[28] = "Precondition Required";
      clientErrors[29] = "Too Many Requests";
      clientErrors[31] = "Request Header Fields Too Large";
      clientErrors[51] = "Client Error";
      array[4] = clientErrors;

      // Sized 21 so slot 20 can hold 520; 506 and 512 to 519 have no phrase and give null.
      serverErrors = new String[21];
      serverErrors[0] = "Internal Server Error";
      serverErrors[1] = "Not Implemented";
      serverErrors[2] = "Bad Gateway";
      serverErrors[3] = "Service Unavailable";
      serverErrors[4] = "Gateway Timeout";
      serverErrors[5] = "HTTP Version Not Supported";
      serverErrors[7] = "Insufficient Storage";
      serverErrors[8] = "Loop Detected";
      serverErrors[9] = "Bandwidth Limit Exceeded";
      serverErrors[10] = "Not Extended";
      serverErrors[11] = "Network Authentication Required";
      serverErrors[20] = "Server Error";
      array[5] = serverErrors;

      _descriptions = array;
    }

    #endregion

    #region Methods

    /// <summary>
    /// Splits the code into row and slot, e.g. 404 gives category 4 and code 4, so "Not Found"; 208
    /// gives slot 8, past the end of the 2xx row, so null; codes outside 100 to 599, such as 99 or
    /// 600, return null without touching the table.
    /// </summary>
    internal static String GetStatusDescription(Int32 statusCode)
    {
      String result;

      result = null;

      if (statusCode >= 100 && statusCode < 600)
      {
        Int32 category;
        Int32 code;

        category = statusCode / 100;
        code = statusCode % 100;

        if (code < _descriptions[category].Length)
        {
          result = _descriptions[category][code];
        }
      }

      return result;
    }

    #endregion
  }
}
