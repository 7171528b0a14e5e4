/*
 * Edits the local endpoint's source locations in a WinForms control. The user types or browses to
 * a path, can splice parameter text into it, and adds it to a list. OnLoad fills the list from
 * profile.Source.Locations and the include-subfolders flag. Validate and OnApply both rebuild the
 * location list through PopulateLocationList, so a path left in the text box counts even if it was
 * never added to the list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Cyotek.Windows.Forms;

namespace Cyotek.CopyTools.EndPoint.Local
{
  internal sealed partial class LocationEditorControl : UserControl, IEndPointEditorControl
  {
    #region Constructors

    public LocationEditorControl()
    {
      this.InitializeComponent();
    }

    #endregion Constructors

    #region Private Methods

    /// <summary>
    /// The text box is not cleared after adding. FindStringExact ignores case, so C:\Data and
    /// c:\data count as the same entry.
    /// </summary>
    private void AddLocation(object sender, EventArgs e)
    {
      string text;

      text = _textBoxLocation.Text;

      if (!string.IsNullOrEmpty(text) && _listBoxLocations.FindStringExact(text) == -1)
      {
        _listBoxLocations.Items.Add(text);
      }
    }

    private void LocationBrowseClick(object sender, EventArgs e)
    {
      using (OpenFolderDialog dialog = new OpenFolderDialog { DefaultFolder = _textBoxLocation.Text, Title = Strings.Project_SelectLocation })
      {
        if (dialog.ShowDialog(this) == DialogResult.OK)
        {
          _textBoxLocation.Text = dialog.SelectedPath;
        }
      }
    }

    /// <summary>
    /// Menu items with an empty or null Tag are ignored. A selection is replaced by the tag text.
    /// Otherwise the text is inserted at the caret: inserting AB at caret 3 in C:\Data gives
    /// C:\ABData with the caret at 5.
    /// </summary>
    private void LocationParametersDropDownClick(object sender, MenuButtonEventArgs e)
    {
      if (e.Item.Tag != null && !string.IsNullOrEmpty(e.Item.Tag.ToString()))
      {
        if (_textBoxLocation.SelectionLength != 0)
        {
          _textBoxLocation.Text = _textBoxLocation.Text.Substring(0, _textBoxLocation.SelectionStart) + e.Item.Tag + _textBoxLocation.Text.Substring(_textBoxLocation.SelectionStart + _textBoxLocation.SelectionLength);
        }
        else
        {
          int start;

          start = _textBoxLocation.SelectionStart;
          _textBoxLocation.Text = _textBoxLocation.Text.Insert(start, e.Item.Tag.ToString());
          _textBoxLocation.SelectionStart = start + e.Item.Tag.ToString().Length;
        }
      }
    }

    /// <summary>
    /// Strips a single trailing separator, so C:\Data\ becomes C:\Data. The length check keeps
    /// drive roots such as C:\ intact, and UNC paths are left as they are.
    /// </summary>
    private string RemoveTrailingSeparators(string candidate)
    {
      if (!string.IsNullOrEmpty(candidate) && candidate.Length > 3 && candidate.EndsWithAny(IO.Path.DirectorySeparators) && !IO.Path.IsUncPath(candidate))
      {
        candidate = candidate.Substring(0, candidate.Length - 1);
      }

      return candidate;
    }

    /// <summary>
    /// Moves the selected item back into the text box for editing; the user must press Add again to
    /// return it to the list.
    /// </summary>
    private void ListBoxLocationsMouseDoubleClick(object sender, MouseEventArgs e)
    {
      int index;

      index = _listBoxLocations.SelectedIndex;

      if (index != -1)
      {
        _textBoxLocation.Text = _listBoxLocations.Items[index].ToString();
        _listBoxLocations.Items.RemoveAt(index);
      }
    }

    private void ListBoxLocationsSelectedIndexChanged(object sender, EventArgs e)
    {
      _buttonRemoveLocation.Enabled = _listBoxLocations.SelectedIndex != -1;
    }

    /// <summary>
    /// The text box entry goes first, followed by the list items. Duplicates are dropped only after
    /// trimming and are compared case-sensitively, so C:\Data\ and C:\Data collapse into one entry.
    /// </summary>
    private List<string> PopulateLocationList()
    {
      List<string> locations;

      locations = new List<string>();

      if (!string.IsNullOrEmpty(_textBoxLocation.Text))
      {
        locations.Add(this.RemoveTrailingSeparators(_textBoxLocation.Text));
      }

      foreach (string item in _listBoxLocations.Items)
      {
        string location;

        location = this.RemoveTrailingSeparators(item);

        if (!locations.Contains(location))
        {
          locations.Add(location);
        }
      }

      return locations;
    }

    /// <summary>
    /// Removal relies on the button being enabled only while an item is selected.
    /// </summary>
    private void RemoveLocation(object sender, EventArgs e)
    {
      _listBoxLocations.Items.RemoveAt(_listBoxLocations.SelectedIndex);
    }

    #endregion Private Methods

    #region  Interfaces

    string IEndPointEditorControl.HelpTopic
    {
      get { return "Endpoint_Local"; }
    }

    void IEndPointEditorControl.OnApply(Profile profile, EndPointConfiguration configuration, EndPoints endPoints)
    {
      List<string> locations;

      locations = this.PopulateLocationList();
      // Replaces the whole collection, so the stored order follows PopulateLocationList.
      configuration.Locations = new LocationCollection(locations);
      profile.IncludeSubFolders = _checkBoxIncludeSubFolders.Checked;
    }

    void IEndPointEditorControl.OnLoad(Profile profile, EndPointConfiguration configuration, EndPoints endPoints)
    {
      _listBoxLocations.BeginUpdate();
      _listBoxLocations.Items.Clear();

      foreach (string item in profile.Source.Locations)
      {
        _listBoxLocations.Items.Add(this.RemoveTrailingSeparators(item));
      }

      _listBoxLocations.EndUpdate();

      _checkBoxIncludeSubFolders.Checked = profile.IncludeSubFolders;
    }

    bool IEndPointEditorControl.Validate(Profile profile, EndPointConfiguration configuration, EndPoints endPoints)
    {
      bool result;
      List<string> locations;

      result = false;
      locations = this.PopulateLocationList();

      // With an empty text box and an empty list, the user is told that at least one location is
      // required; otherwise every location must pass IsValidFullPath.
      if (!locations.Any())
      {
        MessageWindow.Show(Strings.Project_AtLeastOneLocationMessage, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
      }
      else if (!locations.All(IO.Path.IsValidFullPath))
      {
        MessageWindow.Show(Strings.Project_InvalidPath, Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
      }
      else
      {
        result = true;
      }

      return result;
    }

    #endregion  Interfaces
  }
}
