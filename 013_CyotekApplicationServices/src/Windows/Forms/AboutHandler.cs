/*
 * Builds the HTML content page shown in a WebBrowser and carries out the commands its links send
 * back. Handle loads an HTML template from the application's assembly resources and expands its
 * {field} tokens. It then walks the page's sections, which are marked by paired HTML comments, and
 * rewrites each one according to its name: recent folders and files, license sample files, or an
 * inline image. ProcessCommand takes a "#hint:args" fragment, picks an action from the hint, and
 * reports unknown hints and thrown exceptions in a message window. Everything reads its data from
 * the shared application object, so that object must be set before either entry point is called.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using Cyotek.ApplicationServices.Hosting;
using Cyotek.ApplicationServices.PropertySystem;
using Cyotek.ApplicationServices.Windows.Forms.Commands;
using Cyotek.ApplicationServices.Windows.Forms.Properties;
using Cyotek.Web;
using Cyotek.Windows.Forms;

namespace Cyotek.ApplicationServices.Windows.Forms
{
  #region Public Classes

  public class AboutHandler : IApplicationComponent
  {
    #region Constants

    /// <summary>
    /// Opening text of an image placeholder of the form {image:name}; ProcessImage reads the name
    /// up to the next closing brace.
    /// </summary>
    private const string _dataOpen = "{image:";

    /// <summary>
    /// Prefix of a section's end marker; a full end marker is this text, the section name and "
    /// --&gt;".
    /// </summary>
    private const string _endSectionFormat = "<!--/Section:";

    /// <summary>
    /// Prefix of a section's start marker; the name follows it and runs up to " --&gt;".
    /// </summary>
    private const string _startSectionFormat = "<!--Section:";

    #endregion

    #region Fields

    /// <summary>
    /// Source of names, version, settings, recent items, configuration and resources; it can be
    /// swapped through the explicit interface setter.
    /// </summary>
    private IApplication _application;

    #endregion

    #region Constructors

    public AboutHandler(IApplication application)
    {
      _application = application;
    }

    #endregion

    #region Properties

    public IApplication Application
    {
      get { return _application; }
    }

    IApplication IApplicationComponent.Application
    {
      get { return _application; }
      set { _application = value; }
    }

    #endregion

    #region Methods

    /// <summary>
    /// Only a URI whose absolute path matches "about:blank" (ignoring case) renders the content
    /// page; any other URI only raises a warning.
    /// </summary>
    public virtual void Handle(WebBrowser control, Uri uri)
    {
      if (string.Equals(uri.AbsolutePath, "about:blank", StringComparison.OrdinalIgnoreCase))
      {
        control.DocumentText = this.ProcessSections(this.LoadResource("ContentPage.html"));
      }
      else
      {
        MessageWindow.Show(string.Format("Unknown URI to navigate: {0}", uri), MessageBoxIcon.Warning);
      }
    }

    /// <summary>
    /// For "#help:topic", offset is 5, uiHint becomes "help" and args becomes "topic", so the help
    /// URI gets "#topic" appended. With no colon, the whole fragment without its leading '#' is the
    /// hint and args is null.
    /// </summary>
    public virtual void ProcessCommand(string fragment)
    {
      try
      {
        int offset;
        string uiHint;
        string args;

        offset = fragment.IndexOf(':');

        fragment = WebEncoding.UrlDecode(fragment);

        if (offset == -1)
        {
          uiHint = fragment.TrimStartChar('#');
          args = null;
        }
        else
        {
          uiHint = fragment.Substring(0, offset).TrimStartChar('#');
          // Args go through the same field expansion as the page, so links can carry tokens such
          // as {ApplicationName}.
          args = this.ReplaceFields(fragment.Substring(offset + 1));
        }

        if (string.Equals(uiHint, "loadfile", StringComparison.OrdinalIgnoreCase))
        {
          _application.Open(args);
        }
        else if (string.Equals(uiHint, "changeLog", StringComparison.OrdinalIgnoreCase))
        {
          _application.LaunchUri(new Uri(CyotekUri.GetRevisionHistoryUri()), LaunchUriOption.AutomaticallyAllowAccess);
        }
        else if (string.Equals(uiHint, "forum", StringComparison.OrdinalIgnoreCase))
        {
          _application.LaunchUri(new Uri(CyotekUri.GetForumUri()), LaunchUriOption.AutomaticallyAllowAccess);
        }
        else if (string.Equals(uiHint, "createIssue", StringComparison.OrdinalIgnoreCase))
        {
          _application.LaunchUri(new Uri(CyotekUri.GetCreateIssueUri()), LaunchUriOption.AutomaticallyAllowAccess);
        }
        else if (string.Equals(uiHint, "openSampleFile", StringComparison.OrdinalIgnoreCase))
        {
          WindowsExplorer.OpenFolderInExplorer(_application.Configuration.SamplesPath);
        }
        else if (string.Equals(uiHint, "command", StringComparison.OrdinalIgnoreCase))
        {
          ICommand command;

          // The registry lookup uses the text after the colon as the command name; a null result
          // is reported rather than executed.
          command = _application.Configuration.CommandRegistry.GetCommand(args);
          if (command != null)
          {
            command.Execute(CommandSource.ContentPage);
          }
          else
          {
            MessageWindow.Show(string.Format("Command not found: {0}", args), MessageBoxIcon.Warning);
          }
        }
        else if (string.Equals(uiHint, "help", StringComparison.OrdinalIgnoreCase))
        {
          string uri;

          uri = CyotekUri.GetProductHelpUri();

          if (!string.IsNullOrEmpty(args))
          {
            uri += "#" + args;
          }

          _application.LaunchUri(new Uri(uri), LaunchUriOption.AutomaticallyAllowAccess);
        }
        else if (string.Equals(uiHint, "openWith", StringComparison.OrdinalIgnoreCase))
        {
          WindowsExplorer.OpenObjectInExplorer(args);
        }
        else if (string.Equals(uiHint, "donate", StringComparison.OrdinalIgnoreCase))
        {
          _application.LaunchUri(new Uri(CyotekUri.GetDonateUri()), LaunchUriOption.AutomaticallyAllowAccess);
        }
        else
        {
          MessageWindow.Show(string.Format("Command not found: {0}", fragment), MessageBoxIcon.Warning);
        }
      }
      catch (Exception ex)
      {
        MessageWindow.Show(ex, "A fatal error occurred attempting to handle a user command");
      }
    }

    /// <summary>
    /// Returns the index of the named start marker, or -1 if it is absent. When the matching end
    /// marker is also found, sectionData spans from the start marker through the '&gt;' of the end
    /// marker, so its length is endIndex - startIndex + 1. If the start marker is found but the end
    /// marker is not, sectionData stays null.
    /// </summary>
    protected int GetNamedSection(string data, int startIndex, string sectionName, out string sectionData)
    {
      int endIndex;

      sectionData = null;

      // start
      startIndex = data.IndexOf(_startSectionFormat + sectionName + " -->", startIndex, StringComparison.OrdinalIgnoreCase);

      if (startIndex != -1)
      {
        // end
        endIndex = data.IndexOf(_endSectionFormat + sectionName + " -->", startIndex, StringComparison.InvariantCultureIgnoreCase);

        if (endIndex != -1)
        {
          endIndex = data.IndexOf('>', endIndex);

          sectionData = data.Substring(startIndex, endIndex - (startIndex - 1));
        }
      }

      return startIndex;
    }

    /// <summary>
    /// Finds the first start marker of any name at or after startIndex and reads its name from the
    /// text between the prefix and " --&gt;". Results follow GetNamedSection: the marker index or
    /// -1, with sectionData null when no matching end marker follows.
    /// </summary>
    protected int GetSection(string data, int startIndex, out string sectionName, out string sectionData)
    {
      int startOffset;
      int endIndex;

      sectionName = null;
      sectionData = null;

      // start
      startIndex = string.IsNullOrEmpty(data) ? -1 : data.IndexOf(_startSectionFormat, startIndex, StringComparison.InvariantCultureIgnoreCase);
      if (startIndex != -1)
      {
        startOffset = startIndex + _startSectionFormat.Length;
        // name
        sectionName = data.Substring(startOffset, data.IndexOf(" -->", startOffset, StringComparison.InvariantCultureIgnoreCase) - startOffset);

        // end
        endIndex = data.IndexOf(string.Concat(_endSectionFormat, sectionName, " -->"), startIndex, StringComparison.InvariantCultureIgnoreCase);
        if (endIndex != -1)
        {
          // attribs
          endIndex = data.IndexOf('>', endIndex);

          sectionData = data.Substring(startIndex, endIndex - (startIndex - 1));
        }
      }

      return startIndex;
    }

    /// <summary>
    /// Looks for the resource in the assembly of the concrete application type. If the name cannot
    /// be resolved or no stream is returned, the built-in TextResource is used instead, and either
    /// text then has its fields expanded.
    /// </summary>
    protected string LoadResource(string name)
    {
      string result;
      string fullName;
      Assembly assembly;

      assembly = _application.GetType().Assembly;
      fullName = AssemblyHelpers.GetResourceName(assembly, name);

      result = null;
      if (fullName != null)
      {
        Stream stream;

        stream = assembly.GetManifestResourceStream(fullName);
        if (stream != null)
        {
          using (TextReader reader = new StreamReader(stream))
          {
            result = reader.ReadToEnd();
          }
        }
      }

      if (result == null)
      {
        result = global::Cyotek.ApplicationServices.Windows.Forms.Properties.Resources.TextResource;
      }

      return this.ReplaceFields(result);
    }

    /// <summary>
    /// Replaces the first {image:name} placeholder with a base64 PNG data URI taken from an
    /// assembly resource. This happens only when the browser emulation version is above the
    /// constant. In every other case, including an empty name or an empty resource, the empty
    /// builder is returned, so the whole section is dropped.
    /// </summary>
    protected string ProcessImage(string data)
    {
      StringBuilder builder;
      const int _minimumVersion = 8000;

      builder = new StringBuilder();

      if ((int)BrowserEmulation.GetBrowserEmulationVersion() > _minimumVersion)
      {
        int startIndex;

        startIndex = data.IndexOf(_dataOpen, StringComparison.InvariantCultureIgnoreCase);

        if (startIndex != -1)
        {
          string fileName;
          int endIndex;

          endIndex = data.IndexOf('}', startIndex);

          fileName = data.Substring(startIndex + _dataOpen.Length, endIndex - (startIndex + _dataOpen.Length));

          if (!string.IsNullOrEmpty(fileName))
          {
            byte[] resource;

            resource = AssemblyHelpers.GetResource(_application.GetType().Assembly, fileName, false);
            if (resource.Length > 0)
            {
              builder.Append(data, 0, startIndex);
              builder.Append("data:image/png;base64,");
              builder.Append(Convert.ToBase64String(resource));
              // Copies everything after the closing brace, so only this one placeholder is
              // replaced.
              builder.Append(data, endIndex + 1, data.Length - (endIndex + 1));
            }
          }
        }
      }

      return builder.ToString();
    }

    /// <summary>
    /// Lowercases the name so that section names match without regard to case; sections with any
    /// other name are returned unchanged.
    /// </summary>
    protected virtual string ProcessSection(string name, string data)
    {
      string type;

      type = name.ToLowerInvariant();

      switch (type)
      {
        case "changelog":
          data = this.ShowChangeLog(data);
          break;
        case "license":
          data = this.ShowLicense(data);
          break;
        case "image":
          data = this.ProcessImage(data);
          break;
      }

      return data;
    }

    /// <summary>
    /// Name and version tokens are merged only when a '{' is present. The external tools callback,
    /// when set, runs on every string either way.
    /// </summary>
    protected virtual string ReplaceFields(string data)
    {
      IDictionary<string, string> fields;

      if (data.Contains('{'))
      {
        fields = new Dictionary<string, string>();

        fields.Add("ApplicationName", _application.ApplicationName);
        fields.Add("Version", _application.Version.ToString());

        data = data.MailMerge(fields, '{', '}');
      }

      if (_application.ExternalTools.ExpandStringCallback != null)
      {
        data = _application.ExternalTools.ExpandStringCallback(data);
      }

      return data;
    }

    /// <summary>
    /// Returns a new dictionary on every call, so file fields added for one item never carry over
    /// to the next.
    /// </summary>
    private IDictionary<string, string> GetExpansionVariables()
    {
      IDictionary<string, string> result;

      result = new Dictionary<string, string>();

      ExternalToolCollection.AddDefaultVariables(_application, result);

      return result;
    }

    /// <summary>
    /// Appends one merged copy of the template for each non-empty item, stopping after
    /// min(collection count, MaximumRecentItems) lines. For example, with 5 items and a limit of 3,
    /// 3 lines are written. Empty entries are skipped and do not count toward the limit. Tokens in
    /// the template are delimited by double quotes.
    /// </summary>
    private void ProcessMruCollection(ICollection<string> collection, StringBuilder builder, string format)
    {
      IDictionary<string, string> variables;
      int count;
      int maximumCount;
      int added;

      count = collection.Count;

      if (count > 0)
      {
        maximumCount = Math.Min(collection.Count, _application.Settings.MaximumRecentItems);
        added = 0;

        foreach (string item in collection)
        {
          if (!string.IsNullOrEmpty(item))
          {
            variables = this.GetExpansionVariables();

            TokenHelpers.AddFileFields(variables, item);

            builder.AppendLine(format.MailMerge(variables, "\"", "\""));

            added++;

            if (added >= maximumCount)
            {
              break;
            }
          }
        }
      }
    }

    /// <summary>
    /// Each section, markers included, is cut out and replaced by its processed text, and the
    /// search resumes one character past the old start. That step keeps the loop from finding the
    /// same marker again when the replacement still begins with it. A null replacement concatenates
    /// as empty text, which removes the section.
    /// </summary>
    private string ProcessSections(string data)
    {
      int startIndex;

      startIndex = 0;

      do
      {
        string sectionName;
        string sectionData;

        startIndex = this.GetSection(data, startIndex, out sectionName, out sectionData);

        if (startIndex != -1)
        {
          data = data.Substring(0, startIndex) + this.ProcessSection(sectionName, sectionData) + data.Substring(startIndex + sectionData.Length);

          startIndex++;
        }
      } while (startIndex != -1);

      return data;
    }

    /// <summary>
    /// Uses the "changeSet" sub-section as a line template and emits recent folders first and then
    /// recent files in its place. When the sub-section is missing, an empty string is returned and
    /// the section disappears from the page.
    /// </summary>
    private string ShowChangeLog(string data)
    {
      StringBuilder builder;
      int startIndex;
      string section;

      builder = new StringBuilder();
      startIndex = this.GetNamedSection(data, 0, "changeSet", out section);

      if (!string.IsNullOrEmpty(section))
      {
        // copy up to us
        builder.Append(data, 0, startIndex);

        // recent folders
        this.ProcessMruCollection(_application.RecentFolders, builder, section);

        // recent files
        this.ProcessMruCollection(_application.RecentFiles, builder, section);

        // copy remaining file to us
        builder.Append(data, startIndex + section.Length, data.Length - (startIndex + section.Length));
      }

      return builder.ToString();
    }

    /// <summary>
    /// Reads "License Files.txt" from the samples folder, one relative path per line, and stops at
    /// the first blank line. Each path is combined with the folder and merged into the "license"
    /// sub-section template. A missing folder or file, or any exception, yields null. A missing
    /// template yields an empty string.
    /// </summary>
    private string ShowLicense(string data)
    {
      StringBuilder builder;
      string result;

      result = null;

      try
      {
        string samplesPath;

        samplesPath = _application.Configuration.SamplesPath;

        if (!string.IsNullOrEmpty(samplesPath))
        {
          if (Directory.Exists(samplesPath))
          {
            string mruFile;

            mruFile = Path.Combine(samplesPath, "License Files.txt");

            if (File.Exists(mruFile))
            {
              List<string> mruList;
              int startIndex;
              string section;

              builder = new StringBuilder();
              startIndex = this.GetNamedSection(data, 0, "license", out section);

              if (!string.IsNullOrEmpty(section))
              {
                builder.Append(data, 0, startIndex);

                mruList = new List<string>();

                using (StreamReader reader = new StreamReader(mruFile))
                {
                  string item;

                  while (!string.IsNullOrEmpty(item = reader.ReadLine()))
                  {
                    mruList.Add(Path.Combine(samplesPath, item));
                  }
                }

                this.ProcessMruCollection(mruList, builder, section);

                builder.Append(data, startIndex + section.Length, data.Length - (startIndex + section.Length));
              }

              result = builder.ToString();
            }
          }
        }
      }
      catch
      {
        // don't worry; just don't do anything fancy
      }

      return result;
    }

    #endregion
  }

  #endregion
}
