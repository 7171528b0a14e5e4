/*
 * Loads a sitemap creator project from an NBT tag tree. It lets the base reader fill the shared
 * crawler settings, then reads the sitemap-specific values, build results, title replacement rules
 * and provider settings, with project change notifications held back until the load ends. Every
 * key it reads is one that SitemapCreatorProjectWriter writes. A stored version number lets older
 * files be brought up to date after loading.
 */
using System;
using System.Linq;
using Cyotek.Data.Nbt;
using Cyotek.Web.Crawler.Serialization;

namespace Cyotek.SitemapCreator
{
  public class SitemapCreatorProjectLoader : WebCrawlerProjectReader<SitemapCreatorProject>
  {
    #region  Methods

    public override SitemapCreatorProject Read(TagCompound container)
    {
      SitemapCreatorProject project;

      // The base reader builds the project and fills the crawler settings before this class adds
      // its own values.
      project = base.Read(container);

      using (IDeferredObservable updates = project.LockUpdates())
      {
        int version;

        project.ForceReadOnlyOverwrite = container.GetBooleanValue("ForceReadOnlyOverwrite");
        project.UriReplacement = container.GetStringValue("UriReplacement");

        // A new collection is assigned, and ReadBuildResults then clears it and refills it from
        // the "BuildResults" list.
        project.Results = new BuildResultCollection();
        this.ReadBuildResults(project.Results, container);

        this.ReadTitleReplacementCollection(project.TitleReplacement, container);

        this.ReadProviderSettingsCollection(project.Providers, container);

        // Files saved with a number below the writer's Version (for example 0 against the current
        // 1) get every title replacement rule switched on, so older rules stay active once the
        // Enabled flag is in use.
        version = container.GetCompound("Versions").GetIntValue("SitemapCreator");
        updates.IsUpdatePending = false;

        if (version < SitemapCreatorProjectWriter.Version)
        {
          for (int i = 0; i < project.TitleReplacement.Count; i++)
          {
            project.TitleReplacement[i].Enabled = true;
          }
        }
      }

      return project;
    }

    /// <summary>
    /// Restores one build result from its compound. "Exception", "Files" and "Success" may be
    /// absent, because the writer only adds them when there is something to record.
    /// </summary>
    public virtual void ReadBuildResult(BuildResult buildResult, TagCompound container)
    {
      buildResult.ProviderName = container.GetStringValue("ProviderName");
      buildResult.Success = container.GetBooleanValue("Success");
      buildResult.Timestamp = container.GetDateTimeValue("Timestamp");

      if (container.Contains("Exception"))
      {
        // Only the message was saved, so the rebuilt exception is a plain Exception without the
        // original type or stack trace.
        buildResult.Exception = new Exception(container.GetStringValue("Exception"));
      }

      if (container.Contains("Files"))
      {
        // Each list element is cast to TagString, matching the string list the writer creates.
        buildResult.Files = container.GetList("Files").Value.Select(e => ((TagString)e).Value).ToArray();
      }
    }

    /// <summary>
    /// Rebuilds the whole collection from the "BuildResults" list. The collection is cleared first,
    /// so a missing list leaves it empty.
    /// </summary>
    public virtual void ReadBuildResults(BuildResultCollection buildResults, TagCompound parent)
    {
      TagList buildResultsList = parent.GetList("BuildResults");

      using (IDeferredObservable updates = buildResults.LockUpdates())
      {
        buildResults.Clear();

        if (buildResultsList != null)
        {
          foreach (TagCompound container in buildResultsList.Value)
          {
            BuildResult buildResult;

            buildResult = new BuildResult();

            this.ReadBuildResult(buildResult, container);

            buildResults.Add(buildResult);
          }
        }

        updates.IsUpdatePending = false;
      }
    }

    /// <summary>
    /// Reads base configuration values first, then the provider name, its flat key/value pairs and
    /// any named sub-setting groups into AddinSettings.
    /// </summary>
    public virtual void ReadProviderSettings(ProviderSettings settings, TagCompound container)
    {
      this.ReadConfigurationItem(settings, container);

      using (IDeferredObservable updates = settings.LockUpdates())
      {
        settings.Name = container.GetStringValue("Name");

        if (container.Contains("Settings"))
        {
          // Every child of "Settings" is cast to TagString, since the writer stores each value as
          // a string and replaces null with an empty string.
          foreach (TagString setting in container.GetCompound("Settings").Value)
          {
            settings.Values.Add(setting.Name, setting.Value);
          }
        }

        if (container.Contains("SubSettings"))
        {
          TagList subSettings = container.GetList("SubSettings");

          // Each element holds a "Name" and its own "Settings" compound, which becomes one
          // NameValueCollection keyed by that name.
          foreach (TagCompound container2 in subSettings.Value)
          {
            string name;
            System.Collections.Specialized.NameValueCollection values;

            name = container2.GetStringValue("Name");
            values = new System.Collections.Specialized.NameValueCollection();

            foreach (TagString setting in container2.GetCompound("Settings").Value)
            {
              values.Add(setting.Name, setting.Value);
            }

            settings.AddinSettings.Add(name, values);
          }
        }

        updates.IsUpdatePending = false;
      }
    }

    /// <summary>
    /// Clears the collection and then adds one ProviderSettings for each compound in the
    /// "ProviderSettings" list.
    /// </summary>
    public virtual void ReadProviderSettingsCollection(ProviderSettingsCollection providerSettings, TagCompound parent)
    {
      TagList settingsList = parent.GetList("ProviderSettings");

      using (IDeferredObservable updates = providerSettings.LockUpdates())
      {
        providerSettings.Clear();

        if (settingsList != null)
        {
          foreach (TagCompound item in settingsList.Value)
          {
            ProviderSettings settings;

            settings = new ProviderSettings();

            this.ReadProviderSettings(settings, item);

            providerSettings.Add(settings);
          }
        }

        updates.IsUpdatePending = false;
      }
    }

    public virtual void ReadTitleReplacementCollection(TitleReplacementCollection items, TagCompound parent)
    {
      this.ReadStringTransformCollection(items, parent, "TitleReplacement");
    }

    #endregion
  }
}
