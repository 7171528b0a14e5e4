using System;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.Web.WebView2.Core;
using Microsoft.Web.WebView2.WinForms;

namespace Cyotek.Web.Crawler.Embedded
{
  [global::System.CLSCompliant(false)]
  public class CachedWebViewEnvironment
  {
    #region Constants

    private static readonly SemaphoreSlim _semaphore;

    #endregion

    #region Static Fields

    private static CachedWebViewEnvironment _current;

    #endregion

    #region Instance Fields

    private CoreWebView2Environment _environment;
    private string _environmentFolderName;

    private CoreWebView2EnvironmentOptions _environmentOptions;

    #endregion

    #region Static Properties

    // We're going to follow the singleton pattern for convenience, but there's nothing stopping you
    // from not using it
    public static CachedWebViewEnvironment Current
    {
      get => _current;
      set => _current = value;
    }

    #endregion

    #region Properties

    public CoreWebView2Environment Environment
    {
      get => _environment;
      set => _environment = value;
    }

    // You can specify a folder name for where the cached web resources are stored. If none is set,
    // a folder named after the application in the temporary directory is used
    public string EnvironmentFolderName
    {
      get => _environmentFolderName;
      set => _environmentFolderName = value;
    }

    // You can specify options for ex. a proxy server for initializing the CoreWebview2Environment.
    public CoreWebView2EnvironmentOptions EnvironmentOptions
    {
      get => _environmentOptions;
      set => _environmentOptions = value;
    }

    #endregion

    #region Constructors

    static CachedWebViewEnvironment()
    {
      _semaphore = new SemaphoreSlim(1, 1);
      _current = new CachedWebViewEnvironment();
    }

    public CachedWebViewEnvironment() { }

    #endregion

    #region Methods

    // Creates the shared environment on first use and initializes the given
    // WebView2 control with it.
    public async Task InitializeWebViewEnvironment(WebView2 webBrowser, CoreWebView2Environment environment = null)
    {
      try
      {
        // An environment passed by the caller takes precedence over the cached one and is never
        // stored.
        if (environment == null)
        {
          environment = this.Environment;
        }

        if (environment == null)
        {
          // The semaphore is static, so creation is serialized across every instance. Count 1 and
          // max 1 make it behave as an async lock.
          await _semaphore.WaitAsync();

          try
          {
            if (string.IsNullOrEmpty(this.EnvironmentFolderName))
            {
              // With an entry assembly of C:\Apps\Crawler.exe, this gives the temp path plus
              // "Crawler" followed by the looked-up suffix.
              this.EnvironmentFolderName = Path.Combine(Path.GetTempPath(), Path.GetFileNameWithoutExtension(Assembly.GetEntryAssembly().Location) + ResourceStrings.Lookup(10421));
            }

            environment = await CoreWebView2Environment.CreateAsync(null, this.EnvironmentFolderName, this.EnvironmentOptions);
            // Caching the environment here lets later calls skip creation and share it.
            this.Environment = environment;
          }
          finally
          {
            // Released in finally so a failed CreateAsync cannot leave the lock held and block
            // every later call.
            _semaphore.Release();
          }
        }

        await webBrowser.EnsureCoreWebView2Async(environment);
      }
      catch (Exception ex)
      {
        // Every failure is wrapped, including one from a caller-supplied environment. In that case
        // the folder name in the message may be null.
        throw new WebViewInitializationException(ResourceStrings.Lookup(10549) + this.EnvironmentFolderName, ex);
      }
    }

    #endregion
  }
}
