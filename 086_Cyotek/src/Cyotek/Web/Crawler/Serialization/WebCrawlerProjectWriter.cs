/*
 * Serializes a crawler project and its link map into an NBT tag tree, and can save it as a
 * gzip-compressed file. Write(project, fileName) opens a compressed stream, Write(project, Stream)
 * creates the document whose root compound is named after T, and Write(project, TagCompound) fills
 * that root with the project's scalar settings. It then hands each nested collection to its own
 * overload. Each collection overload creates its list or compound under the parent only when the
 * collection is non-null and non-empty, then writes each item into a fresh child compound. The tag
 * tree passed down through the calls is the only state shared between the methods, and the project
 * is marked clean once the document has been saved.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using Cyotek.Data.Nbt;
using Cyotek.IO;
using Cyotek.Net.Http;

namespace Cyotek.Web.Crawler.Serialization
{
  /// <summary>
  /// Abstract base for project writers, generic over the concrete project type so the root tag name
  /// and the per-project overloads follow T; most overloads are virtual so a subclass can add or
  /// replace tags.
  /// </summary>
  public abstract class WebCrawlerProjectWriter<T>
    where T : WebCrawlerProject
  {
    #region Public Methods

    /// <summary>
    /// Saves the project to a file as gzip-compressed NBT and throws ArgumentNullException for a
    /// null project or a null or empty file name.
    /// </summary>
    public virtual void Write(T project, string fileName)
    {
      if (project == null)
      {
        throw new ArgumentNullException(nameof(project));
      }

      if (string.IsNullOrEmpty(fileName))
      {
        throw new ArgumentNullException(nameof(fileName));
      }

      // The compressed data is written to the temporary path that TempFile.SaveFile passes to the
      // lambda, not to fileName directly.
      TempFile.SaveFile(
        fileName,
        tempFile =>
        {
          // Both streams are disposed before the lambda returns, and disposing the GZipStream
          // first is what writes its final compressed block, so the temporary file is complete by
          // the time SaveFile continues.
          using (var stream = System.IO.File.Create(tempFile))
          using (var compressedStream = new GZipStream(stream, CompressionMode.Compress))
          {
            this.Write(project, compressedStream);
          }
        });
    }

    /// <summary>
    /// Builds an NBT document for the project and saves it to the given stream uncompressed; the
    /// caller owns the stream, and it is not closed here.
    /// </summary>
    public void Write(T project, Stream stream)
    {
      if (stream == null)
      {
        throw new ArgumentNullException(nameof(stream));
      }

      if (project == null)
      {
        throw new ArgumentNullException(nameof(project));
      }

      TagCompound container;
      NbtDocument document;

      document = new NbtDocument();
      container = document.DocumentRoot;
      // The root compound is named after the full name of T, so different project subclasses
      // produce differently named roots.
      container.Name = typeof(T).FullName;

      // The whole project tree is built in memory first and only then serialized, so nothing
      // reaches the stream if building the tree throws.
      this.Write(project, container);
      document.Save(stream);

      // The dirty flag is cleared only after Save returns; if saving throws, the project stays
      // marked as changed.
      project.IsDirty = false;
    }

    /// <summary>
    /// Writes one link-map entry into its own compound, using the owning project's settings, when
    /// reachable through link.Owner, to shorten the URI and local file name.
    /// </summary>
    public virtual void Write(LinkInfo link, TagCompound container)
    {
      WebCrawlerProject project;

      // Both Owner and Settings may be absent; project is then null, and the absolute URI and the
      // full local file name are written instead.
      project = link.Owner?.Settings;

      // The link id is written as an Int32, the same width the incoming and outgoing link id lists
      // use, so those lists can refer back to this entry.
      container.Value.Add(TagNames.LinkInfo.LinkId, (int)link.Id);
      container.AddString(TagNames.LinkInfo.Uri, project != null ? project.GetRelativeUri(link.Uri) : link.Uri.ToRawString());

      container.AddInt(TagNames.LinkInfo.Relationship, (int)link.Relationship);
      container.AddBoolean(TagNames.LinkInfo.IsExternal, link.IsExternal);
      // Durations are stored as their tick count in a long, so they round-trip without loss.
      container.AddLong(TagNames.LinkInfo.Duration, link.Duration.Ticks);
      container.AddBoolean(TagNames.LinkInfo.Excluded, link.Excluded);
      container.AddInt(TagNames.LinkInfo.Source, (int)link.Source);
      container.AddInt(TagNames.LinkInfo.SourceTag, (int)link.SourceTag);
      container.AddString(TagNames.LinkInfo.ContentType, link.ContentType);
      container.AddLong(TagNames.LinkInfo.ContentLength, link.ContentLength);
      container.AddInt(TagNames.LinkInfo.HttpStatus, (int)link.HttpStatus);
      container.AddInt(TagNames.LinkInfo.SkipReason, (int)link.SkipReason);
      // LastDownloaded only gets a tag when it has a value, so a link that was never downloaded
      // has no such tag.
      container.AddDateTimeIfHasValue(TagNames.LinkInfo.LastDownloaded, link.LastDownloaded);
      container.AddString(TagNames.LinkInfo.LastModified, link.LastModified);
      container.AddInt(TagNames.LinkInfo.ScanIndex, link.ScanIndex);
      container.AddInt(TagNames.LinkInfo.FirstSeenScanIndex, link.FirstSeenScanIndex);
      // Redirect and canonical targets are stored as link ids, not URIs, and point to other
      // entries in the same link map.
      container.AddInt(TagNames.LinkInfo.RedirectsToId, (int)link.RedirectsToId);
      container.AddInt(TagNames.LinkInfo.CanonicalId, (int)link.CanonicalId);
      // note: if the local file name is within the base folder, store it relative to that folder
      container.AddString(TagNames.LinkInfo.LocalFileName,
        !string.IsNullOrEmpty(project?.SaveFolder)
        && !string.IsNullOrEmpty(link.LocalFileName)
        && link.LocalFileName.StartsWith(project.GetBaseFolder())
          ? link.LocalFileName.Substring(project.GetBaseFolder().Length)
          : link.LocalFileName);

      container.AddString(TagNames.LinkInfo.DocumentTitle, link.DocumentTitle);
      container.AddString(TagNames.LinkInfo.Description, link.Description);
      container.AddString(TagNames.LinkInfo.ErrorText, link.ErrorText);
      container.AddString(TagNames.LinkInfo.ETag, link.ETag);
      container.AddInt(TagNames.LinkInfo.Distance, link.Distance);
      container.AddInt(TagNames.LinkInfo.LastDownloadedScanIndex, link.LastDownloadedScanIndex);

      // only write request headers if present
      if (link.HasRequestHeaders)
      {
        // The project is passed through so that WriteHeaderValues can skip the headers when the
        // project has SaveHeaders turned off.
        this.WriteHeaderValues(container.Value, project, TagNames.LinkInfo.RequestHeaders, link.EnumerateRequestHeaders());
      }

      // only write resposnse headers if present
      if (link.HasResponseHeaders)
      {
        this.WriteHeaderValues(container.Value, project, TagNames.LinkInfo.ResponseHeaders, link.EnumerateResponseHeaders());
      }

      // only write incoming links if present
      if (link.HasIncomingLinks)
      {
        // WriteArrayValues always creates its list, so the Has checks here are what keep empty
        // link lists out of the file.
        this.WriteArrayValues(container.Value, TagNames.LinkInfo.IncomingLinks, link.EnumerateIncomingLinkIds());
      }

      // only write outgoing links if present
      if (link.HasOutgoingLinks)
      {
        this.WriteArrayValues(container.Value, TagNames.LinkInfo.OutgoingLinks, link.EnumerateOutgoingLinkIds());
      }
    }

    /// <summary>
    /// Writes every project setting into the root compound. Scalars come first, then the nested
    /// collections, then the string lists and limits, and custom settings come last.
    /// </summary>
    public virtual void Write(T project, TagCompound container)
    {
      // Metadata is written ahead of every setting, together with the full name of the base
      // project type.
      container.AddMetadata(project, 141, new[] { typeof(WebCrawlerProject).FullName });

      container.AddString(TagNames.WebCrawlerProject.Uri, project.Uri);
      // LastCrawled is written only when it has a value, so a project that has never been crawled
      // has no tag for it.
      container.AddDateTimeIfHasValue(TagNames.WebCrawlerProject.LastCrawled, project.LastCrawled);
      container.AddLong(TagNames.WebCrawlerProject.Duration, project.Duration.Ticks);
      container.AddInt(TagNames.WebCrawlerProject.CrawlMode, (int)project.CrawlMode);
      container.AddInt(TagNames.WebCrawlerProject.InclusionMode, (int)project.InclusionMode);
      container.AddInt(TagNames.WebCrawlerProject.PrefixMode, (int)project.PrefixMode);
      container.AddInt(TagNames.WebCrawlerProject.MaxDepthBehavior, (int)project.MaxDepthBehavior);
      // AddStringList receives the project's list as it stands; whether a null or empty list
      // produces a tag is up to that helper.
      container.AddStringList(TagNames.WebCrawlerProject.AdditionalHosts, project.AdditionalHosts);
      container.AddStringList(TagNames.WebCrawlerProject.ForceHttpsDomains, project.ForceHttpsDomains);
      container.AddBoolean(TagNames.WebCrawlerProject.KeepAlive, project.KeepAlive);
      container.AddStringList(TagNames.WebCrawlerProject.HtmlCrawlExpressions, project.HtmlCrawlExpressions);
      container.AddBoolean(TagNames.WebCrawlerProject.DoNotAskForPasswords, project.DoNotAskForPasswords);
      container.AddIntList(TagNames.WebCrawlerProject.CancelationStatusCodes, project.CancelationStatusCodes);
      container.AddString(TagNames.WebCrawlerProject.SaveFolder, project.SaveFolder);
      container.AddBoolean(TagNames.WebCrawlerProject.EmptySaveFolderBeforeCrawl, project.EmptySaveFolderBeforeCrawl);
      container.AddBoolean(TagNames.WebCrawlerProject.CreateFolderForDomain, project.CreateFolderForDomain);
      container.AddBoolean(TagNames.WebCrawlerProject.FlattenWebsiteDirectories, project.FlattenWebsiteDirectories);
      container.AddInt(TagNames.WebCrawlerProject.RemapExtensions, (int)project.RemapExtensions);
      container.AddBoolean(TagNames.WebCrawlerProject.UpdateLocalTimestamps, project.UpdateLocalTimestamps);
      container.AddBoolean(TagNames.WebCrawlerProject.HonorCanonicalUris, project.HonorCanonicalUris);
      container.AddBoolean(TagNames.WebCrawlerProject.RemoveFragments, project.RemoveFragments);
      // FollowRedirects is narrowed to a byte, unlike the other enum values, which are stored as
      // Int32.
      container.AddByte(TagNames.WebCrawlerProject.FollowRedirects, (byte)project.FollowRedirects);
      // The IfChanged and IfNotEmpty helpers take the value to compare against as an extra
      // argument, such as 25 here and true or 1 further down, so these tags can be missing from a
      // saved file.
      container.AddIntIfChanged(TagNames.WebCrawlerProject.MaximumRedirectChainLinks, project.MaximumRedirectChainLinks, 25);
      container.AddBoolean(TagNames.WebCrawlerProject.DisableUriRemapping, project.DisableUriRemapping);
      container.AddInt(TagNames.WebCrawlerProject.ContentEncoding, (int)project.ContentEncoding);
      container.AddBoolean(TagNames.WebCrawlerProject.UseAlternateDirectoryCharacter, project.UseAlternateDirectoryCharacter);
      container.AddInt(TagNames.WebCrawlerProject.BufferSize, project.BufferSize);
      container.AddBoolean(TagNames.WebCrawlerProject.CrawlAboveRoot, project.CrawlAboveRoot);
      container.AddInt(TagNames.WebCrawlerProject.ScanIndex, project.ScanIndex);
      container.AddBooleanIfChanged(TagNames.WebCrawlerProject.AlwaysRequestLatestVersion, project.AlwaysRequestLatestVersion, true);
      container.AddStringList(TagNames.WebCrawlerProject.DefaultDocuments, project.DefaultDocuments);
      container.AddBoolean(TagNames.WebCrawlerProject.SaveLinkMap, project.SaveLinkMap);
      container.AddBoolean(TagNames.WebCrawlerProject.ClearLinkMapBeforeAnalyze, project.ClearLinkMapBeforeAnalyze);
      container.AddBoolean(TagNames.WebCrawlerProject.SaveHeaders, project.SaveHeaders);
      container.AddBoolean(TagNames.WebCrawlerProject.StripQueryString, project.StripQueryString);
      container.AddBoolean(TagNames.WebCrawlerProject.UseHeaderChecking, project.UseHeaderChecking);
      container.AddBoolean(TagNames.WebCrawlerProject.UseDefaultUserAgent, project.UseDefaultUserAgent);
      container.AddString(TagNames.WebCrawlerProject.UserAgent, project.UserAgent);
      container.AddBoolean(TagNames.WebCrawlerProject.ShowExcludedItems, project.ShowExcludedItems);
      container.AddInt(TagNames.WebCrawlerProject.OriginReport, (int)project.OriginReport);
      container.AddString(TagNames.WebCrawlerProject.AcceptLanguage, project.AcceptLanguage);
      container.AddString(TagNames.WebCrawlerProject.AcceptContentTypes, project.AcceptContentTypes);
      container.AddBoolean(TagNames.WebCrawlerProject.IgnoreSslErrors, project.IgnoreSslErrors);
      container.AddBoolean(TagNames.WebCrawlerProject.UseExternalLogin, project.UseExternalLogin);
      container.AddBoolean(TagNames.WebCrawlerProject.KeepOriginalExtension, project.KeepOriginalExtension);
      container.AddBoolean(TagNames.WebCrawlerProject.UseQueryStringInLocalFileName, project.UseQueryStringInLocalFileName);
      container.AddInt(TagNames.WebCrawlerProject.EmbeddedBrowserMode, (int)project.EmbeddedBrowserMode);
      container.AddBoolean(TagNames.WebCrawlerProject.UseRecycleBin, project.UseRecycleBin);
      container.AddBoolean(TagNames.WebCrawlerProject.UriValidated, project.UriValidated);
      container.AddIntIfChanged(TagNames.WebCrawlerProject.AdditionalUriSource, (int)project.AdditionalUriSource, 1);
      container.AddStringIfNotEmpty(TagNames.WebCrawlerProject.AdditionalUriSourceFile, project.AdditionalUriSourceFile);
      container.AddBoolean(TagNames.WebCrawlerProject.RemoveEmptyPathSegments, project.RemoveEmptyPathSegments);
      container.AddInt(TagNames.WebCrawlerProject.ForceHttps, (int)project.ForceHttps);
      container.AddBoolean(TagNames.WebCrawlerProject.IgnoreCase, project.IgnoreCase);
      container.AddStringIfNotEmpty(TagNames.WebCrawlerProject.CookieJarInputFileName, project.CookieJarInputFileName);
      container.AddStringIfNotEmpty(TagNames.WebCrawlerProject.CookieJarOutputFileName, project.CookieJarOutputFileName);
      container.AddBoolean(TagNames.WebCrawlerProject.DiscardSessionCookies, project.DiscardSessionCookies);
      container.AddBooleanIfChanged(TagNames.WebCrawlerProject.IgnoreUnknownContentEncoding, project.IgnoreUnknownContentEncoding, true);
      container.AddBoolean(TagNames.WebCrawlerProject.MaximumDistanceAppliesToAll, project.MaximumDistanceAppliesToAll);
      container.AddInt(TagNames.WebCrawlerProject.RequestTimeout, project.RequestTimeout);

      // Each of the collection writers below adds nothing when its collection is null or empty, so
      // a reader can find any of these tags missing.
      this.Write(project, project.AdditionalRootUris, container);
      // The cast picks the IProxySettings overload, which writes the proxy only when some setting
      // differs from the defaults it checks.
      this.Write((IProxySettings)project.Proxy, container);
      this.Write(project.AuthenticationCredentials, container);
      this.Write(project.Forms, container);
      this.Write(project.Rules, container);
      this.Write(project.LinkMap, container);
      this.Write(project.UriTransforms, container);
      this.Write(project.CustomHeaders, container);
      this.Write(project.UserData, container);

      container.AddStringList(TagNames.WebCrawlerProject.Cookies, project.Cookies);
      container.AddStringList(TagNames.WebCrawlerProject.DomainAliases, project.DomainAliases);
      container.AddStringList(TagNames.WebCrawlerProject.ExcludedContentTypes, project.ExcludedContentTypes);
      container.AddStringList(TagNames.WebCrawlerProject.IncludedContentTypes, project.IncludedContentTypes);
      container.AddInt(TagNames.WebCrawlerProject.LimitMode, (int)project.LimitMode);
      container.AddInt(TagNames.WebCrawlerProject.RequestsPerSecondLimit, project.RequestsPerSecondLimit);
      container.AddInt(TagNames.WebCrawlerProject.RequestsPerMinuteLimit, project.RequestsPerMinuteLimit);
      container.AddBoolean(TagNames.WebCrawlerProject.EnforceLimitChecks, project.EnforceLimitChecks);
      container.AddBoolean(TagNames.WebCrawlerProject.ExtractDataUris, project.ExtractDataUris);
      container.AddInt(TagNames.WebCrawlerProject.SecurityProtocol, (int)project.SecurityProtocol);
      container.AddStringList(TagNames.WebCrawlerProject.RemapExclusions, project.RemapExclusions);

      // Limits go through the private overload, which skips a limit that is null or reports itself
      // empty.
      this.Write(container, TagNames.WebCrawlerProject.Limits.MaximumFiles, project.MaximumFiles);
      this.Write(container, TagNames.WebCrawlerProject.Limits.MinimumFileSize, project.MinimumFileSize);
      this.Write(container, TagNames.WebCrawlerProject.Limits.MaximumFileSize, project.MaximumFileSize);
      this.Write(container, TagNames.WebCrawlerProject.Limits.ScanDepth, project.ScanDepth);
      this.Write(container, TagNames.WebCrawlerProject.Limits.MaximumDistance, project.MaximumDistance);

      // Custom settings are written last, under their own compound, and only when there is
      // category or loose data to store.
      this.WriteCustomSettings(project, container);
    }

    /// <summary>
    /// Writes the rules as a list of compounds, one per rule in collection order; a null or empty
    /// collection adds no tag.
    /// </summary>
    public virtual void Write(RuleCollection rules, TagCompound parent)
    {
      if (rules != null && rules.Count > 0)
      {
        TagList list;

        list = (TagList)parent.Value.Add(TagNames.WebCrawlerProject.Rules, TagType.List, TagType.Compound);

        foreach (Rule rule in rules)
        {
          this.Write(rule, (TagCompound)list.Value.Add(TagType.Compound));
        }
      }
    }

    /// <summary>
    /// Writes the fields shared by rules, forms, custom headers and string transforms, and each of
    /// those writers calls this before adding its own tags.
    /// </summary>
    public virtual void Write(ConfigurationItem item, TagCompound container)
    {
      // The id is added through Value.Add directly, so its tag type follows the type of item.Id.
      container.Value.Add(TagNames.ConfigurationItem.Id, item.Id);
      container.AddString(TagNames.ConfigurationItem.Uri, item.Uri);
      container.AddBoolean(TagNames.ConfigurationItem.Enabled, item.Enabled);
    }

    /// <summary>
    /// The cast to ConfigurationItem picks the shared-field overload instead of calling this method
    /// again.
    /// </summary>
    public virtual void Write(Rule rule, TagCompound container)
    {
      this.Write((ConfigurationItem)rule, container);

      container.AddString(TagNames.Rule.Pattern, rule.Pattern);
      // Options and Component are enum values cast to int and added directly as Int32 tags.
      container.Value.Add(TagNames.Rule.Options, (int)rule.Options);
      container.Value.Add(TagNames.Rule.Component, (int)rule.Component);
    }

    /// <summary>
    /// Writes the forms as a list of compounds in collection order and adds nothing for a null or
    /// empty collection.
    /// </summary>
    public virtual void Write(FormCollection forms, TagCompound parent)
    {
      if (forms != null && forms.Count > 0)
      {
        TagList list;

        list = (TagList)parent.Value.Add(TagNames.WebCrawlerProject.Forms, TagType.List, TagType.Compound);

        foreach (Form form in forms)
        {
          this.Write(form, (TagCompound)list.Value.Add(TagType.Compound));
        }
      }
    }

    /// <summary>
    /// Writes a form's shared fields and its own fields, then its parameters as a list of name and
    /// value compounds.
    /// </summary>
    public virtual void Write(Form form, TagCompound container)
    {
      this.Write((ConfigurationItem)form, container);

      container.AddString(TagNames.Form.Method, form.Method);
      container.Value.Add(TagNames.Form.MergeValues, form.MergeValues);
      container.AddString(TagNames.Form.QueryPath, form.QueryPath);
      container.AddString(TagNames.Form.OriginalUri, form.OriginalUri);
      container.AddString(TagNames.Form.Name, form.Name);

      // Unlike the collection writers, this checks only for null, so a form with an empty
      // parameter set still gets an empty Parameters list.
      if (form.Parameters != null)
      {
        TagList list;

        list = (TagList)container.Value.Add(TagNames.Form.Parameters, TagType.List, TagType.Compound);

        foreach (KeyValuePair<string, string> pair in form.Parameters)
        {
          TagCompound pairContainer;

          pairContainer = (TagCompound)list.Value.Add(TagType.Compound);

          pairContainer.AddString(TagNames.KeyValueTag.Name, pair.Key);
          pairContainer.AddString(TagNames.KeyValueTag.Value, pair.Value);
        }
      }
    }

    /// <summary>
    /// Writes the custom headers as a list of compounds and skips a null or empty collection.
    /// </summary>
    public virtual void Write(CustomHeaderCollection headers, TagCompound parent)
    {
      if (headers != null && headers.Count > 0)
      {
        TagList list;

        list = (TagList)parent.Value.Add(TagNames.WebCrawlerProject.CustomHeaders, TagType.List, TagType.Compound);

        foreach (CustomHeader header in headers)
        {
          this.Write(header, (TagCompound)list.Value.Add(TagType.Compound));
        }
      }
    }

    /// <summary>
    /// Writes the additional root URIs as a string list, each made relative by the project, and
    /// adds no tag when the collection is null or empty.
    /// </summary>
    public virtual void Write(T project, UriCollection uriList, TagCompound parent)
    {
      if (uriList != null)
      {
        int count;

        count = uriList.Count;

        if (count > 0)
        {
          TagList list;

          list = (TagList)parent.Value.Add(TagNames.WebCrawlerProject.AdditionalRootUris, TagType.List, TagType.String);

          for (int i = 0; i < uriList.Count; i++)
          {
            Uri uri;

            uri = uriList[i];

            // GetRelativeUri is applied to each URI, so the same rule that shortens link URIs also
            // applies to the root list.
            list.Value.Add(project.GetRelativeUri(uri));
          }
        }
      }
    }

    /// <summary>
    /// A custom header is a configuration item plus a name and value, and the shared fields are
    /// written first.
    /// </summary>
    public virtual void Write(CustomHeader header, TagCompound container)
    {
      this.Write((ConfigurationItem)header, container);

      container.AddString(TagNames.CustomHeader.Name, header.Name);
      container.AddString(TagNames.CustomHeader.Value, header.Value);
    }

    /// <summary>
    /// Writes the credentials as a list of compounds and skips a null or empty collection.
    /// </summary>
    public virtual void Write(AuthenticationCredentialCollection credentials, TagCompound parent)
    {
      if (credentials != null && credentials.Count > 0)
      {
        TagList list;

        list = (TagList)parent.Value.Add(TagNames.WebCrawlerProject.AuthenticationCredentials, TagType.List, TagType.Compound);

        foreach (AuthenticationCredential credential in credentials)
        {
          this.Write(credential, (TagCompound)list.Value.Add(TagType.Compound));
        }
      }
    }

    /// <summary>
    /// Each credential's URI, user name and password are added through Value.Add, so every tag's
    /// type follows the type of its property.
    /// </summary>
    public virtual void Write(AuthenticationCredential credential, TagCompound container)
    {
      container.Value.Add(TagNames.AuthenticationCredential.Uri, credential.Uri);
      container.Value.Add(TagNames.AuthenticationCredential.UserName, credential.UserName);
      container.Value.Add(TagNames.AuthenticationCredential.Password, credential.Password);
    }

    /// <summary>
    /// Forwards the URI transforms to the general transform writer under the UriStringTransforms
    /// key.
    /// </summary>
    public virtual void Write(UriStringTransformCollection items, TagCompound parent)
    {
      this.Write(items, parent, TagNames.WebCrawlerProject.UriStringTransforms);
    }

    /// <summary>
    /// The key is supplied by the caller, so any transform collection can be stored under its own
    /// tag name; a null or empty collection adds nothing.
    /// </summary>
    public virtual void Write(StringTransformCollection items, TagCompound parent, string key)
    {
      if (items != null && items.Count > 0)
      {
        TagList list;

        list = (TagList)parent.Value.Add(key, TagType.List, TagType.Compound);

        foreach (StringTransform item in items)
        {
          this.Write(item, (TagCompound)list.Value.Add(TagType.Compound));
        }
      }
    }

    /// <summary>
    /// Forwards user data to the general data writer under the UserData key.
    /// </summary>
    public virtual void Write(DataCollection items, TagCompound parent)
    {
      this.Write(items, parent, TagNames.WebCrawlerProject.UserData);
    }

    /// <summary>
    /// Data is stored as a single compound, not a list, and each entry's key becomes a tag name
    /// inside it.
    /// </summary>
    public virtual void Write(DataCollection items, TagCompound parent, string key)
    {
      if (items != null && items.Count != 0)
      {
        TagCompound list;

        list = (TagCompound)parent.Value.Add(key, TagType.Compound);

        foreach (KeyValuePair<string, string> item in items)
        {
          this.Write(item, list);
        }
      }
    }

    /// <summary>
    /// The pair's key becomes the tag name and its value the tag value, so the key also acts as the
    /// lookup name when the compound is read back.
    /// </summary>
    public virtual void Write(KeyValuePair<string, string> item, TagCompound container)
    {
      container.Value.Add(item.Key, item.Value);
    }

    /// <summary>
    /// A transform is a configuration item plus a pattern and a replacement string.
    /// </summary>
    public virtual void Write(StringTransform item, TagCompound container)
    {
      this.Write((ConfigurationItem)item, container);

      container.AddString(TagNames.StringTransform.Pattern, item.Pattern);
      container.AddString(TagNames.StringTransform.Replacement, item.Replacement);
    }

    /// <summary>
    /// Writes the link map as a list of compounds, each filled by the LinkInfo overload, and skips
    /// a null or empty map.
    /// </summary>
    public virtual void Write(LinkInfoCollection links, TagCompound parent)
    {
      if (links != null && links.Count != 0)
      {
        TagList list;

        list = (TagList)parent.Value.Add(TagNames.WebCrawlerProject.LinkMap, TagType.List, TagType.Compound);

        foreach (LinkInfo link in links)
        {
          this.Write(link, (TagCompound)list.Value.Add(TagType.Compound));
        }
      }
    }

    /// <summary>
    /// Writes a limit's enabled flag and value; callers decide beforehand whether the limit is
    /// worth storing.
    /// </summary>
    public virtual void Write(LimitInfo info, TagCompound container)
    {
      container.Value.Add(TagNames.LimitInfo.Enabled, info.Enabled);
      container.Value.Add(TagNames.LimitInfo.Value, info.Value);
    }

    /// <summary>
    /// The proxy compound is written only when some setting differs from these values: port 80,
    /// empty strings and both flags false. A proxy with only UseProxy set true is written, while
    /// one that matches them all is not.
    /// </summary>
    public virtual void Write(IProxySettings proxySettings, TagCompound parent)
    {
      if (proxySettings != null
          && (proxySettings.Port != 80 || !string.IsNullOrEmpty(proxySettings.Address) || !string.IsNullOrEmpty(proxySettings.Domain)
              || !string.IsNullOrEmpty(proxySettings.Password)
              || !string.IsNullOrEmpty(proxySettings.UserName) || proxySettings.UseProxy || proxySettings.BypassOnLocal))
      {
        TagCompound container;

        container = (TagCompound)parent.Value.Add(TagNames.WebCrawlerProject.ProxySettings, TagType.Compound);
        // SetProperties fills the compound from the proxy object instead of writing each setting
        // separately.
        container.SetProperties(proxySettings);
      }
    }

    #endregion Public Methods

    #region Private Methods

    /// <summary>
    /// Each category becomes a child compound named by its key, holding one tag per entry.
    /// </summary>
    private void WriteCustomSettingsCategories(Dictionary<string, Dictionary<string, object>> categories, TagCompound container)
    {
      if (categories != null && categories.Count > 0)
      {
        foreach (KeyValuePair<string, Dictionary<string, object>> category in categories)
        {
          TagCompound categoryContainer;

          categoryContainer = (TagCompound)container.Value.Add(category.Key, TagType.Compound);

          foreach (KeyValuePair<string, object> item in category.Value)
          {
            if (item.Value != null)
            {
              // Non-null values go through Value.Add, and their tag type depends on the runtime
              // type of the value.
              categoryContainer.Value.Add(item.Key, item.Value);
            }
            else
            {
              // A null value is written as a null string, so the key is still kept for the
              // category instead of being dropped.
              categoryContainer.Value.Add(item.Key, (string)null);
            }
          }
        }
      }
    }

    /// <summary>
    /// Gets the custom settings as categories and loose data from the project, and adds a
    /// CustomSettings compound only when either has entries.
    /// </summary>
    private void WriteCustomSettings(T project, TagCompound container)
    {
      WebCrawlerProject settings;

      settings = project;

      settings.GetCustomSettingsData(out Dictionary<string, Dictionary<string, object>> categories, out Dictionary<string, object> data);

      if ((data != null && data.Count > 0) || (categories != null && categories.Count > 0))
      {
        TagCompound dataContainer;

        dataContainer = (TagCompound)container.Value.Add(TagNames.WebCrawlerProject.CustomSettings, TagType.Compound);

        if (categories != null)
        {
          // Categories are written before loose data into the same compound, so category names and
          // data keys share a single set of tag names.
          this.WriteCustomSettingsCategories(categories, dataContainer);
        }

        if (data != null)
        {
          this.WriteCustomSettingsData(data, dataContainer);
        }
      }
    }

    /// <summary>
    /// Adds a compound under the given key only for a non-null limit that is not empty, which keeps
    /// unset limits out of the file.
    /// </summary>
    private void Write(TagCompound parent, string key, LimitInfo info)
    {
      if (info != null && !info.IsEmpty)
      {
        TagCompound container;

        container = (TagCompound)parent.Value.Add(key, TagType.Compound);
        this.Write(info, container);
      }
    }

    /// <summary>
    /// Each non-null value is serialized into its own compound named by its key; null values are
    /// skipped entirely, unlike the null handling for categories.
    /// </summary>
    private void WriteCustomSettingsData(Dictionary<string, object> dictionary, TagCompound container)
    {
      if (dictionary != null && dictionary.Count > 0)
      {
        foreach (KeyValuePair<string, object> pair in dictionary)
        {
          if (pair.Value != null)
          {
            ((TagCompound)container.Value.Add(pair.Key, TagType.Compound)).SerializeObject(pair.Value);
          }
        }
      }
    }

    /// <summary>
    /// Writes headers as a compound keyed by header name. It writes nothing when the sequence is
    /// null or when a known project has SaveHeaders turned off. With no project, the headers are
    /// written.
    /// </summary>
    private void WriteHeaderValues(TagDictionary container, WebCrawlerProject project, string key, IEnumerable<HttpHeader> values)
    {
      if (values != null && (project == null || project.SaveHeaders))
      {
        TagDictionary requestHeaders;

        // The compound is created before the loop, so a header sequence with no items still leaves
        // an empty compound.
        requestHeaders = ((TagCompound)container.Add(key, TagType.Compound)).Value;

        foreach (HttpHeader requestHeader in values)
        {
          requestHeaders.Add(requestHeader.Name, requestHeader.Value);
        }
      }
    }

    /// <summary>
    /// Writes link ids as an Int32 list, converting each Sid with an int cast, and creates the list
    /// even when the sequence has no items.
    /// </summary>
    private void WriteArrayValues(TagDictionary container, string key, IEnumerable<Sid> values)
    {
      TagList ids;

      ids = (TagList)container.Add(key, TagType.List, TagType.Int32);

      foreach (Sid id in values)
      {
        ids.Value.Add((int)id);
      }
    }

    #endregion Private Methods
  }
}
