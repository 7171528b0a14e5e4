/*
 * Sends a UTF-8 body as a JSON-typed POST with a transport version header, and passes the HTTP
 * response to a callback, in blocking and awaitable forms. Each call builds the request, writes
 * the body, reads the response (taking it from the WebException when the server answers with an
 * error code), runs the callback, then disposes the response. The Execute methods capture the
 * status and body text into an ApiResponse, and return a shared InternalServerError placeholder
 * when no response is read. IsSuccessStatus only reports whether the status was 200.
 */
using System;
using System.IO;
using System.Net;
using System.Text;
using System.Threading.Tasks;

namespace Cyotek
{
  /// <summary>
  /// Functionality for fetching data from online services using REST.
  /// </summary>
  internal sealed class HttpTransport
  {
    #region Constants

    private const string BodyType = "application/json";

    private const string TransportVersion = "1";

    private const string TransportVersionKey = "X-Transport-Version";

    #endregion Constants

    #region Static Fields

    /// <summary>
    /// One shared instance is safe to hand to every caller because its fields are readonly and it
    /// has no setters.
    /// </summary>
    private static readonly ApiResponse EmptyResponse = new ApiResponse();

    #endregion Static Fields

    #region Static Methods

    public static ApiResponse Execute(string url, string payload)
    {
      ApiResponse result = EmptyResponse;

      // The ApiResponse must be built inside the callback, because SendRequest disposes the
      // response right after the callback returns; if no response is read, result stays the
      // placeholder.
      SendRequest(url, payload, response => result = new ApiResponse(response));

      return result;
    }

    public static void SendRequest(string url, string payload, Action<HttpWebResponse> callback)
    {
      HttpWebRequest request = GetRequest(url);

      WritePayload(request, payload);

      if (request != null)
      {
        HttpWebResponse response = GetResponse(request);

        if (response != null)
        {
          // Dispose follows the callback, so anything the callback keeps must not read from the
          // response later.
          callback(response);

          response.Dispose();
        }
      }
    }

    public static async Task SendRequestAsync(string url, string payload, Action<HttpWebResponse> callback)
    {
      HttpWebRequest request = GetRequest(url);

      await WritePayloadAsync(request, payload);

      if (request != null)
      {
        HttpWebResponse response = await GetResponseAsync(request);

        if (response != null)
        {
          callback(response);

          response.Dispose();
        }
      }
    }

    public static async Task<ApiResponse> ExecuteAsync(string url, string payload)
    {
      ApiResponse result = EmptyResponse;

      // result is read only after the await finishes, so the callback has already run if it was
      // going to.
      await SendRequestAsync(url, payload, response => result = new ApiResponse(response));

      return result;
    }

    /// <summary>
    /// Issues a POST request and checks the HTTP code returned.
    /// </summary>
    /// <param name="url">URL to send the POST request to.</param>
    /// <param name="payload">Plain text to send in the body of the request.</param>
    /// <returns>True if the code returned for the POST response is 200.</returns>
    public static bool IsSuccessStatus(string url, string payload)
    {
      bool result = false;

      // Error codes also arrive here through the WebException path, so false covers both non-200
      // statuses and the case where no response was read.
      SendRequest(url, payload, response => result = response.StatusCode == HttpStatusCode.OK);

      return result;
    }

    private static HttpWebRequest GetRequest(string url)
    {
      HttpWebRequest request  = (HttpWebRequest)WebRequest.Create(url);

      request.ContentType = BodyType;
      // Asks for the connection to be closed after this request instead of kept open for reuse.
      request.KeepAlive   = false;
      request.Method      = "POST";
      request.Headers.Add(TransportVersionKey, TransportVersion);

      return request;
    }

    private static HttpWebResponse GetResponse(WebRequest request)
    {
      try
      {
        return (HttpWebResponse)request.GetResponse();
      }
      catch (WebException ex)
      {
        // A protocol error such as 404 or 500 carries the server's response, which is returned so
        // callers see the real status. When the exception has no response, null is returned and
        // callers skip their callback.
        return (HttpWebResponse)ex.Response;
      }
    }

    private static async Task<HttpWebResponse> GetResponseAsync(WebRequest request)
    {
      try
      {
        return (HttpWebResponse)await request.GetResponseAsync();
      }
      catch (WebException ex)
      {
        return (HttpWebResponse)ex.Response;
      }
    }

    private static void WritePayload(WebRequest request, string payload)
    {
      byte[] bytes = Encoding.UTF8.GetBytes(payload);

      // ContentLength counts bytes, not characters, and is set before the request stream is
      // opened. For example, "é" is one character but two UTF-8 bytes, giving a length of 2.
      request.ContentLength = bytes.Length;

      using (Stream requestStream = request.GetRequestStream())
      {
        requestStream.Write(bytes, 0, bytes.Length);
      }
    }

    private static async Task WritePayloadAsync(WebRequest request, string payload)
    {
      byte[] bytes = Encoding.UTF8.GetBytes(payload);

      request.ContentLength = bytes.Length;

      using (Stream requestStream = await request.GetRequestStreamAsync())
      {
        await requestStream.WriteAsync(bytes, 0, bytes.Length);
      }
    }

    #endregion Static Methods

    #region Nested Types

    public sealed class ApiResponse
    {
      #region Instance Fields

      private readonly string _body;

      private readonly HttpStatusCode _statusCode;

      #endregion Instance Fields

      #region Constructors

      internal ApiResponse()
      {
        // Used only for the placeholder; Body stays null.
        this._statusCode = HttpStatusCode.InternalServerError;
      }

      internal ApiResponse(HttpWebResponse response)
      {
        this._statusCode = response.StatusCode;

        using (Stream responseStream = response.GetResponseStream())
        {
          // When there is no stream, Body remains null instead of an empty string.
          if (responseStream != null)
          {
            using (StreamReader reader = new StreamReader(responseStream))
            {
              this._body = reader.ReadToEnd();
            }
          }
        }
      }

      #endregion Constructors

      #region Properties

      public string Body
      {
        get { return this._body; }
      }

      public HttpStatusCode StatusCode
      {
        get { return this._statusCode; }
      }

      public bool IsSuccess
      {
        // Only 200 counts as success, so 201 or 204 give false.
        get { return this._statusCode == HttpStatusCode.OK; }
      }

      #endregion Properties
    }

    #endregion Nested Types
  }
}
