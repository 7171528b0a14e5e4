using System;

namespace Cyotek.Web.Crawler
{
  public sealed class DefaultUriTransformationService : IUriTransformationService
  {
    #region Fields

    private readonly IExpressionService _expressionService;

    /// <summary>
    /// Project host, set only when the prefix mode is not Ignore.
    /// </summary>
    private string _host;

    /// <summary>
    /// Resolved mode; after Initialize it is never Auto.
    /// </summary>
    private PrefixMode _prefixMode;

    private WebCrawlerProject _settings;

    #endregion

    #region Constructors

    public DefaultUriTransformationService()
      : this(new DefaultExpressionService())
    {
    }

    public DefaultUriTransformationService(IExpressionService expressionService)
    {
      _expressionService = expressionService;
    }

    #endregion

    #region Methods

    private Uri AddPrefix(Uri uri)
    {
      return UriHelpers.CreateUri(new DefaultPortlessUriBuilder(uri) { Host = _host });
    }

    private Uri CleanUri(Uri value)
    {
      PrefixMode prefixMode = _prefixMode;

      switch (prefixMode)
      {
        case PrefixMode.Add:
          if (!value.IsPrefixed() && string.Equals("www." + value.Host, _host, StringComparison.OrdinalIgnoreCase))
          {
            value = this.AddPrefix(value);
          }

          break;

        case PrefixMode.Remove:

          if (value.IsPrefixed() && string.Equals(value.Host, "www." + _host, StringComparison.OrdinalIgnoreCase))
          {
            value = this.RemovePrefix(value);
          }

          break;
      }

      return value;
    }

    private Uri RemovePrefix(Uri uri)
    {
      return UriHelpers.CreateUri(new DefaultPortlessUriBuilder(uri) { Host = _host });
    }

    #endregion

    #region IUriTransformationService

    public void Initialize(WebCrawlerProject settings)
    {
      _settings = settings;
      this._prefixMode = _settings.PrefixMode;

      // Auto follows the project URI: a prefixed project host means links are given the prefix,
      // and an unprefixed one means it is removed.
      if (this._prefixMode == PrefixMode.Auto)
      {
        if (UriHelpers.CreateUri(settings.Uri).IsPrefixed())
        {
          this._prefixMode = PrefixMode.Add;
        }
        else
        {
          this._prefixMode = PrefixMode.Remove;
        }
      }

      if (this._prefixMode != PrefixMode.Ignore)
      {
        this._host = UriHelpers.CreateUri(_settings.Uri).Host;
      }
    }

    public Uri Transform(Uri uri)
    {
      string pattern = _settings.Uri;
      string replacement;
      string rawUri;
      int i;
      Uri cleanUri;

      cleanUri = uri;
      i = 0;
      rawUri = uri.ToRawString();
      replacement = rawUri;

      // Aliases are applied in list order, and each output feeds the next, together with the
      // project URI, to the expression service.
      while (i < _settings.DomainAliases.Count)
      {
        replacement = _expressionService.Replace(_settings.DomainAliases[i], replacement, pattern);
        ++i;
      }

      // The URI is rebuilt only when the aliases changed the raw string; if the result is not a
      // valid absolute URI, cleanUri is left null.
      if (!rawUri.Matches(replacement))
      {
        if (Uri.TryCreate(replacement, UriKind.Absolute, out cleanUri))
        {
          if (cleanUri.AbsolutePath.StartsWith("/"))
          {
            DefaultPortlessUriBuilder builder;

            builder = new DefaultPortlessUriBuilder(cleanUri);
            builder.Path = builder.Path.Substring(1);
            cleanUri = UriHelpers.CreateUri(builder);
          }
        }
      }

      if (_prefixMode == PrefixMode.Add || _prefixMode == PrefixMode.Remove)
      {
        if (cleanUri.IsHttpOrHttps())
        {
          cleanUri = this.CleanUri(cleanUri);
        }
      }

      if (cleanUri != null)
      {
        // The raw-string checks skip building a UrlBuilder when there is no '#' or '?' to remove.
        if (this._settings.RemoveFragments && cleanUri.OriginalString.Contains('#') ||
            this._settings.StripQueryString && cleanUri.OriginalString.Contains('?'))
        {
          UrlBuilder builder;

          builder = new UrlBuilder(cleanUri.ToRawString());

          if (this._settings.RemoveFragments && !string.IsNullOrEmpty(builder.Fragment))
          {
            builder.Fragment = null;
          }

          if (this._settings.StripQueryString && !string.IsNullOrEmpty(builder.Query))
          {
            builder.Query = null;
          }

          cleanUri = builder.ToUri();
        }
      }

      return cleanUri;
    }

    #endregion
  }
}
