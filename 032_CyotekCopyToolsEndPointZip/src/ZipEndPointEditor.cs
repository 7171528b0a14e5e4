/*
 * Moves a zip destination's settings between a ZipEndPointConfiguration and the editor's controls.
 * OnLoad copies the first location, three copy flags and the compression level into the controls,
 * and OnApply writes them back. Validate needs a non-empty destination, then expands tokens in it
 * and in each source location, rejecting a destination that is not a valid full path or that lies
 * inside a source folder.
 */
using System;
using System.Windows.Forms;
using Cyotek.Collections;
using Cyotek.CopyTools.Editors;
using Cyotek.IO;
using Cyotek.Windows.Forms;

namespace Cyotek.CopyTools.EndPoint.Zip
{
  /// <summary>
  /// Provides a user interface for defining the values of a zip file end point.
  /// </summary>
  /// <seealso cref="UserControl"/>
  internal sealed partial class ZipEndPointEditor : UserControl, IEndPointEditorControl
  {
    #region Constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="ZipEndPointEditor" /> class.
    /// </summary>
    public ZipEndPointEditor()
    {
      // InitializeComponent creates the controls that every interface member below reads and
      // writes, so it must run first.
      this.InitializeComponent();
    }

    #endregion

    #region IEndPointEditorControl Interface

    string IEndPointEditorControl.HelpTopic
    {
      get { return ZipConstants.ZipHelpTopic; }
    }

    void IEndPointEditorControl.OnApply(Profile profile, EndPointConfiguration configuration, EndPoints endPoint)
    {
      ZipEndPointConfiguration zipConfiguration;
      LocationCollection locations;
      ZipCopyFlags copyFlags;

      zipConfiguration = (ZipEndPointConfiguration)configuration;

      locations = zipConfiguration.Locations;
      // Clearing before adding leaves exactly one location, the combo box text, even if the
      // configuration held several.
      locations.Clear();
      locations.Add(this.comboBox1.Text);

      // Starting from None means an unchecked box clears its flag instead of keeping an earlier
      // value.
      copyFlags = ZipCopyFlags.None;
      if (this.checkBox1.Checked)
      {
        copyFlags |= ZipCopyFlags.StartNewFile;
      }
      if (this.checkBox2.Checked)
      {
        copyFlags |= ZipCopyFlags.DoNotUseDestinationForTemporaryArchive;
      }
      if (_zip64Option.Checked)
      {
        copyFlags |= ZipCopyFlags.UseZip64;
      }
      zipConfiguration.CopyFlags = copyFlags;
      zipConfiguration.CompressionLevel = this.trackBar1.Value;
    }

    void IEndPointEditorControl.OnLoad(Profile profile, EndPointConfiguration configuration, EndPoints endPoint)
    {
      ZipEndPointConfiguration zipConfiguration;

      zipConfiguration = (ZipEndPointConfiguration)configuration;
      // An empty location list leaves the combo box text as it is.
      if (zipConfiguration.Locations.Count != 0)
      {
        this.comboBox1.Text = zipConfiguration.Locations[0];
      }
      this.checkBox1.Checked = (zipConfiguration.CopyFlags & ZipCopyFlags.StartNewFile) != 0;
      this.checkBox2.Checked = (zipConfiguration.CopyFlags & ZipCopyFlags.DoNotUseDestinationForTemporaryArchive) != 0;
      _zip64Option.Checked = (zipConfiguration.CopyFlags & ZipCopyFlags.UseZip64) != 0;
      // The stored level is limited to the track bar's Minimum and Maximum before assignment, so
      // an out-of-range level read from configuration is not passed to the control as is.
      this.trackBar1.Value = zipConfiguration.CompressionLevel.Clamp(this.trackBar1.Minimum, this.trackBar1.Maximum);
    }

    bool IEndPointEditorControl.Validate(Profile profile, EndPointConfiguration configuration, EndPoints endPoint)
    {
      bool result;

      // Stays false on an empty destination, so validation fails after the message.
      result = false;

      if (String.IsNullOrEmpty(this.comboBox1.Text))
      {
        MessageWindow.Show(Errors.NoZipLocation, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
      }
      else
      {
        TokenServiceManager services;

        result = true;

        services = TokenReplacementServiceManager.CreateManager();

        foreach (string source in profile.Source.Locations)
        {
          string destination;
          string sourcePath;

          destination = services.Replace(this.comboBox1.Text, profile);
          // The trailing separator makes the prefix test match whole folder names: source C:/data
          // becomes C:/data/, so C:/data2.zip passes but C:/data/out.zip does not.
          sourcePath = services.Replace(source, profile).AppendIfMissing(Path.AltDirectorySeparatorChar);

          if (!Path.IsValidFullPath(destination))
          {
            MessageWindow.Show(String.Format(Errors.NoValidDestinationPath, destination), Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            result = false;
            // The first failure shows one message and stops checking the remaining sources.
            break;
          }

          if (destination.StartsWith(sourcePath))
          {
            MessageWindow.Show(Errors.SelfCopy, sourcePath + " -> " + destination, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
            result = false;
            break;
          }
        }
      }

      return result;
    }

    #endregion
  }
}
