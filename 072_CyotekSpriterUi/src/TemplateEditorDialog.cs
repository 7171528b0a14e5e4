/*
 * Lists clones of the given templates and shows the selected clone in the inherited grid, so edits
 * touch only the clones. Reset throws the clones away and lists fresh clones of the defaults.
 * After the dialog closes, Templates yields the clones as they then stand, and the originals stay
 * untouched.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace Cyotek.Spriter.Ui
{
  /// <summary>
  /// Edits copies of a project's CSS or HTML templates; Reset replaces them with copies of the defaults.
  /// </summary>
  public class TemplateEditorDialog : PropertyGridDialog
  {
    #region Fields

    private readonly ListBox _list;

    #endregion

    #region Constructors

    public TemplateEditorDialog(SpriterProject project, SpriterProjectBuilder builder, TemplateCollection templates, TemplateCollection defaults)
      : base("Templates", null, "OK")
    {
      Button resetButton;

      _list = new ListBox { Dock = DockStyle.Top, Height = 120 };
      // Each selection change shows that clone in the grid, and edits go straight into it.
      _list.SelectedIndexChanged += (sender, e) => this.Grid.SelectedObject = _list.SelectedItem;
      resetButton = new Button { Text = "&Reset", Dock = DockStyle.Top };
      resetButton.Click += (sender, e) => this.LoadTemplates(defaults);
      this.Controls.Add(resetButton);
      this.Controls.Add(_list);
      // The list and button dock at the top; bringing the grid to the front makes it dock last, so
      // it fills the space below them.
      this.Grid.BringToFront();
      this.LoadTemplates(templates);
    }

    #endregion

    #region Properties

    public IEnumerable<Template> Templates
    {
      // This is read lazily from the list, so it reflects a Reset done after an earlier read.
      get { return _list.Items.Cast<Template>(); }
    }

    #endregion

    #region Methods

    private void LoadTemplates(TemplateCollection templates)
    {
      _list.Items.Clear();
      _list.Items.AddRange(templates.Select(t => (object)t.Clone()).ToArray());
      // Selecting index 0 raises SelectedIndexChanged, which fills the grid; an empty collection
      // leaves the selection at -1 and the grid empty.
      _list.SelectedIndex = _list.Items.Count != 0 ? 0 : -1;
    }

    #endregion
  }
}
