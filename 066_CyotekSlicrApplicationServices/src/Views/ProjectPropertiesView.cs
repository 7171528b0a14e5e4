/*
 * Ties the view's controls to the application's active project in both directions. On reload, it
 * fills the image filename box, the size label, the output options editor and the overwrite
 * checkbox from the project. It then subscribes to the project's PropertyChanged event, so later
 * changes refresh only the controls they affect. Edits flow the other way too: the checkbox writes
 * AlwaysOverwrite, Browse sets ImageFileName, and typing the name of an existing file loads that
 * image into the project.
 */
#region Using Directives

using System;
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;
using Cyotek.ExceptionHandler;
using Cyotek.Windows.Forms;
using Button = System.Windows.Forms.Button;
using ComboBox = Cyotek.Windows.Forms.ComboBox;
using GroupBox = Cyotek.Windows.Forms.GroupBox;

#endregion

namespace Cyotek.Slicr.ApplicationServices.Views
{
  /// <summary>
  /// Provides the user interface for editing a Slicr project
  /// </summary>
  public partial class ProjectPropertiesView : SlicrViewInterfaceBase
  {
    #region Constants

    public const string ViewName = "Project Properties";

    #endregion

    #region Private Fields

    private readonly ComboBoxMru _imageFilenameComboBoxMru;

    #endregion

    #region Constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="ProjectPropertiesView"/> class.
    /// </summary>
    public ProjectPropertiesView()
    {
      this.InitializeComponent();

      // Created after InitializeComponent, because it needs the combo box instance that method
      // creates.
      _imageFilenameComboBoxMru = new ComboBoxMru("Image", _imageFilenameComboBox);
    }

    #endregion

    #region Overridden members

    /// <summary>
    /// Called when a refresh has been requested
    /// </summary>
    protected override void OnReloadRequested()
    {
      SlicrProject project;

      project = this.Project;

      // With no active project, nothing is refreshed and the controls keep whatever they last
      // showed.
      if (project != null)
      {
        this.UpdateImageInformation();
        this.UpdateImageSize();

        _outputOptionsEditor.Project = this.Project;
        _outputOptionsEditor.OutputOptions = (OutputOptions) this.Project.OutputOptions;
        _outputOptionsEditor.ReloadSettings();

        this.UpdateAlwaysOverwrite();

        // Subscribing only after the controls are filled means this handler reacts to later
        // project changes rather than the initial load.
        project.PropertyChanged += this.OnProjectPropertyChanged;
      }
    }

    #endregion

    #region Event Handlers

    private void AlwaysOverwriteCheckBox_CheckedChanged(object sender, EventArgs e)
    {
      if (this.Project != null)
        this.Project.AlwaysOverwrite = _alwaysOverwriteCheckBox.Checked;
    }

    private void BrowseButton_Click(object sender, EventArgs e)
    {
      string fileName;

      fileName = FileDialogHelpers.GetOpenFileName(this.Project.ImageFileName, "Image Files", "All Files", "Image Files|*.jpg;*.gif;*.png;*.tga|JPEG Images|*.jpg|Gif Images|*.gif|PNG Images|*.png|TGA Images|*.tga|All Files|*.*");

      if (!string.IsNullOrEmpty(fileName))
        this.Project.ImageFileName = fileName;
    }

    private void ImageFileNameComboBox_TextChanged(object sender, EventArgs e)
    {
      string fileName;
      string text;

      // The box shows the relative name produced by UpdateImageInformation, so it is resolved back
      // to an absolute path before the existence check.
      fileName = this.Project.GetAbsoluteFileName(_imageFilenameComboBox.Text);

      if (!string.IsNullOrEmpty(fileName))
      {
        if (File.Exists(fileName))
        {
          try
          {
            this.Project.LoadImage(fileName);
          }
          catch (Exception ex)
          {
            ExceptionManager.ProcessUserException(ex, "Unable to view image", "There was an error loading the image.");
          }

          // The error text is cleared once the file exists, even if loading threw, because that
          // failure is already reported through ExceptionManager.
          text = null;
        }
        else
          text = "File does not exist";

        _errorProvider.SetError(_imageFilenameComboBox, text);
      }
    }

    private void OnProjectPropertyChanged(object sender, PropertyChangedEventArgs e)
    {
      string p;

      // Lowercasing makes the match case-insensitive, so "FileName" and "filename" both reach the
      // first branch.
      p = e.PropertyName.ToLowerInvariant();

      if (p == "filename")
        this.UpdateImageInformation();
      else if (p == "size")
        this.UpdateImageSize();
      else if (p == "firstsegmentoffset")
      {
        // A segment offset change refreshes the filename text and reloads the output editor's
        // settings.
        this.UpdateImageInformation();
        _outputOptionsEditor.ReloadSettings();
      }
      else if (p == "imageformat")
        this.UpdateAlwaysOverwrite();
    }

    #endregion

    #region Methods

    private void UpdateAlwaysOverwrite()
    {
      if (this.Project != null)
        _alwaysOverwriteCheckBox.Checked = this.Project.AlwaysOverwrite;
    }

    private void UpdateImageInformation()
    {
      _imageFilenameComboBox.Text = this.Project.GetRelativeFileName(this.Project.ImageFileName);
    }

    private void UpdateImageSize()
    {
      _sizeLabel.Text = string.Format("{0:N0}×{1:N0}", this.Project.Size.Width, this.Project.Size.Height);
    }

    #endregion
  }
}
