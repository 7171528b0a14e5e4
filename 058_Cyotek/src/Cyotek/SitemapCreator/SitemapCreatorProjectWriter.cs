/*
 * Saves a sitemap creator project as an NBT tag tree, in the layout that
 * SitemapCreatorProjectLoader reads back. The project writer calls the base writer for the shared
 * crawler settings and then hands each collection to its own overload. Each overload adds a named
 * list or compound under the parent it is given. Optional values are skipped when empty or false.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Cyotek.Data.Nbt;
using Cyotek.Web.Crawler;
using Cyotek.Web.Crawler.Serialization;

namespace Cyotek.SitemapCreator
{
  public class SitemapCreatorProjectWriter : WebCrawlerProjectWriter<SitemapCreatorProject>
  {
    #region  Constants

    /// <summary>
    /// Saved under "Versions"/"SitemapCreator". The loader enables all title rules in files whose
    /// number is lower than this one.
    /// </summary>
    public const int Version = 1;

    #endregion

    #region  Methods

    public virtual void Write(TitleReplacementCollection items, TagCompound parent)
    {
      this.Write(items, parent, "TitleReplacement");
    }

    public override void Write(SitemapCreatorProject project, TagCompound container)
    {
      base.Write(project, container);

      // The "Versions" compound is added when the base write has not made one. The loader
      // compares this number to decide whether title rules need upgrading.
      (container.GetCompound("Versions") ?? (TagCompound)container.Value.Add("Versions", TagType.Compound)).Value.Add("SitemapCreator", SitemapCreatorProjectWriter.Version);

      NbtCompoundExtensions.AddBoolean(container, "ForceReadOnlyOverwrite", project.ForceReadOnlyOverwrite);
      NbtCompoundExtensions.AddNonEmptyString(container, "UriReplacement", project.UriReplacement);

      // Keys are looked up by name when loading, so the order of these sections does not have to
      // match the loader's.
      this.Write(project.Providers, container);
      this.Write(project.TitleReplacement, container);
      this.Write(project.Results, container);
    }

    public virtual void Write(ProviderSettingsCollection providerSettings, TagCompound parent)
    {
      TagList collectionTag;

      // The list is created even when the collection is empty, so an empty list is saved and the
      // loader clears its collection to match.
      collectionTag = (TagList)parent.Value.Add("ProviderSettings", TagType.List, TagType.Compound);

      foreach (ProviderSettings settings in providerSettings)
      {
        this.Write(settings, ((TagCompound)collectionTag.Value.Add(TagType.Compound)));
      }
    }

    public virtual void Write(ProviderSettings providerSettings, TagCompound container)
    {
      #region Base

      // The base configuration values go in the same compound, where the loader's
      // ReadConfigurationItem finds them.
      this.Write((ConfigurationItem)providerSettings, container);

      NbtCompoundExtensions.AddStringTag(container, "Name", providerSettings.Name);

      #endregion

      #region Parameters

      if (providerSettings.Values.Count != 0)
      {
        TagCompound tag;

        tag = (TagCompound)container.Value.Add("Settings", TagType.Compound);

        // Each key becomes a child tag, with null values stored as an empty string so that every
        // child is a string.
        tag.Value.AddRange(providerSettings.Values.AllKeys.Select(e => new KeyValuePair<string, object>(e, providerSettings.Values[e] ?? string.Empty)));
      }

      #endregion

      #region Sub-settings

      if (providerSettings.AddinSettings.Count != 0)
      {
        TagList collectionTag;

        collectionTag = (TagList)container.Value.Add("SubSettings", TagType.List, TagType.Compound);

        foreach (KeyValuePair<string, System.Collections.Specialized.NameValueCollection> item in providerSettings.AddinSettings)
        {
          TagCompound container2;
          TagCompound collectionTag2;

          // Each group is written as a compound with a "Name" and a "Settings" compound, the pair
          // the loader turns back into a NameValueCollection.
          container2 = (TagCompound)(collectionTag.Value.Add(TagType.Compound));
          container2.Value.Add("Name", item.Key);
          collectionTag2 = (TagCompound)container2.Value.Add("Settings", TagType.Compound);
          collectionTag2.Value.AddRange(item.Value.AllKeys.Select(e => new KeyValuePair<string, object>(e, item.Value[e] ?? string.Empty)));
        }
      }

      #endregion
    }

    public virtual void Write(BuildResultCollection buildResults, TagCompound parent)
    {
      TagList buildResultsTag;

      buildResultsTag = (TagList)parent.Value.Add("BuildResults", TagType.List, TagType.Compound);

      foreach (BuildResult buildResult in buildResults)
      {
        this.Write(buildResult, (TagCompound)buildResultsTag.Value.Add(TagType.Compound));
      }
    }

    public virtual void Write(BuildResult buildResult, TagCompound container)
    {
      TagString providerNameTag;

      providerNameTag = (TagString)container.Value.Add("ProviderName", buildResult.ProviderName);

      Exception exception = buildResult.Exception;

      if (exception != null)
      {
        TagString taggedTag;

        // Only the innermost exception's message is kept. Its type and stack trace are not saved.
        taggedTag = (TagString)container.Value.Add("Exception", buildResult.Exception.GetBaseException().Message);
      }

      if (buildResult.Success)
      {
        // Success is written only when it is true.
        container.Value.Add("Success", buildResult.Success);
      }

      container.Value.Add("Timestamp", buildResult.Timestamp);

      // The "Files" list is written only for a non-null, non-empty array. Otherwise the loader
      // leaves Files unchanged.
      if (buildResult.Files != null)
      {
        if (buildResult.Files.Length != 0)
        {
          TagList filesList;

          filesList = (TagList)container.Value.Add("Files", TagType.List, TagType.String);
          filesList.Value.AddRange(buildResult.Files);
        }
      }
    }

    #endregion
  }
}
