/*
 * Hosts a filters editor that fills the panel and moves the global inclusion and exclusion filters
 * between the application settings and that editor. ReadSettings builds new FilterCollection
 * instances from the settings and hands them to the editor. WriteSettings converts the editor's
 * collections back to arrays and stores them in the settings. Any FiltersChanged event raised by
 * the editor marks the panel as changed.
 */
using System;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;
using System.Windows.Forms;
using Cyotek.ApplicationServices;
using Cyotek.Collections;
using Cyotek.CopyTools.ApplicationServices;
using Cyotek.Windows.Forms;

namespace Cyotek.CopyTools.Editors.Design
{
  public class GlobalFiltersSettingsEditor : OptionPanel
  {
    #region Fields

    private IContainer _components;

    private FiltersEditor _editor;

    #endregion

    #region Constructors

    public GlobalFiltersSettingsEditor() => this.InitializeComponent();

    #endregion

    #region Methods

    public override void ReadSettings()
    {
      CopyToolsAppSettings settings;

      // The cast throws InvalidCastException if the current settings object is not a
      // CopyToolsAppSettings.
      settings = (CopyToolsAppSettings)ServiceManager.Current.Settings;

      base.ReadSettings();

      // Each read replaces the editor's collections, so earlier unsaved edits are discarded.
      _editor.ExclusionFilters = new FilterCollection(settings.ExclusionFilters);
      _editor.InclusionFilters = new FilterCollection(settings.InclusionFilters);
    }

    public override void WriteSettings()
    {
      CopyToolsAppSettings settings;

      settings = (CopyToolsAppSettings)ServiceManager.Current.Settings;

      // Filters are stored before base.WriteSettings runs.
      settings.InclusionFilters = _editor.InclusionFilters.ToArray();
      settings.ExclusionFilters = _editor.ExclusionFilters.ToArray();

      base.WriteSettings();
    }

    private void EditorFiltersChangedHandler(object sender, EventArgs e) => this.MarkChanged();

    #region Component Designer generated code

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
    protected override void Dispose(bool disposing)
    {
      // InitializeComponent never assigns _components, so this null check is what prevents a null
      // dereference here.
      if (disposing && (_components != null))
      {
        _components.Dispose();
      }

      base.Dispose(disposing);
    }

    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    [SuppressMessage("Code Quality", "IDE0051:Remove unused private members", Justification = "Designer")]
    private void InitializeComponent()
    {
      _editor = new FiltersEditor();
      SuspendLayout();
      // 
      // _editor
      // 
      _editor.Dock = DockStyle.Fill;
      _editor.Location = new Point(0, 0);
      _editor.Name = "_editor";
      _editor.ShowGlobalOptions = false;
      _editor.Size = new Size(657, 397);
      _editor.TabIndex = 0;
      _editor.FiltersChanged += this.EditorFiltersChangedHandler;
      // 
      // GlobalFiltersSettingsEditor
      // 
      AutoScaleDimensions = new SizeF(6F, 13F);
      AutoScaleMode = AutoScaleMode.Font;
      Controls.Add(_editor);
      Name = "GlobalFiltersSettingsEditor";
      Size = new Size(657, 397);
      ResumeLayout(false);
    }

    #endregion

    #endregion
  }
}
