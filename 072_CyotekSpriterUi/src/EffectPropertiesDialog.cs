using System;
using System.Linq;
using System.Windows.Forms;

namespace Cyotek.Spriter.Ui
{
  /// <summary>
  /// Adds an effect to the project (choosing its definition) or edits an existing one; the lower grid edits
  /// the effect's own settings.
  /// </summary>
  public class EffectPropertiesDialog : PropertyGridDialog
  {
    #region Fields

    private readonly Effect _effect;

    private readonly SpriterProject _project;

    private readonly PropertyGrid _settingsGrid;

    #endregion

    #region Constructors

    public EffectPropertiesDialog(SpriterProject project, IEffectDefinition defaultEffect)
      : this(project, new Effect(), "Add Effect")
    {
      ComboBox definitions;

      definitions = new ComboBox { Dock = DockStyle.Top, DropDownStyle = ComboBoxStyle.DropDownList, DisplayMember = "Name" };
      definitions.Items.AddRange(EffectsManager.All.OrderBy(e => e.Name).Cast<object>().ToArray());
      definitions.SelectedIndexChanged += (sender, e) => this.SetDefinition((IEffectDefinition)definitions.SelectedItem);
      this.Controls.Add(definitions);
      definitions.SelectedItem = defaultEffect ?? (definitions.Items.Count != 0 ? definitions.Items[0] : null);
    }

    public EffectPropertiesDialog(SpriterProject project, Effect effect)
      : this(project, effect, "Effect Properties")
    {
    }

    private EffectPropertiesDialog(SpriterProject project, Effect effect, string title)
      : base(title, effect, "OK")
    {
      _project = project;
      _effect = effect;
      _settingsGrid = new PropertyGrid { Dock = DockStyle.Bottom, Height = 220, SelectedObject = effect.Settings, ToolbarVisible = false };
      // docked above the buttons, below the effect's own grid
      this.Controls.Add(_settingsGrid);
      this.Controls.SetChildIndex(_settingsGrid, 1);
    }

    #endregion

    #region Methods

    protected override void OnFormClosed(FormClosedEventArgs e)
    {
      base.OnFormClosed(e);

      // a new effect joins the project only when the dialog is confirmed
      if (this.DialogResult == DialogResult.OK && !_project.Effects.Contains(_effect))
      {
        _project.Effects.Add(_effect);
      }
    }

    private void SetDefinition(IEffectDefinition definition)
    {
      _effect.Definition = definition;
      _settingsGrid.SelectedObject = _effect.Settings;
      this.Grid.Refresh();
    }

    #endregion
  }
}
