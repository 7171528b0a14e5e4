/*
 * Edits the destination locations of a profile with a location box and a list of further
 * directories. The location box can be filled by typing, by a folder browser or by inserting a
 * parameter token. OnLoad refills the list from the profile. GetLocations merges the location box
 * and the list into one normalized, de-duplicated list, which OnApply and Validate both use.
 * Validate requires at least one location. When the destination is being edited and the source
 * supports filtering, it also expands tokens and rejects any destination that is not a valid full
 * path or that lies inside a source folder.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Cyotek.CopyTools.Editors;
using Cyotek.Windows.Forms;
using ListBox = System.Windows.Forms.ListBox;

namespace Cyotek.CopyTools.EndPoint.Local
{
  internal sealed class LocalDestinationEditorControl : UserControl, IEndPointEditorControl
  {
    #region Fields

    private IContainer components;

    #endregion

    #region Constructors

    public LocalDestinationEditorControl()
    {
      this.InitializeComponent();
    }
    #endregion

    #region Event Handlers

    /// <summary>
    /// Stores the text as typed; trailing separators are only trimmed later, by GetLocations. An
    /// empty box or text that FindStringExact already matches in the list adds nothing.
    /// </summary>
    private void AddButtonClickHandler(object sender, EventArgs e)
    {
      string directory;
      directory = this.locationComboBox.Text;

      if (!string.IsNullOrEmpty(directory) && this.directoriesListBox.FindStringExact(directory) == -1)
      {
        this.directoriesListBox.Items.Add(directory);
      }
    }

    private void BrowseButtonClickHandler(object sender, EventArgs e)
    {
      OpenFolderDialog dialog;

      dialog = new OpenFolderDialog();
      // Seeds the dialog with the current text; the box only changes if the user confirms with OK.
      dialog.DefaultFolder = this.locationComboBox.Text;
      dialog.Title = "Choose a folder";

      using (dialog)
      {
        if (dialog.ShowDialog(this) == DialogResult.OK)
        {
          this.locationComboBox.Text = dialog.SelectedPath;
        }
      }
    }

    private void ParametersMenuButtonMenuClickHandler(object sender, MenuButtonEventArgs e)
    {
      // The item's Tag holds the text to insert, so items with a null or empty Tag do nothing.
      if (e.Item.Tag != null && !string.IsNullOrEmpty(e.Item.Tag.ToString()))
      {
        if (this.locationComboBox.SelectionLength != 0)
        {
          // Replaces the selected span with the tag. For example, with text "C:\a\b", selection
          // start 3 and length 1, and tag "{x}", the result is "C:\{x}\b".
          this.locationComboBox.Text = this.locationComboBox.Text.Substring(0, this.locationComboBox.SelectionStart) + e.Item.Tag + this.locationComboBox.Text.Substring(this.locationComboBox.SelectionStart + this.locationComboBox.SelectionLength);
        }
        else
        {
          int start;

          // With no selection, inserts at the caret and moves the caret past the inserted text, so
          // that repeated inserts follow one another.
          start = this.locationComboBox.SelectionStart;
          this.locationComboBox.Text = this.locationComboBox.Text.Insert(start, e.Item.Tag.ToString());
          this.locationComboBox.SelectionStart = start + e.Item.Tag.ToString().Length;
        }
      }
    }

    /// <summary>
    /// Removes one trailing separator, except from paths of three characters or fewer such as the
    /// root "C:\", and except from UNC paths. For example, "C:\Temp\" becomes "C:\Temp", while
    /// "C:\Temp\\" only loses its last character.
    /// </summary>
    private string NormalizePath(string path)
    {
      if (!string.IsNullOrEmpty(path) && path.Length > 3 && path.EndsWithAny(Cyotek.IO.Path.DirectorySeparators) && !Cyotek.IO.Path.IsUncPath(path))
      {
        // strip any trailing slash, but only of the path isn't a root path
        path = path.Substring(0, path.Length - 1);
      }

      return path;
    }

    private void DirectoriesListBoxMouseDoubleClickHandler(object sender, MouseEventArgs e)
    {
      int index;

      // Uses the current selection rather than the clicked point. The entry moves back into the
      // location box for editing and leaves the list.
      index = this.directoriesListBox.SelectedIndex;

      if (index != -1)
      {
        this.locationComboBox.Text = this.directoriesListBox.Items[index].ToString();
        this.directoriesListBox.Items.RemoveAt(index);
      }
    }

    private void DirectoriesListBoxSelectedIndexChangedHandler(object sender, EventArgs e)
    {
      // Keeping Remove disabled without a selection means that RemoveButtonClickHandler never
      // receives index -1.
      this.removeButton.Enabled = this.directoriesListBox.SelectedIndex != -1;
    }

    /// <summary>
    /// Builds a new list on each call, with the location box first and then the list items in
    /// order. Each entry is normalized, and an item equal to one already taken, by List.Contains
    /// string equality, is skipped.
    /// </summary>
    private List<string> GetLocations()
    {
      List<string> locations;

      locations = new List<string>();
      if (!string.IsNullOrEmpty(this.locationComboBox.Text))
      {
        locations.Add(this.NormalizePath(this.locationComboBox.Text));
      }

      foreach (string location in this.directoriesListBox.Items)
      {
        string item;

        item = this.NormalizePath(location);
        if (!locations.Contains(item))
        {
          locations.Add(item);
        }
      }

      return locations;
    }

    private void RemoveButtonClickHandler(object sender, EventArgs e)
    {
      this.directoriesListBox.Items.RemoveAt(this.directoriesListBox.SelectedIndex);
    }
    #endregion

    #region Interface IEndPointEditorControl

    void IEndPointEditorControl.OnApply(Profile profile, EndPointConfiguration configuration, EndPoints ep)
    {
      // Replaces the collection as a whole, so locations removed in the editor do not survive.
      profile.Destination.Locations = new LocationCollection(this.GetLocations());
    }

    void IEndPointEditorControl.OnLoad(Profile profile, EndPointConfiguration configuration, EndPoints ep)
    {
      // Clearing first means that a repeated load does not duplicate entries, and
      // BeginUpdate/EndUpdate suppress redraws while the list refills.
      this.directoriesListBox.BeginUpdate();
      this.directoriesListBox.Items.Clear();
      foreach (string location in profile.Destination.Locations)
      {
        this.directoriesListBox.Items.Add(this.NormalizePath(location));
      }

      this.directoriesListBox.EndUpdate();
    }

    bool IEndPointEditorControl.Validate(Profile profile, EndPointConfiguration configuration, EndPoints ep)
    {
      bool result;

      if (!this.GetLocations().Any())
      {
        MessageWindow.Show("At least one location must be supplied.", Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
        result = false;
      }
      else if (ep == EndPoints.Destination && (profile.Source.Definition.Options & EndPointDefinitionOptions.SupportsFilter) != 0)
      {
        // check that the directory isn't going to end up filtering itself
        TokenServiceManager manager;

        // Tokens in both paths are expanded against the profile before comparison, so the check
        // runs on the real folder names.
        manager = TokenReplacementServiceManager.CreateManager();
        // Starts false and becomes true for each destination; any failed check sets it back to
        // false, and the break after the inner loop then stops the outer loop too. If the source
        // has no locations, every destination passes.
        result = false;

        foreach (string destination in this.GetLocations())
        {
          result = true;
          foreach (string source in profile.Source.Locations)
          {
            string destinationPath;
            string sourcePath;

            // The trailing backslash makes the prefix test match whole folder names. "C:\Data\" is
            // not a prefix of "C:\DataBackup\", but it is a prefix of "C:\Data\Sub\" and of
            // "C:\Data\" itself, so a destination equal to a source also fails.
            destinationPath = manager.Replace(destination, profile).AppendIfMissing("\\");
            sourcePath = manager.Replace(source, profile).AppendIfMissing("\\");

            if (!Cyotek.IO.Path.IsValidFullPath(destinationPath))
            {
              result = false;
              MessageWindow.Show(string.Format("File filter cannot be combined with the destination value '{0}'. Please supply a valid path.", destinationPath), Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
              break;
            }

            if (destinationPath.StartsWith(sourcePath))
            {
              result = false;
              MessageWindow.Show("File filter cannot be combined with the destination value. The destination cannot be a subfolder of the source.", sourcePath + " -> " + destinationPath, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
              break;
            }
          }

          if (!result)
          {
            break;
          }
        }
      }
      else
      {
        result = true;
      }

      return result;
    }

    string IEndPointEditorControl.HelpTopic
    {
      get { return HelpTopics.LocalEndPoint; }
    }
    #endregion

    #region Methods

    /// <summary>
    /// Disposes the designer components container when it exists, then lets the base class release
    /// the child controls.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      if (disposing && this.components != null)
      {
        this.components.Dispose();
      }

      base.Dispose(disposing);
    }
    #endregion

    #region Private Members

    /// <summary>
    /// Creates and lays out the child controls and attaches every event handler; the handlers above
    /// are wired up only here.
    /// </summary>
    private void InitializeComponent()
    {
      this.directoriesLabel = new Label();
      this.directoriesListBox = new ListBox();
      this.addButton = new Button();
      this.removeButton = new Button();
      this.locationComboBox = new ComboBoxEx();
      this.browseButton = new Button();
      this.hintLabel = new Label();
      this.parametersMenuButton = new ParametersMenuButton();
      this.SuspendLayout();
      // 
      // label1
      // 
      this.directoriesLabel.AutoSize = true;
      this.directoriesLabel.Location = new System.Drawing.Point(-3, 0);
      this.directoriesLabel.Name = "label1";
      this.directoriesLabel.Size = new System.Drawing.Size(92, 13);
      this.directoriesLabel.TabIndex = 1;
      this.directoriesLabel.Text = "Local Directories:";
      // 
      // lstDirectories
      // 
      this.directoriesListBox.Anchor = ((AnchorStyles)((((AnchorStyles.Top | AnchorStyles.Bottom)
                        | AnchorStyles.Left)
                        | AnchorStyles.Right)));
      this.directoriesListBox.FormattingEnabled = true;
      this.directoriesListBox.IntegralHeight = false;
      this.directoriesListBox.Location = new System.Drawing.Point(0, 70);
      this.directoriesListBox.Name = "lstDirectories";
      this.directoriesListBox.Size = new System.Drawing.Size(448, 363);
      this.directoriesListBox.TabIndex = 7;
      this.directoriesListBox.SelectedIndexChanged += new System.EventHandler(this.DirectoriesListBoxSelectedIndexChangedHandler);
      this.directoriesListBox.MouseDoubleClick += new MouseEventHandler(this.DirectoriesListBoxMouseDoubleClickHandler);
      // 
      // btnAdd
      // 
      this.addButton.Anchor = ((AnchorStyles)((AnchorStyles.Top
                      | AnchorStyles.Right)));
      this.addButton.Location = new System.Drawing.Point(454, 16);
      this.addButton.Name = "btnAdd";
      this.addButton.Size = new System.Drawing.Size(75, 23);
      this.addButton.TabIndex = 5;
      this.addButton.Text = "Add";
      this.addButton.UseVisualStyleBackColor = true;
      this.addButton.Click += new System.EventHandler(this.AddButtonClickHandler);
      // 
      // btnRemove
      // 
      this.removeButton.Anchor = ((AnchorStyles)((AnchorStyles.Bottom
                      | AnchorStyles.Right)));
      this.removeButton.Enabled = false;
      this.removeButton.Location = new System.Drawing.Point(454, 410);
      this.removeButton.Name = "btnRemove";
      this.removeButton.Size = new System.Drawing.Size(75, 23);
      this.removeButton.TabIndex = 8;
      this.removeButton.Text = "Remove";
      this.removeButton.UseVisualStyleBackColor = true;
      this.removeButton.Click += new System.EventHandler(this.RemoveButtonClickHandler);
      // 
      // dirLocation
      // 
      this.locationComboBox.Anchor = ((AnchorStyles)(((AnchorStyles.Top
                      | AnchorStyles.Left)
                      | AnchorStyles.Right)));
      this.locationComboBox.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.Suggest;
      this.locationComboBox.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.FileSystemDirectories;
      this.locationComboBox.FormattingEnabled = true;
      this.locationComboBox.ItemHeight = 17;
      this.locationComboBox.Location = new System.Drawing.Point(0, 16);
      this.locationComboBox.Name = "dirLocation";
      this.locationComboBox.Size = new System.Drawing.Size(286, 23);
      this.locationComboBox.TabIndex = 2;
      // 
      // btnBrowse
      // 
      this.browseButton.Anchor = ((AnchorStyles)((AnchorStyles.Top
                      | AnchorStyles.Right)));
      this.browseButton.Location = new System.Drawing.Point(292, 16);
      this.browseButton.Name = "btnBrowse";
      this.browseButton.Size = new System.Drawing.Size(75, 23);
      this.browseButton.TabIndex = 3;
      this.browseButton.Text = "Browse...";
      this.browseButton.UseVisualStyleBackColor = true;
      this.browseButton.Click += new System.EventHandler(this.BrowseButtonClickHandler);
      // 
      // label2
      // 
      this.hintLabel.AutoSize = true;
      this.hintLabel.Location = new System.Drawing.Point(-3, 54);
      this.hintLabel.Margin = new Padding(3, 12, 3, 0);
      this.hintLabel.Name = "label2";
      this.hintLabel.Size = new System.Drawing.Size(411, 13);
      this.hintLabel.TabIndex = 6;
      this.hintLabel.Text = "The destination directories must be existing UNC or local paths. Backslashes are ig" +
    "nored.";
      // 
      // parametersMenuButton1
      // 
      this.parametersMenuButton.Anchor = ((AnchorStyles)((AnchorStyles.Top
                      | AnchorStyles.Right)));
      this.parametersMenuButton.Location = new System.Drawing.Point(373, 16);
      this.parametersMenuButton.Name = "parametersMenuButton1";
      this.parametersMenuButton.Size = new System.Drawing.Size(75, 23);
      this.parametersMenuButton.TabIndex = 4;
      this.parametersMenuButton.Text = "Insert";
      this.parametersMenuButton.UseVisualStyleBackColor = true;
      this.parametersMenuButton.MenuClick += new EventHandler<MenuButtonEventArgs>(this.ParametersMenuButtonMenuClickHandler);
      // 
      // LocalEndPointEditorControl
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(this.parametersMenuButton);
      this.Controls.Add(this.hintLabel);
      this.Controls.Add(this.browseButton);
      this.Controls.Add(this.locationComboBox);
      this.Controls.Add(this.removeButton);
      this.Controls.Add(this.addButton);
      this.Controls.Add(this.directoriesListBox);
      this.Controls.Add(this.directoriesLabel);
      this.Name = "LocalEndPointEditorControl";
      this.Size = new System.Drawing.Size(529, 433);
      this.ResumeLayout(false);
      this.PerformLayout();

    }
    #endregion

    #region Instance Fields

    private Button addButton;

    private Button removeButton;

    private Button browseButton;

    private Label directoriesLabel;

    private Label hintLabel;

    private ListBox directoriesListBox;

    private ParametersMenuButton parametersMenuButton;

    private ComboBoxEx locationComboBox;
    #endregion
  }
}
