/*
 * Loads a saved crawler project from an NBT document into a new project object of type T. It works
 * through a file name, then a stream, then a root compound. The compound overload reads the scalar
 * settings, picking legacy tag layouts by the stored version number. It then fills each collection
 * through the virtual per-item readers and applies version upgrades to older projects. For link
 * maps older than version 126, links refer to each other by GUIDs. These are gathered into the
 * instance dictionaries while links are read, and AssignTempCollection turns them into Sid
 * references once every link has its new Id.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Cyotek.Collections;
using Cyotek.Data.Nbt;
using Cyotek.Net.Http;

namespace Cyotek.Web.Crawler.Serialization
{
  /// <summary>
  /// Generic over the project type, so a derived reader fixes T. IsValidProject compares the
  /// document name against T's full name, and the new() constraint lets Read(TagCompound) create
  /// the target instance.
  /// </summary>
  public abstract class WebCrawlerProjectReader<T>
    where T : WebCrawlerProject, new()
  {
    #region Constructors

    /// <summary>
    /// Creates the five empty lookup maps that carry GUID-to-Sid translation state from
    /// ReadLinkInfo to AssignTempCollection during a read.
    /// </summary>
    protected WebCrawlerProjectReader()
    {
      this._oldRedirectTempIds = new Dictionary<Sid, Guid>();
      this._newTempIds = new Dictionary<Guid, Sid>();
      this._oldInTempMap = new Dictionary<Sid, Guid[]>();
      this._oldOutTempMap = new Dictionary<Sid, Guid[]>();
      this._oldCanonicalTempIds = new Dictionary<Sid, Guid>();
    }

    #endregion

    #region Methods

    /// <summary>
    /// Reads a project from the specified file name.
    /// </summary>
    /// <param name="fileName">Name of the file to read.</param>
    public virtual T Read(string fileName)
    {
      // An empty string is rejected the same way as null, with ArgumentNullException.
      if (string.IsNullOrEmpty(fileName))
      {
        throw new ArgumentNullException(nameof(fileName));
      }

      if (!File.Exists(fileName))
      {
        throw new FileNotFoundException(string.Format(Resources.Exceptions_FileNotFound, fileName), fileName);
      }

      // Rejects a file whose NBT document name is not typeof(T).FullName before the file is opened
      // for reading, so a project saved for another project type fails with ArgumentException.
      if (!this.IsValidProject(fileName))
      {
        throw new ArgumentException(Resources.Exceptions_ProjectVersion, nameof(fileName));
      }

      // The file stream is opened here and disposed when the stream overload returns.
      using (Stream stream = File.OpenRead(fileName))
      {
        return this.Read(stream);
      }
    }

    /// <summary>
    /// Loads the whole NBT document and hands its root to the compound overload. This method does
    /// not dispose the stream it is given.
    /// </summary>
    public virtual T Read(Stream stream)
    {
      if (stream == null)
      {
        throw new ArgumentNullException(nameof(stream));
      }

      NbtDocument document;
      TagCompound root;

      document = NbtDocument.LoadDocument(stream);
      root = document.DocumentRoot;

      return this.Read(root);
    }

    /// <summary>
    /// Builds a fresh T and fills it entirely from the compound. Scalar settings are read first,
    /// then the collections (including the link map), then limits and custom settings.
    /// RunVersionUpgrades runs last so that upgrade steps see fully loaded rules and links.
    /// </summary>
    public virtual T Read(TagCompound container)
    {
      T settings;

      settings = new T();

      // The lock is held for the whole load. Its pending-update flag is reset just before
      // disposal, a pattern each nested reader below repeats on its own object.
      using (IDeferredObservable locker = settings.LockUpdates())
      {
        TagCompound projectContainer;

        Uri baseUri;

        // Version and last-saved time can live either directly on the root or inside a
        // property-bag child compound. Every other setting is still read from the root container.
        projectContainer = container.Contains(NbtWebCrawlerProject.VersionTag) ? container : container.GetCompound(NbtWebCrawlerProject.PropertyBagTag);

        if (projectContainer == null)
        {
          // Reached only when the root has no version tag and no property-bag compound either.
          throw new InvalidDataException(Resources.Exceptions_ProjectInvalidOrCorrupt);
        }

        // This version number selects the legacy layouts below: crawl mode before 109, encoding
        // flags before 110, browser mode before 140, path-segment default before 133, and link IDs
        // before 126.
        int version = projectContainer.GetIntValue(NbtWebCrawlerProject.VersionTag);

        settings.Version = version;
        settings.LastSaved = projectContainer.GetDateTimeValue(NbtWebCrawlerProject.LastSavedTag);

        // Uri must be set before GetBaseUri is called further down, since additional roots and
        // link URIs are resolved against it.
        settings.Uri = container.ReadString(NbtWebCrawlerProject.UriTag);

        if (container.Value.Contains(NbtWebCrawlerProject.LastCrawledTag))
        {
          settings.LastCrawled = container.GetDateTimeValue(NbtWebCrawlerProject.LastCrawledTag);
        }

        if (container.Value.Contains(NbtWebCrawlerProject.DurationTag))
        {
          settings.Duration = TimeSpan.FromTicks(container.GetLongValue(NbtWebCrawlerProject.DurationTag));
        }

        // Before version 109 the mode was a boolean: true gives EntireWebsite, false gives
        // SinglePage. From 109 onward the enum is stored as an int under its own tag.
        settings.CrawlMode = version < 109 ? container.GetBooleanValue(NbtWebCrawlerProject.EntireSiteTag) ? CrawlMode.EntireWebsite : CrawlMode.SinglePage : (CrawlMode)container.GetIntValue(NbtWebCrawlerProject.CrawlModeTag);
        // When the tag is absent the source falls back to Collection. When it is present,
        // Collection is also passed as the default to the int read.
        settings.AdditionalUriSource = container.Value.Contains(NbtWebCrawlerProject.AdditionalUriSourceTag) ? (UriListSource)container.GetIntValue(NbtWebCrawlerProject.AdditionalUriSourceTag, (int)UriListSource.Collection) : UriListSource.Collection;

        // Before version 110 two separate booleans are OR-ed into the flags enum. For example,
        // both true yields Deflate | GZip, and both false yields None.
        if (version < 110)
        {
          ContentEncoding encoding = ContentEncoding.None;

          if (container.GetBooleanValue(NbtWebCrawlerProject.DeflateEnabledTag))
          {
            encoding |= ContentEncoding.Deflate;
          }

          if (container.GetBooleanValue(NbtWebCrawlerProject.GZipEnabledTag))
          {
            encoding |= ContentEncoding.GZip;
          }

          settings.ContentEncoding = encoding;
        }
        else
        {
          settings.ContentEncoding = (ContentEncoding)container.GetIntValue(NbtWebCrawlerProject.ContentEncodingTag);
        }

        if (version < 140)
        {
          // Legacy projects stored only a boolean. True maps to HonorRobots and false maps to
          // Ignore.
          settings.EmbeddedBrowserMode = container.GetBooleanValue(NbtWebCrawlerProject.HonorMetaNoIndexTag) ? EmbeddedBrowserMode.HonorRobots : EmbeddedBrowserMode.Ignore;
        }
        else
        {
          settings.EmbeddedBrowserMode = (EmbeddedBrowserMode)container.GetIntValue(NbtWebCrawlerProject.EmbeddedBrowserModeTag);
        }

        settings.PrefixMode = (PrefixMode)container.GetIntValue(NbtWebCrawlerProject.PrefixModeTag);
        settings.InclusionMode = (InclusionMode)container.GetIntValue(NbtWebCrawlerProject.InclusionModeTag);
        settings.KeepAlive = container.GetBooleanValue(NbtWebCrawlerProject.KeepAliveTag);
        settings.DoNotAskForPasswords = container.GetBooleanValue(NbtWebCrawlerProject.DoNotAskForPasswordsTag);
        settings.SaveFolder = container.ReadString(NbtWebCrawlerProject.SaveFolderTag);
        settings.HonorCanonicalUris = container.GetBooleanValue(NbtWebCrawlerProject.HonorCanonicalUrisTag);
        settings.EmptySaveFolderBeforeCrawl = container.GetBooleanValue(NbtWebCrawlerProject.ClearSaveFolderTag);
        settings.CreateFolderForDomain = container.GetBooleanValue(NbtWebCrawlerProject.CreateFolderForDomainTag);
        settings.FlattenWebsiteDirectories = container.GetBooleanValue(NbtWebCrawlerProject.FlattenWebsiteDirectoriesTag);
        settings.RemapExtensions = (RemapExtensionsMode)container.GetIntValue(NbtWebCrawlerProject.RemapExtensionsTag);
        settings.OriginReport = (OriginReportOption)container.GetIntValue(NbtWebCrawlerProject.OriginReportTag);
        settings.UpdateLocalTimestamps = container.GetBooleanValue(NbtWebCrawlerProject.UpdateLocalTimestampsTag);
        settings.RemoveFragments = container.GetBooleanValue(NbtWebCrawlerProject.RemoveFragmentsTag);
        // Stored as a single byte rather than an int, then cast to the flags enum.
        settings.FollowRedirects = (FollowModes)container.GetByteValue(NbtWebCrawlerProject.FollowRedirectsTag);
        // 25 is passed as the default chain length to the int read.
        settings.MaximumRedirectChainLinks = container.GetIntValue(NbtWebCrawlerProject.MaximumRedirectChainLinksTag, 25);
        settings.DisableUriRemapping = container.GetBooleanValue(NbtWebCrawlerProject.DisableUriRemappingTag);
        settings.UseAlternateDirectoryCharacter = container.GetBooleanValue(NbtWebCrawlerProject.UseAlternateDirectoryCharacterTag);
        settings.BufferSize = container.GetIntValue(NbtWebCrawlerProject.BufferSizeTag);
        settings.CrawlAboveRoot = container.GetBooleanValue(NbtWebCrawlerProject.AllowDangerousUriTag);
        settings.ScanIndex = container.GetIntValue(NbtWebCrawlerProject.ScanIndexTag);
        settings.SaveLinkMap = container.GetBooleanValue(NbtWebCrawlerProject.SaveLinkMapTag);
        settings.ClearLinkMapBeforeAnalyze = container.GetBooleanValue(NbtWebCrawlerProject.ClearLinkMapBeforeAnalyzeTag);
        settings.SaveHeaders = container.GetBooleanValue(NbtWebCrawlerProject.SaveHeadersTag);
        settings.StripQueryString = container.GetBooleanValue(NbtWebCrawlerProject.StripQueryStringTag);
        settings.UseHeaderChecking = container.GetBooleanValue(NbtWebCrawlerProject.EnableHeaderCheckingTag);
        settings.UseDefaultUserAgent = container.GetBooleanValue(NbtWebCrawlerProject.AllowSpoofingTag);
        settings.UserAgent = container.ReadString(NbtWebCrawlerProject.UserAgentTag);
        // Passes true as the default, unlike most boolean reads here, which use the
        // single-argument overload.
        settings.AlwaysRequestLatestVersion = container.GetBooleanValue(NbtWebCrawlerProject.AlwaysRequestLatestVersionTag, defaultValue: true);
        settings.ShowExcludedItems = container.GetBooleanValue(NbtWebCrawlerProject.InteractiveReportTag);
        settings.AcceptLanguage = container.ReadString(NbtWebCrawlerProject.AcceptLanguageTag);
        settings.AcceptContentTypes = container.ReadString(NbtWebCrawlerProject.AcceptContentTypesTag);
        settings.IgnoreSslErrors = container.GetBooleanValue(NbtWebCrawlerProject.IgnoreSslErrorsTag);
        settings.LimitMode = (LimitMode)container.GetIntValue(NbtWebCrawlerProject.LimitModeTag);
        settings.RequestsPerSecondLimit = container.GetIntValue(NbtWebCrawlerProject.RequestsPerSecondTag);
        settings.RequestsPerMinuteLimit = container.GetIntValue(NbtWebCrawlerProject.RequestsPerMinuteTag);
        settings.EnforceLimitChecks = container.GetBooleanValue(NbtWebCrawlerProject.EnforceLimitChecksTag);
        settings.ExtractDataUris = container.GetBooleanValue(NbtWebCrawlerProject.InlineCssTag);
        settings.SecurityProtocol = (HttpSecurityProtocol)container.GetIntValue(NbtWebCrawlerProject.SecurityProtocolTag);
        settings.MaxDepthBehavior = (MaxDepthBehavior)container.GetIntValue(NbtWebCrawlerProject.MaxDepthBehaviorTag);
        settings.UseExternalLogin = container.GetBooleanValue(NbtWebCrawlerProject.UseExternalLoginTag);
        settings.KeepOriginalExtension = container.GetBooleanValue(NbtWebCrawlerProject.CreateFriendlyFilementagesTag);
        settings.UseQueryStringInLocalFileName = container.GetBooleanValue(NbtWebCrawlerProject.AppendQueryStringMd5Tag);
        settings.UseRecycleBin = container.GetBooleanValue(NbtWebCrawlerProject.DeleteToRecycleBinTag);
        settings.UriValidated = container.GetBooleanValue(NbtWebCrawlerProject.UriValidatedTag);
        settings.AdditionalUriSourceFile = container.GetStringValue(NbtWebCrawlerProject.AdditionalUriSourceFileTag);
        // Projects older than 133 always get true here. Later versions use the stored flag.
        settings.RemoveEmptyPathSegments = version < 133 || container.GetBooleanValue(NbtWebCrawlerProject.RemoveEmptyPathSegmentsTag);
        settings.ForceHttps = (ForceHttpsOption)container.GetIntValue(NbtWebCrawlerProject.ForceHttpsTag);
        settings.IgnoreCase = container.GetBooleanValue(NbtWebCrawlerProject.IgnoreCaseTag);
        settings.CookieJarInputFileName = container.ReadString(NbtWebCrawlerProject.CookieJarInputFileNameTag);
        settings.CookieJarOutputFileName = container.ReadString(NbtWebCrawlerProject.CookieJarOutputFileNameTag);
        settings.DiscardSessionCookies = container.GetBooleanValue(NbtWebCrawlerProject.DiscardSessionCookiesTag);
        // True is passed as the default for the unknown-encoding setting.
        settings.IgnoreUnknownContentEncoding = container.GetBooleanValue(NbtWebCrawlerProject.IgnoreUnknownEncodingTag, true);
        settings.MaximumDistanceAppliesToAll = container.GetBooleanValue(NbtWebCrawlerProject.MaximumDistanceAppliesToAllTag);
        settings.RequestTimeout = container.GetIntValue(NbtWebCrawlerProject.RequestTimeoutTag);

        // Computed after all scalar settings are assigned. The lambda captures it so that relative
        // root entries such as "/blog/" are combined with the project's base URI.
        baseUri = settings.GetBaseUri();
        this.ReadTagCollection(container, NbtWebCrawlerProject.AdditionalRootTag, settings.AdditionalRootUris, (TagString x) => UriHelpers.CombineUri(baseUri, x.Value));

        // This and the following string-list reads each clear the target collection first, so a
        // missing tag leaves that collection empty rather than keeping earlier contents.
        this.ReadTagCollection(container, NbtWebCrawlerProject.CookiesTag, settings.Cookies);
        #region Domain and Domain Alias Exclusion

        this.ReadTagCollection(container, NbtWebCrawlerProject.AdditionalHostsTag, settings.AdditionalHosts);
        this.ReadTagCollection(container, NbtWebCrawlerProject.ForceHttpsDomains, settings.ForceHttpsDomains);

        #endregion

        #region URL Exclusion Rules

        this.ReadTagCollection(container, NbtWebCrawlerProject.HtmlExclusionsTag, settings.HtmlCrawlExpressions);
        this.ReadTagCollection(container, NbtWebCrawlerProject.DefaultDocumentTag, settings.DefaultDocuments);
        this.ReadTagCollection(container, NbtWebCrawlerProject.DomainAliasTag, settings.DomainAliases);
        this.ReadTagCollection(container, NbtWebCrawlerProject.ExcludedFiletypesTag, settings.ExcludedContentTypes);
        this.ReadTagCollection(container, NbtWebCrawlerProject.IncludedFileTypesTag, settings.IncludedContentTypes);
        // Status codes are stored as integer tags, so the generic overload is used with a
        // converter that unwraps TagInt.Value.
        this.ReadTagCollection(container, NbtWebCrawlerProject.CancelationStatusCodesTag, settings.CancelationStatusCodes, (TagInt x) => x.Value);
        this.ReadTagCollection(container, NbtWebCrawlerProject.RemapExclusionsTag, settings.RemapExclusions);

        #endregion

        #region Collection Properties

        // Proxy settings are left unchanged when the proxy compound is absent. Every collection
        // reader below clears its target first.
        this.ReadProxySettings(settings.Proxy, container);
        this.ReadAuthenticationCredentials(settings.AuthenticationCredentials, container);
        this.ReadForms(settings.Forms, container);
        this.ReadRules(settings.Rules, container);
        // The project itself is passed along so each link reader can check project.Version to
        // choose between Sid IDs and legacy GUID IDs.
        this.ReadLinkInfoCollection(settings, settings.LinkMap, container);
        this.ReadUriStringTransformCollection(settings.UriTransforms, container);
        this.ReadCustomHeaders(settings.CustomHeaders, container);
        this.ReadDataCollection(settings.UserData, container);

        #endregion

        #region Numeric Limits

        // A missing limit compound resets the existing limit object instead of leaving its
        // previous values.
        this.ReadLimitCheck(container, NbtWebCrawlerProject.MaximumFilesTag, settings.MaximumFiles);
        this.ReadLimitCheck(container, NbtWebCrawlerProject.MinimumFileSizeTag, settings.MinimumFileSize);
        this.ReadLimitCheck(container, NbtWebCrawlerProject.MaximumFileSizeTag, settings.MaximumFileSize);
        this.ReadLimitCheck(container, NbtWebCrawlerProject.MaximumDepthTag, settings.ScanDepth);
        this.ReadLimitCheck(container, NbtWebCrawlerProject.MaximumDistanceTag, settings.MaximumDistance);

        #endregion

        #region 1.1+ Settings

        // Child compounds under this tag are converted to name-keyed dictionaries and handed to
        // the project's ApplyCustomSettings.
        this.ReadTemporaryIdCollection(settings, container.GetCompound(NbtWebCrawlerProject.OldTempIdsTag));

        #endregion

        // version upgrade
        this.RunVersionUpgrades(settings);

        // cleanup
        locker.IsUpdatePending = false;
      }

      // Cleared after the lock block has ended, so the freshly loaded project starts out not dirty
      // despite all the assignments above.
      settings.IsDirty = false;
      return settings;
    }

    /// <summary>
    /// Fills Uri, user name and password from string tags inside the credential's own update lock.
    /// </summary>
    public virtual void ReadAuthenticationCredential(AuthenticationCredential credential, TagCompound container)
    {
      using (IDeferredObservable locker = credential.LockUpdates())
      {
        credential.Uri = container.ReadString(NbtWebCrawlerProject.UriTag);
        credential.UserName = container.ReadString(NbtWebCrawlerProject.UsernameTag);
        credential.Password = container.ReadString(NbtWebCrawlerProject.PasswordTag);

        // cleanup
        locker.IsUpdatePending = false;
      }
    }

    /// <summary>
    /// Reads an AuthenticationCredentialCollection from the specified tag.
    /// </summary>
    /// <param name="credentials">An object to read into.</param>
    /// <param name="parent">A property bag tag to read the object from.</param>
    public virtual void ReadAuthenticationCredentials(AuthenticationCredentialCollection credentials, TagCompound parent)
    {
      TagList list;

      // A missing list still results in the collection being cleared.
      list = parent.GetList(NbtWebCrawlerProject.AuthenticationsTag);

      using (IDeferredObservable locker = credentials.LockUpdates())
      {
        AuthenticationCredentialCollection temp = credentials;
        temp.Clear();

        if (list != null)
        {
          // Cast throws InvalidCastException if any list element is not a compound.
          foreach (TagCompound tag in list.Value.Cast<TagCompound>())
          {
            AuthenticationCredential credential;

            credential = new AuthenticationCredential();

            this.ReadAuthenticationCredential(credential, tag);

            temp.Add(credential);
          }
        }

        locker.IsUpdatePending = false;
      }
    }

    /// <summary>
    /// Shared base step for headers, forms, rules and string transforms. It sets Id, Enabled and
    /// Uri under the item's own lock, which is released before the caller sets its specific fields.
    /// </summary>
    public virtual void ReadConfigurationItem(ConfigurationItem item, TagCompound container)
    {
      using (IDeferredObservable locker = item.LockUpdates())
      {
        item.Id = container.GetGuidValue(NbtWebCrawlerProject.IdTag);
        item.Enabled = container.GetBooleanValue(NbtWebCrawlerProject.EnabledTag);
        item.Uri = container.ReadString(NbtWebCrawlerProject.UriTag);

        // cleanup
        locker.IsUpdatePending = false;
      }
    }

    public virtual void ReadCustomHeader(CustomHeader header, TagCompound container)
    {
      this.ReadConfigurationItem(header, container);
      header.Name = container.ReadString(NbtWebCrawlerProject.NameTag);
      // A missing value becomes an empty string rather than null. The name is assigned as read.
      header.Value = container.ReadString(NbtWebCrawlerProject.ValueTag) ?? string.Empty;
    }

    public virtual void ReadCustomHeaders(CustomHeaderCollection headers, TagCompound parent)
    {
      TagList list;

      list = parent.GetList(NbtWebCrawlerProject.HeadersTag);

      using (IDeferredObservable locker = headers.LockUpdates())
      {
        CustomHeaderCollection temp = headers;
        temp.Clear();

        if (list != null)
        {
          foreach (TagCompound tag in list.Value.Cast<TagCompound>())
          {
            CustomHeader header;

            header = new CustomHeader();

            this.ReadCustomHeader(header, tag);

            temp.Add(header);
          }
        }

        locker.IsUpdatePending = false;
      }
    }

    /// <summary>
    /// Each child of the compound must be a TagString, and its tag name becomes the key. The
    /// collection is cleared even when the compound is missing.
    /// </summary>
    public virtual void ReadDataCollection(DataCollection items, TagCompound parent, string key)
    {
      TagCompound compound;

      compound = parent.GetCompound(key);

      items.Clear();

      if (compound != null)
      {
        foreach (TagString data in compound.Value.Cast<TagString>())
        {
          items.Add(data.Name, data.Value);
        }
      }
    }

    /// <summary>
    /// Uses the custom-variables tag as the key.
    /// </summary>
    public virtual void ReadDataCollection(DataCollection items, TagCompound parent)
    {
      this.ReadDataCollection(items, parent, NbtWebCrawlerProject.CustomVariablesTag);
    }

    public virtual void ReadForm(Form form, TagCompound container)
    {
      TagList parameters;

      // Runs before this method's own lock is taken, since ReadConfigurationItem locks and unlocks
      // the form by itself.
      this.ReadConfigurationItem(form, container);

      using (IDeferredObservable locker = form.LockUpdates())
      {
        form.Method = container.ReadString(NbtWebCrawlerProject.MethodTag);
        form.QueryPath = container.ReadString(NbtWebCrawlerProject.QueryTag);
        form.Name = container.ReadString(NbtWebCrawlerProject.NameTag);
        form.OriginalUri = container.ReadString(NbtWebCrawlerProject.OriginalUriTag);
        // Parameters are replaced, not merged. Each list entry is a compound holding a name tag
        // and a value tag.
        form.Parameters.Clear();
        parameters = container.GetList(NbtWebCrawlerProject.ParametersTag);

        if (parameters != null)
        {
          foreach (TagCompound item in parameters.Value.Cast<TagCompound>())
          {
            form.Parameters.Add(item.ReadString(NbtWebCrawlerProject.NameTag), item.ReadString(NbtWebCrawlerProject.ValueTag));
          }
        }

        form.MergeValues = container.GetBooleanValue(NbtWebCrawlerProject.MergeValuesTag);

        // cleanup
        locker.IsUpdatePending = false;
      }
    }

    public virtual void ReadForms(FormCollection forms, TagCompound parent)
    {
      TagList list;

      list = parent.GetList(NbtWebCrawlerProject.FormsTag);

      using (IDeferredObservable locker = forms.LockUpdates())
      {
        FormCollection temp = forms;
        temp.Clear();

        if (list != null)
        {
          foreach (TagCompound item in list.Value.Cast<TagCompound>())
          {
            Form form;

            form = new Form();

            this.ReadForm(form, item);
            temp.Add(form);
          }
        }

        locker.IsUpdatePending = false;
      }
    }

    /// <summary>
    /// Reads Enabled and Value from the limit's compound under the limit's own lock.
    /// </summary>
    public virtual void ReadLimitInfo(LimitInfo limitInfo, TagCompound container)
    {
      using (IDeferredObservable locker = limitInfo.LockUpdates())
      {
        limitInfo.Enabled = container.GetBooleanValue(NbtWebCrawlerProject.EnabledTag);
        limitInfo.Value = container.GetIntValue(NbtWebCrawlerProject.ValueTag);

        // cleanup
        locker.IsUpdatePending = false;
      }
    }

    /// <summary>
    /// Restores one link. Its owning collection must already be set, because the base URI and base
    /// folder come from link.Owner.Settings. From version 126, IDs and link references are stored
    /// as integer Sids. Older links get a fresh Id from the project's link map, and their GUID
    /// references are queued for AssignTempCollection.
    /// </summary>
    public virtual void ReadLinkInfo(T project, LinkInfo link, TagCompound container)
    {
      WebCrawlerProject settings;
      using (IDeferredObservable locker = link.LockUpdates())
      {
        Uri temp;
        string uri;

        settings = link.Owner?.Settings;
        temp = settings?.GetBaseUri();
        uri = container.ReadString(NbtWebCrawlerProject.UriTag);

        if (project.Version >= 126)
        {
          link.Id = new Sid(container.GetIntValue(NbtWebCrawlerProject.IdTag));
          link.RedirectsToId = new Sid(container.GetIntValue(NbtWebCrawlerProject.RedirectUriIdTag));
          link.CanonicalId = new Sid(container.GetIntValue(NbtWebCrawlerProject.CanonicalUriIdTag));
          this.ReadIdMapCollection(link, container.GetList(NbtWebCrawlerProject.IncomingLinksTag), (l, p) => l.SetIncomingLinkIds(p));
          this.ReadIdMapCollection(link, container.GetList(NbtWebCrawlerProject.OutgoingLinksTag), (l, p) => l.SetOutgoingLinkIds(p));
        }
        else
        {
          link.Id = project.LinkMap.GetNextId();
          // Old GUID references cannot be resolved yet, because target links later in the list
          // have no Id yet.
          ReadIdMappings(link, container);
        }

        // With a base URI, a non-empty stored value is combined with it, for example base plus
        // "page.html", and an empty value yields the base with its document removed. Without an
        // owner base URI, the stored string is turned into a URI on its own.
        link.Uri = temp != null ? !string.IsNullOrEmpty(uri) ? UriHelpers.CombineUri(temp, uri) : UriHelpers.RemoveDocument(temp) : UriHelpers.CreateUri(uri);
        link.HttpStatus = (System.Net.HttpStatusCode)container.GetIntValue(NbtWebCrawlerProject.HttpStatusCodeTag);
        link.Source = (UriSource)container.GetIntValue(NbtWebCrawlerProject.TypeTag);
        link.Excluded = container.GetBooleanValue(NbtWebCrawlerProject.ExcludedTag);
        link.ContentLength = container.GetLongValue(NbtWebCrawlerProject.ContentLengthTag);
        link.IsExternal = container.GetBooleanValue(NbtWebCrawlerProject.IsExternalTag);
        link.Duration = TimeSpan.FromTicks(container.GetLongValue(NbtWebCrawlerProject.DurationTag));
        link.SourceTag = (HtmlTag)container.GetIntValue(NbtWebCrawlerProject.SourceTagTag);
        link.ContentType = container.ReadString(NbtWebCrawlerProject.ContentTypeTag);
        link.Relationship = (HostRelationship)container.GetIntValue(NbtWebCrawlerProject.HostRelationshipTag);
        link.SkipReason = (SkipReason)container.GetIntValue(NbtWebCrawlerProject.SkipReasonTag);
        // Stays null when the tag is absent rather than taking a default date.
        link.LastDownloaded = container.Contains(NbtWebCrawlerProject.LastDownloadedTag) ? (DateTime?)container.GetDateTimeValue(NbtWebCrawlerProject.LastDownloadedTag) : null;

        link.ETag = container.ReadString(NbtWebCrawlerProject.ETagTag);
        link.FirstSeenScanIndex = container.GetIntValue(NbtWebCrawlerProject.FirstSeenScanIndexTag);
        link.LastModified = container.ReadString(NbtWebCrawlerProject.LastModifiedTag);
        link.ScanIndex = container.GetIntValue(NbtWebCrawlerProject.ScanIndexTag);

        link.LocalFileName = container.ReadString(NbtWebCrawlerProject.LocalFileTag);
        // Stored local names are relative. They are made absolute against the project's base
        // folder only when settings are available and the name is non-empty.
        if (settings != null)
        {
          if (!string.IsNullOrEmpty(link.LocalFileName))
          {
            link.LocalFileName = Cyotek.IO.Path.GetAbsolutePath(settings.GetBaseFolder(), link.LocalFileName);
          }
        }
        link.LastDownloadedScanIndex = container.GetIntValue(NbtWebCrawlerProject.LastDownloadedScanIndexTag);

        link.DocumentTitle = container.ReadString(NbtWebCrawlerProject.DocumentTitleTag);
        link.Distance = container.GetIntValue(NbtWebCrawlerProject.DistanceTag);
        link.ErrorText = container.ReadString(NbtWebCrawlerProject.ErrorTag);
        link.Description = container.ReadString(NbtWebCrawlerProject.DescriptionTag);

        // Header compounds are optional. When they are absent or empty, the setter is not called.
        this.ReadStringCollection(link, container.GetCompound(NbtWebCrawlerProject.RequestHeadersTag), (l, p) => l.SetRequestHeaders(p));
        this.ReadStringCollection(link, container.GetCompound(NbtWebCrawlerProject.ResponseHeadersTag), (l, p) => l.SetResponseHeaders(p));

        // cleanup
        locker.IsUpdatePending = false;
      }
    }

    /// <summary>
    /// Clears the map, then reads each compound into a new link whose Owner is set before
    /// ReadLinkInfo runs, so the link can reach the project settings.
    /// </summary>
    public virtual void ReadLinkInfoCollection(T project, LinkInfoCollection links, TagCompound parent)
    {
      TagList list;

      list = parent.GetList(NbtWebCrawlerProject.LinksTag);

      using (IDeferredObservable locker = links.LockUpdates())
      {
        LinkInfoCollection temp = links;
        temp.Clear();

        if (list != null)
        {
          foreach (TagCompound item in list.Value.Cast<TagCompound>())
          {
            LinkInfo link;

            link = new LinkInfo
            {
              Owner = links
            };

            this.ReadLinkInfo(project, link, item);

            links.Add(link);
          }
        }

        // cleanup
        locker.IsUpdatePending = false;
      }
    }

    /// <summary>
    /// The target is locked only when it is observable. A null lock is allowed by using, and the
    /// pending flag is reset only when a lock was taken.
    /// </summary>
    public virtual void ReadProxySettings(IProxySettings proxySettings, TagCompound parent)
    {
      TagCompound container = parent.GetCompound(NbtWebCrawlerProject.ProxyTag);

      if (container != null)
      {
        using (IDeferredObservable locker = proxySettings is IObservableObject observable ? observable.LockUpdates() : null)
        {
          TagCompound tagCompound = container;
          IProxySettings proxySettings1 = proxySettings;

          // ReadProperties fills the proxy object from the proxy compound.
          tagCompound.ReadProperties(proxySettings1);

          // cleanup
          if (locker != null)
          {
            locker.IsUpdatePending = false;
          }
        }
      }
    }

    /// <summary>
    /// Sets the base configuration fields first, then pattern, options and component under the
    /// rule's own lock.
    /// </summary>
    public virtual void ReadRule(Rule rule, TagCompound container)
    {
      this.ReadConfigurationItem(rule, container);

      using (IDeferredObservable locker = rule.LockUpdates())
      {
        rule.Pattern = container.ReadString(NbtWebCrawlerProject.PatternTag);
        rule.Options = (RuleOption)container.GetIntValue(NbtWebCrawlerProject.OptionsTag);
        rule.Component = (RuleComponent)container.GetIntValue(NbtWebCrawlerProject.ComponentTag);

        locker.IsUpdatePending = false;
      }
    }

    /// <summary>
    /// Reads a RuleCollection from the specified tag.
    /// </summary>
    /// <param name="rules">An object to read into.</param>
    /// <param name="parent">A property bag tag to read the object from.</param>
    public virtual void ReadRules(RuleCollection rules, TagCompound parent)
    {
      TagList list;

      // A missing list leaves the rule collection empty.
      list = parent.GetList(NbtWebCrawlerProject.RulesTag);

      using (IDeferredObservable locker = rules.LockUpdates())
      {
        RuleCollection temp = rules;

        temp.Clear();

        if (list != null)
        {
          foreach (TagCompound item in list.Value.Cast<TagCompound>())
          {
            Rule rule;

            rule = new Rule();

            this.ReadRule(rule, item);

            temp.Add(rule);
          }
        }

        locker.IsUpdatePending = false;
      }
    }

    /// <summary>
    /// Null pattern or replacement strings are stored as empty strings.
    /// </summary>
    public virtual void ReadStringTransform(StringTransform item, TagCompound container)
    {
      this.ReadConfigurationItem(item, container);
      item.Pattern = container.ReadString(NbtWebCrawlerProject.PatternTag) ?? string.Empty;
      item.Replacement = container.ReadString(NbtWebCrawlerProject.ReplacementTag) ?? string.Empty;
    }

    /// <summary>
    /// Keyed by the caller so the same reader can fill different transform collections. The target
    /// is always cleared first.
    /// </summary>
    public virtual void ReadStringTransformCollection(StringTransformCollection items, TagCompound parent, string key)
    {
      TagList list;

      list = parent.GetList(key);

      using (IDeferredObservable locker = items.LockUpdates())
      {
        StringTransformCollection temp = items;
        temp.Clear();

        if (list != null)
        {
          foreach (TagCompound item in list.Value.Cast<TagCompound>())
          {
            StringTransform data;

            data = new StringTransform();
            this.ReadStringTransform(data, item);
            temp.Add(data);
          }
        }

        locker.IsUpdatePending = false;
      }
    }

    /// <summary>
    /// Reads URI transforms from their dedicated tag.
    /// </summary>
    public virtual void ReadUriStringTransformCollection(UriStringTransformCollection items, TagCompound parent)
    {
      this.ReadStringTransformCollection(items, parent, NbtWebCrawlerProject.UriTransformsTag);
    }

    /// <summary>
    /// Runs any version upgrades.
    /// </summary>
    /// <param name="project">The project.</param>
    public virtual void RunVersionUpgrades(T project)
    {
      // Steps are ordered from newest to oldest, each guarded by an early return. An older project
      // therefore falls through every later step too. For example, version 120 gets IgnoreCase,
      // rule components, link relationships and GUID resolution, then stops at the 114 check.
      int version;

      version = project.Version;

      if (version >= 136)
      {
        return;
      }

      // if the version is prior to this version the setting was always assumed to be ignore case
      // so we need to retain the behavior
      project.IgnoreCase = true;

      if (project.Version >= 129)
      {
        return;
      }

      // Runs for versions below 129.
      this.UpdateRuleComponents(project);

      if (project.Version >= 127)
      {
        return;
      }

      // Runs for versions below 127.
      this.UpdateLinkRelationships(project);

      if (project.Version >= 126)
      {
        return;
      }

      // Runs for versions below 126, the same versions whose links filled the GUID maps in
      // ReadIdMappings.
      this.AssignTempCollection(project);

      if (project.Version >= 114)
      {
        return;
      }

      // Versions below 114 get matching switched on for every rule.
      for (int i = 0; i < project.Rules.Count; i++)
      {
        project.Rules[i].Options |= RuleOption.EnableMatching;
      }

      if (project.Version >= 112)
      {
        return;
      }

      // the location property is not stored but set when the link map is filled,
      // since we loaded the settings prior to setting the link map, we need to set
      // isexternal on the file

      foreach (LinkInfo item in project.LinkMap)
      {
        item.IsExternal = project.IsExternalUri(item.Uri);
      }

      // For example, version 110 also gets PrefixMode.Both here. Only versions below 102 also have
      // the transformation flag stripped.
      if (project.Version < 111)
      {
        project.PrefixMode = PrefixMode.Both;

        if (project.Version < 102)
        {
          foreach (Rule rule in project.Rules.Where(x => (x.Options & RuleOption.HonorTransformationTextReplacementSettings) != 0))
          {
            // XOR clears the flag here, because the Where filter only yields rules that have it
            // set.
            rule.Options ^= RuleOption.HonorTransformationTextReplacementSettings;
          }
        }
      }
    }

    /// <summary>
    /// Virtual so that derived readers can accept other document names.
    /// </summary>
    protected virtual bool IsValidProject(string fileName)
    {
      return NbtDocument.GetDocumentName(fileName) == typeof(T).FullName;
    }

    /// <summary>
    /// Resolves the queued GUID references of pre-126 links into Sids. Every GUID referenced must
    /// have been registered by some link in the same map, otherwise the _newTempIds indexer throws
    /// KeyNotFoundException.
    /// </summary>
    private void AssignTempCollection(T project)
    {
      foreach (LinkInfo link in project.LinkMap)
      {
        Sid[] sids;
        Sid[] sids2;

        sids = ProcessLinkMap(link.Id, this._oldInTempMap);
        sids2 = ProcessLinkMap(link.Id, this._oldOutTempMap);

        // ProcessLinkMap returns null when a link had no queued list, and in that case the link's
        // existing IDs are kept.
        if (sids != null)
        {
          link.SetIncomingLinkIds(sids);
        }

        if (sids2 != null)
        {
          link.SetOutgoingLinkIds(sids2);
        }

        if (this._oldCanonicalTempIds.TryGetValue(link.Id, out Guid guid))
        {
          link.CanonicalId = this._newTempIds[guid];
        }

        if (this._oldRedirectTempIds.TryGetValue(link.Id, out guid))
        {
          link.RedirectsToId = this._newTempIds[guid];
        }
      }
    }

    /// <summary>
    /// Recomputes each link's relationship against the project base. Links are left as loaded when
    /// there is no base URI.
    /// </summary>
    private void UpdateLinkRelationships(T project)
    {
      Uri baseUri;

      baseUri = project.GetBaseUri();

      if (baseUri != null)
      {
        foreach (LinkInfo link in project.LinkMap)
        {
          link.Relationship = UriHelpers.RelationshipTo(link.Uri, baseUri);
        }
      }
    }

    private void UpdateRuleComponents(T project)
    {
      // For older rules this flag meant "also match scheme and host". It is converted into
      // component flags and then removed.
      const RuleOption OLD_RULE_FLAG = RuleOption.MatchTextToUriPath;

      RuleCollection rules;

      rules = project.Rules;

      for (int i = 0; i < rules.Count; i++)
      {
        Rule rule;
        RuleComponent component;

        rule = rules[i];

        // Every rule gets byte-array and path matching. A rule that carried the old flag ends up
        // with ByteArray | UriPath | UriScheme | UriHost, and the flag is cleared from its
        // options.
        component = RuleComponent.ByteArray | RuleComponent.UriPath;

        if ((rule.Options & OLD_RULE_FLAG) != 0)
        {
          component |= RuleComponent.UriScheme | RuleComponent.UriHost;
          rule.Options &= ~OLD_RULE_FLAG;
        }

        rule.Component = component;
      }
    }

    /// <summary>
    /// Converts a list of TagInt values into Sids and passes them to the setter. A null or empty
    /// list skips the setter entirely.
    /// </summary>
    private void ReadIdMapCollection(LinkInfo link, TagList guidList, Action<LinkInfo, Sid[]> action)
    {
      if (guidList != null)
      {
        int count;

        count = guidList.Count;

        if (count != 0)
        {
          Sid[] ids;

          ids = new Sid[guidList.Count];

          for (int j = 0; j < ids.Length; j++)
          {
            ids[j] = new Sid(((TagInt)guidList.Value[j]).Value);
          }

          action(link, ids);
        }
      }
    }

    /// <summary>
    /// Each child of the compound must be a TagString. Its name and value become one HttpHeader, in
    /// tag order.
    /// </summary>
    private void ReadStringCollection(LinkInfo link, TagCompound collectionNode, Action<LinkInfo, HttpHeader[]> assignList)
    {
      if (collectionNode != null && collectionNode.Count > 0)
      {
        TagDictionary items = collectionNode.Value;
        HttpHeader[] array = new HttpHeader[items.Count];

        for (int i = 0; i < array.Length; i++)
        {
          TagString node;

          node = (TagString)items[i];
          array[i] = new HttpHeader(node.Name, node.Value);
        }

        assignList(link, array);
      }
    }

    /// <summary>
    /// Fills a string filter list in tag order. Each element must be a TagString, otherwise the
    /// cast throws.
    /// </summary>
    private void ReadTagCollection(TagCompound parent, string key, FilterCollection items)
    {
      TagList list;

      list = parent.GetList(key);

      if (list == null)
      {
        items.Clear();
      }
      else
      {
        TagCollection localItems;
        localItems = list.Value;

        items.Clear();

        for (int i = 0; i < localItems.Count; i++)
        {
          items.Add(((TagString)localItems[i]).Value);
        }
      }
    }

    /// <summary>
    /// T1 is the expected tag type of each element and converter maps it to the collection's item
    /// type. A wrongly typed element throws InvalidCastException.
    /// </summary>
    private void ReadTagCollection<T0, T1>(TagCompound parent, string key, ObservableCollection<T0> items, Func<T1, T0> converter)
      where T1 : Tag
    {
      TagList list;

      list = parent.GetList(key);

      if (list == null)
      {
        items.Clear();
      }
      else
      {
        TagCollection localItems;
        localItems = list.Value;

        items.Clear();

        for (int i = 0; i < localItems.Count; i++)
        {
          items.Add(converter((T1)localItems[i]));
        }
      }
    }

    /// <summary>
    /// Nothing is applied when the compound is missing or has no children.
    /// </summary>
    private void ReadTemporaryIdCollection(T settings, TagCompound parent)
    {
      if (parent != null && parent.Count > 0)
      {
        settings.ApplyCustomSettings(ConvertTempContainerToDictionary(parent));
      }
    }

    private static Dictionary<string, Dictionary<string, object>> ConvertTempContainerToDictionary(TagCompound parent)
    {
      Dictionary<string, Dictionary<string, object>> data;
      // Keys ignore case, so two child compounds whose names differ only by case make Add throw
      // ArgumentException.
      data = new Dictionary<string, Dictionary<string, object>>(StringComparer.OrdinalIgnoreCase);

      foreach (Tag item in parent.Value)
      {
        // Children that are not compounds are skipped.
        if (item is TagCompound container)
        {
          Dictionary<string, object> itemData;

          itemData = container.ToDictionary();

          data.Add(item.Name, itemData);
        }
      }

      return data;
    }

    /// <summary>
    /// Called only for links older than version 126, after item.Id is assigned. It registers this
    /// link's old GUID against its new Sid, and records the GUIDs it points to for later
    /// translation.
    /// </summary>
    private void ReadIdMappings(LinkInfo item, TagCompound container)
    {
      this._newTempIds.Add(container.GetGuidValue(NbtWebCrawlerProject.OldLinkIdTag), item.Id);
      this.ReadTemporaryIdLookup(item, container.GetGuidValue(NbtWebCrawlerProject.OldIncomingLinkIdTag), this._oldCanonicalTempIds);
      this.ReadTemporaryIdLookup(item, container.GetGuidValue(NbtWebCrawlerProject.OldRedirectUriIdTag), this._oldRedirectTempIds);
      this.ReadTemporaryIdsCollection(item, container.GetList(NbtWebCrawlerProject.OldIncomingLinksTag), this._oldInTempMap);
      this.ReadTemporaryIdsCollection(item, container.GetList(NbtWebCrawlerProject.OldOutgoingLinksTag), this._oldOutTempMap);
    }

    private void ReadTemporaryIdLookup(LinkInfo item, Guid guid, Dictionary<Sid, Guid> lookup)
    {
      // Only a non-empty GUID is recorded. Add throws if the same link Id is recorded twice in one
      // map.
      if (guid != Guid.Empty)
      {
        lookup.Add(item.Id, guid);
      }
    }

    /// <summary>
    /// Each list element must be a 16-byte TagByteArray, since the Guid constructor rejects other
    /// lengths. Empty lists are not recorded.
    /// </summary>
    private void ReadTemporaryIdsCollection(LinkInfo item, TagList guidList, Dictionary<Sid, Guid[]> lookup)
    {
      if (guidList != null)
      {
        int count;

        count = guidList.Count;

        if (count > 0)
        {
          Guid[] ids;

          ids = new Guid[guidList.Count];

          for (int j = 0; j < ids.Length; j++)
          {
            ids[j] = new Guid(((TagByteArray)guidList.Value[j]).Value);
          }

          lookup.Add(item.Id, ids);
        }
      }
    }

    /// <summary>
    /// With no child compound and a non-null info, the existing limit is reset instead of being
    /// read.
    /// </summary>
    private void ReadLimitCheck(TagCompound container, string childTag, LimitInfo info)
    {
      TagCompound tag;

      tag = container.GetCompound(childTag);

      if (tag != null)
      {
        this.ReadLimitInfo(info, tag);
      }
      else if (info != null)
      {
        info.Reset();
      }
    }

    /// <summary>
    /// Maps one link's queued GUID list to Sids through _newTempIds. It returns null when the link
    /// has no entry, so the caller can leave the link unchanged.
    /// </summary>
    private Sid[] ProcessLinkMap(Sid id, Dictionary<Sid, Guid[]> lookup)
    {
      Sid[] ids;

      if (lookup.TryGetValue(id, out Guid[] tempIds))
      {
        ids = new Sid[tempIds.Length];

        for (int j = 0; j < ids.Length; j++)
        {
          ids[j] = this._newTempIds[tempIds[j]];
        }
      }
      else
      {
        ids = null;
      }
      return ids;
    }

    #endregion

    #region Fields

    /// <summary>
    /// New link Id to the GUID of the link it redirects to, filled by ReadIdMappings.
    /// </summary>
    private readonly Dictionary<Sid, Guid> _oldRedirectTempIds;

    /// <summary>
    /// Old link GUID to the Sid assigned during this read. It is the translation table for the
    /// other four maps.
    /// </summary>
    private readonly Dictionary<Guid, Sid> _newTempIds;

    /// <summary>
    /// New link Id to the GUIDs of its incoming links.
    /// </summary>
    private readonly Dictionary<Sid, Guid[]> _oldInTempMap;

    /// <summary>
    /// New link Id to the GUIDs of its outgoing links.
    /// </summary>
    private readonly Dictionary<Sid, Guid[]> _oldOutTempMap;

    /// <summary>
    /// New link Id to the GUID recorded for its canonical link.
    /// </summary>
    private readonly Dictionary<Sid, Guid> _oldCanonicalTempIds;

    #endregion
  }
}
