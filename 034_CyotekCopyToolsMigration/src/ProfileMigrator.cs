/*
 * Upgrades an XML settings file to the newest schema version by reading the input file, applying
 * each migration step whose version is newer than the file's root Version attribute, and saving
 * the result to the output file. IsMigrationRequired decides whether to run at all by comparing
 * the existing output file's version with the current one. Migrate then re-stamps the root's
 * version, about, edition and timestamp attributes and copies any existing output file to a
 * numbered backup before overwriting it. Set the file name and flag properties before calling
 * either method.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Xml;
using Cyotek.Xml;

namespace Cyotek.CopyTools.Migration
{
  public sealed class ProfileMigrator
  {
    #region Constants

    private const string _versionsRepo = "zip";

    private const string _format_local = "local";

    private static readonly Version _version_1_0_1_0 = new Version("1.0.1.0");

    private static readonly Version _version_1_0_0_1 = new Version("1.0.0.1");

    /// <summary>
    /// Migrated files are stamped with this version, and IsMigrationRequired compares the output
    /// file against it, so a new migration step needs a new version constant assigned here.
    /// </summary>
    private static readonly Version _currentVersion = _version_1_0_1_0;

    private const string _useMultipleThreadsForScanning_attribute = "UseMultipleThreadsForScanning";

    #endregion

    #region Instance Fields

    /// <summary>
    /// Migrate sets this whenever the output file already exists, so it holds a path even when
    /// TakeBackup is false and no copy was made.
    /// </summary>
    private string _backupFileName;

    private string _inputFileName;

    private string _outputFileName;

    /// <summary>
    /// When true, IsMigrationRequired returns true without looking at either file.
    /// </summary>
    private bool _force;

    private bool _takeBackup;

    #endregion

    #region Constructors

    public ProfileMigrator()
    {
      // Backups are on by default; callers must clear TakeBackup to skip the copy.
      _takeBackup = true;
    }

    #endregion

    #region Public Properties

    public string BackupFileName
    {
      get { return _backupFileName; }
      set { _backupFileName = value; }
    }

    public string InputFileName
    {
      get { return _inputFileName; }
      set { _inputFileName = value; }
    }

    public string OutputFileName
    {
      get { return _outputFileName; }
      set { _outputFileName = value; }
    }

    public bool Force
    {
      get { return _force; }
      set { _force = value; }
    }

    public bool TakeBackup
    {
      get { return _takeBackup; }
      set { _takeBackup = value; }
    }

    #endregion

    #region Public Methods

    /// <summary>
    /// Determines whether the migration process should be run.
    /// </summary>
    /// <returns><c>true</c> if migration should be run; otherwise <c>false</c>.</returns>
    public bool IsMigrationRequired()
    {
      return _force ||
             (
               File.Exists(_inputFileName) &&
               (!File.Exists(_outputFileName) ||
                (this.ConfigurationVersion(_outputFileName) < _currentVersion)
               )
             );
    }

    /// <summary>
    /// Loads the whole document just to read the root's Version attribute; the Version constructor
    /// throws if that text is not a valid version string.
    /// </summary>
    private Version ConfigurationVersion(string fileName)
    {
      XmlDocument document;

      document = new XmlDocument();
      document.Load(fileName);

      return new Version(document.DocumentElement.AttributeAsString(Schema.ConfigurationAttributes.Version));
    }

    /// <summary>
    /// Migrates the input configuration file to the output file.
    /// </summary>
    public void Migrate()
    {
      XmlDocument document;
      XmlElement root;
      Version version;

      document = new XmlDocument();

      // load the existing configuration, grab the version
      document.Load(_inputFileName);

      root = document.DocumentElement;
      if (root == null)
      {
        throw new InvalidDataException("Unable to find document root.");
      }

      version = new Version(root.AttributeAsString(Schema.ConfigurationAttributes.Version));

      // perform any migrations that need to be done, in order
      if (version < _version_1_0_0_1)
      {
        this.Migrate_1_0_0_1(root);
      }

      if (version < _version_1_0_1_0)
      {
        this.Migrate_1_0_1_0_Setting(root);
      }

      // update the version
      root.Attributes[Schema.ConfigurationAttributes.Version].Value = _currentVersion.ToString();

      // update the about attribute
      root.Attributes[Schema.ConfigurationAttributes.About].Value = AssemblyHelpers.GetProductTitle() + " " + AssemblyHelpers.GetProductVersion();
      // Assigning through the Attributes indexer expects these root attributes to already exist in
      // the input.
      root.Attributes[Schema.ConfigurationAttributes.Edition].Value = AssemblyHelpers.GetProductEdition();

      // update the date
      root.Attributes[Schema.ConfigurationAttributes.Timestamp].Value = SystemTime.UtcNow.ToString("yyyy-MM-dd HH:mm:ss");

      // backup the original
      if (_outputFileName != null && File.Exists(_outputFileName))
      {
        _backupFileName = Cyotek.IO.File.GetNextBackupFileName(Path.Combine(Path.GetDirectoryName(_outputFileName), string.Format("Settings_{0}to{1}.xml", version, _currentVersion)));

        if (_takeBackup)
        {
          // Overwrite is passed as true, so an existing file at the backup path is replaced.
          File.Copy(_outputFileName, _backupFileName, true);
        }
      }

      // save the migrated version
      document.Save(_outputFileName);
    }

    #endregion

    #region Private Methods

    /// <summary>
    /// Creates the attribute in the node's owning document and appends it;
    /// XmlAttributeCollection.Append replaces any existing attribute with the same name rather than
    /// duplicating it.
    /// </summary>
    private XmlAttribute AddAttribute(XmlNode node, string name, string value)
    {
      XmlDocument doc;
      XmlAttribute attribute;

      doc = node.OwnerDocument;

      attribute = doc.CreateAttribute(name);
      attribute.Value = value;

      node.Attributes.Append(attribute);

      return attribute;
    }

    /// <summary>
    /// Profiles with no c4:Format attribute are given "local". The later branches leave a value
    /// already containing "local" (any case) alone and otherwise append it, turning "zip" into
    /// "zip,local".
    /// </summary>
    private void Migrate_1_0_0_1(XmlNode root)
    {
      // profiles without a format are given the local format
      foreach (XmlNode node in root.SelectNodes("//Profile[not(@c4:Format)]"))
      {
        XmlAttribute formatAttribute;

        formatAttribute = (XmlAttribute)node.Attributes.GetNamedItem("c4:Format");

        if (formatAttribute == null)
        {
          AddAttribute(node, "c4:Format", _format_local);
          continue;
        }

        if (string.IsNullOrEmpty(formatAttribute.Value))
        {
          formatAttribute.Value = _format_local;
          continue;
        }

        if (formatAttribute.Value.Contains(_format_local, StringComparison.OrdinalIgnoreCase))
        {
          continue;
        }

        formatAttribute.Value += "," + _format_local;
      }
    }

    /// <summary>
    /// The substring check skips the rebuild when the filter cannot be present. Otherwise entries
    /// are compared trimmed but kept untrimmed: removing "y" from "x, y,z" splits to "x", " y", "z"
    /// and rebuilds "x,z".
    /// </summary>
    private string RemoveFilterValue(string filters, string filter)
    {
      if (filters.Contains(filter, StringComparison.OrdinalIgnoreCase))
      {
        StringBuilder builder;

        builder = StringBuilderCache.Acquire();
        foreach (string value in filters.SplitEx(','))
        {
          if (!string.Equals(value.TrimWhitespace(), filter, StringComparison.OrdinalIgnoreCase))
          {
            if (builder.Length != 0)
            {
              builder.Append(',');
            }

            builder.Append(value);
          }
        }

        filters = builder.ToString();
      }

      return filters;
    }

    /// <summary>
    /// These steps run in this fixed order on the same document, each rewriting the nodes it
    /// selects in place.
    /// </summary>
    private void Migrate_1_0_1_0_Setting(XmlNode root)
    {
      this.RemoveSecondaryAttributes(root);
      this.MigrateFilters(root, "Scanner");
      this.MigrateFilters(root, "FilterParentPlaceholder");
      this.MigrateZipSettings(root);
      this.MigrateFilterValues(root);
    }

    private void RemoveSecondaryAttributes(XmlNode root)
    {
      foreach (XmlNode node in root.SelectNodes("//Profile[not(@c4:SecondaryVerificationMethod) and not(@c4:SecondaryEnabled)]"))
      {
        node.Attributes.Remove(node.Attributes["c4:SecondaryVerificationMethod"]);
        node.Attributes.Remove(node.Attributes["c4:SecondaryEnabled"]);
      }
    }

    /// <summary>
    /// Each matched element gets ID="filter", and its direct Filter children are moved, in their
    /// original order, into a new Filters element appended as its last child.
    /// </summary>
    private void MigrateFilters(XmlNode root, string parent)
    {
      foreach (XmlNode node in root.SelectNodes("//Profile/" + parent))
      {
        List<string> filter;
        List<XmlNode> filterNodes;

        this.AddAttribute(node, "ID", "filter");

        filter = new List<string>();
        filterNodes = new List<XmlNode>();

        // The matches are copied to a list first so the removals below do not happen while the
        // selection is being enumerated.
        foreach (XmlNode filterNode in node.SelectNodes("Filter"))
        {
          filterNodes.Add(filterNode);
        }

        foreach (XmlNode filterNode in filterNodes)
        {
          filter.Add(filterNode.InnerText);
          node.RemoveChild(filterNode);
        }

        XmlNode newNode;

        newNode = node.OwnerDocument.CreateElement("Filters");
        node.AppendChild(newNode);

        foreach (string filterValue in filter)
        {
          XmlNode inputNode;

          inputNode = node.OwnerDocument.CreateElement("Filter");
          inputNode.InnerText = filterValue;

          newNode.AppendChild(inputNode);
        }
      }
    }

    private void MigrateZipSettings(XmlNode root)
    {
      foreach (XmlNode node in root.SelectNodes("//Profile/Zip"))
      {
        XmlNode settingsNode;

        settingsNode = node.SelectSingleNode("SettingsNodePlaceholder");

        // Only Zip profiles whose settings attribute matches (ignoring case) are rewritten; the
        // Location removal at the end still applies to every Zip profile.
        if (string.Equals("SettingsValuePlaceholder", settingsNode.AttributeAsString("SettingsAttributePlaceholder"), StringComparison.OrdinalIgnoreCase))
        {
          ZipCopyFlags flags;
          XmlAttribute attribute;
          XmlAttribute locationAttribute;
          XmlNode verifyNode;

          settingsNode.Attributes["SettingsAttributePlaceholder"].Value = "NewSettingsValuePlaceholder";

          verifyNode = node.SelectSingleNode("CopyVerification");
          verifyNode.Attributes["VerificationAttributePlaceholder"].Value = "VerificationValuePlaceholder";

          locationAttribute = (XmlAttribute)settingsNode.Attributes.GetNamedItem("Location");

          // Location moves to the verification node, defaulting to "DestinationFile" when missing
          // or empty.
          this.AddAttribute(verifyNode, "Location", string.IsNullOrEmpty(locationAttribute == null ? null : locationAttribute.InnerText) ? "DestinationFile" : locationAttribute.InnerText);

          attribute = (XmlAttribute)settingsNode.Attributes.GetNamedItem("NewFileOnOverwrite");

          // The old attribute's text is tested by case-sensitive substring:
          // "Enabled,NotOnTemporary" sets both flags, an empty or missing value leaves None, and
          // the result is written as the enum's text.
          flags = ZipCopyFlags.None;

          if (!string.IsNullOrEmpty(attribute == null ? null : attribute.Value))
          {
            string value;

            value = attribute.Value;

            if (value.Contains("Enabled"))
            {
              flags |= ZipCopyFlags.StartNewFile;
            }

            if (value.Contains("NotOnTemporary"))
            {
              flags |= ZipCopyFlags.DoNotUseDestinationForTemporaryArchive;
            }
          }

          this.AddAttribute(verifyNode, "NewFileOnOverwrite", flags.ToString());
        }

        settingsNode.Attributes.RemoveNamedItem("Location");
      }
    }

    /// <summary>
    /// Every matching node that has the attribute has both listed values stripped from its
    /// comma-separated list through RemoveFilterValue; nodes without it are skipped.
    /// </summary>
    private void MigrateFilterValues(XmlNode root)
    {
      foreach (XmlNode node in root.SelectNodes("//FilterValuesNodePlaceholder"))
      {
        XmlAttribute attribute;

        attribute = (XmlAttribute)node.Attributes.GetNamedItem("FilterValuesAttributePlaceholder");

        if (attribute != null)
        {
          string value;

          value = attribute.Value;
          value = this.RemoveFilterValue(value, "FirstFilterValuePlaceholder");
          value = this.RemoveFilterValue(value, "SecondFilterValuePlaceholder");

          attribute.Value = value;
        }
      }
    }

    #endregion
  }
}
