/*
 * Shows one section of the current project in a property grid, with a drop-down at the top
 * choosing which. Changing the section, reloading and changing the project all run through
 * OnReloadRequested, which binds the grid to the chosen object. The grid edits that object
 * directly.
 */
using System.Windows.Forms;

namespace Cyotek.Spriter.Ui.Views
{
  /// <summary>
  /// The project properties panel: sprite layout, export, CSS options and watched folders of the current
  /// project.
  /// </summary>
  public class ProjectPropertiesView : SpriterViewInterfaceBase
  {
    #region Fields

    private readonly PropertyGrid _grid;

    private readonly ComboBox _section;

    #endregion

    #region Constructors

    public ProjectPropertiesView()
    {
      // The grid is created before the section is selected, because selecting it runs the reload
      // that sets the grid.
      _grid = new PropertyGrid { Dock = DockStyle.Fill, ToolbarVisible = false };
      _section = new ComboBox { Dock = DockStyle.Top, DropDownStyle = ComboBoxStyle.DropDownList };
      _section.Items.AddRange(new object[] { "Sprite", "Export", "CSS", "Folders" });
      _section.SelectedIndexChanged += (sender, e) => this.OnReloadRequested();
      // Setting the index raises SelectedIndexChanged, so the grid is bound at once; without a
      // project it stays empty.
      _section.SelectedIndex = 0;
      this.Controls.Add(_grid);
      this.Controls.Add(_section);
    }

    #endregion

    #region Methods

    protected override void OnProjectChanged()
    {
      base.OnProjectChanged();

      this.OnReloadRequested();
    }

    protected override void OnReloadRequested()
    {
      SpriterProject project;

      project = this.Project;

      // The indexes follow the item order added above: picking CSS gives index 2 and shows
      // CssOptions. Index 3, or -1 with no selection, falls to Folders.
      switch (_section.SelectedIndex)
      {
        case 0:
          _grid.SelectedObject = project?.SpriteOptions;
          break;
        case 1:
          _grid.SelectedObject = project?.ExportOptions;
          break;
        case 2:
          _grid.SelectedObject = project?.CssOptions;
          break;
        default:
          _grid.SelectedObject = project?.Folders;
          break;
      }

      base.OnReloadRequested();
    }

    #endregion
  }
}
