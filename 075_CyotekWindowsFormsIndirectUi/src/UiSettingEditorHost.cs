/*
 * Scrolling panel that lays out editors for groups of settings. Bind stores the groups and hands
 * them to a new SettingLayoutEngine. After that, font, padding and size changes ask the same
 * engine to lay the controls out again; before the first Bind there is no engine, so those changes
 * do nothing. When RaiseSettingBound is called, OnSettingBound hooks that editor's SettingChanged,
 * so any bound editor's change is raised again as the host's SettingChanged.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace Cyotek.Windows.Forms.IndirectUi
{
  public class UiSettingEditorHost : Panel
  {
    #region Static Fields

    private static readonly object SettingBoundEventKey = new object();

    private static readonly object SettingChangedEventKey = new object();

    #endregion

    #region Fields

    private SettingLayoutEngine layoutEngine;

    private UiSettingGroupCollection groups;

    private int innerMargin;

    private UiSettingGroupCollection boundGroups;

    #endregion

    #region Constructors

    public UiSettingEditorHost()
    {
      this.innerMargin = 6;
      // Content that does not fit becomes reachable by scrolling; the override below hides
      // AutoScroll from the designer.
      this.AutoScroll = true;
    }

    #endregion

    #region Public Events

    [Category("Action")]
    public event EventHandler<UiSettingEditorEventArgs> SettingBound
    {
      add { this.Events.AddHandler(SettingBoundEventKey, value); }
      remove { this.Events.RemoveHandler(SettingBoundEventKey, value); }
    }

    [Category("Property Changed")]
    public event EventHandler SettingChanged
    {
      add { this.Events.AddHandler(SettingChangedEventKey, value); }
      remove { this.Events.RemoveHandler(SettingChangedEventKey, value); }
    }

    #endregion

    #region Public Properties

    [DefaultValue(true)]
    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public override bool AutoScroll
    {
      get { return base.AutoScroll; }
      set { base.AutoScroll = value; }
    }

    /// <summary>
    /// Obsolete with error set to true, so any code that references this property fails to compile.
    /// </summary>
    [DefaultValue(6)]
    [Obsolete("This property not longer has any effect.", true)]
    public int InnerMargin
    {
      get { return this.innerMargin; }
      set { this.innerMargin = value; }
    }

    #endregion

    #region Protected Properties

    protected override Padding DefaultPadding
    {
      get { return new Padding(0, 0, 6, 0); }
    }

    protected UiSettingGroupCollection Groups
    {
      get { return this.groups; }
      set { this.groups = value; }
    }

    #endregion

    #region Public Methods

    public void Bind(UiSettingCollection settings)
    {
      UiSettingGroupCollection groups;
      UiSettingGroup group;

      // Wraps every setting in a single group so that both overloads share one layout path. An
      // empty collection still yields one empty group.
      group = new UiSettingGroup();

      group.Settings.AddRange(settings);

      groups = new UiSettingGroupCollection();

      groups.Add(group);

      this.Bind(groups);
    }

    public void Bind(UiSettingGroupCollection groups)
    {
      // Layout is suspended while the engine adds controls and resumed in finally, so an exception
      // from LayoutGroups does not leave layout suspended.
      this.SuspendLayout();
      this.boundGroups = groups;
      // A new engine is created on each call, so PerformSettingLayout uses the one built for the
      // latest groups.
      this.layoutEngine = new SettingLayoutEngine(this);

      try
      {
        this.layoutEngine.LayoutGroups(groups);
      }
      finally
      {
        this.ResumeLayout();
      }

      // Calls OnResize directly so that PerformSettingLayout gives the new controls a layout pass
      // at once, without waiting for a real resize.
      this.OnResize(EventArgs.Empty);
    }

    #endregion

    #region Internal Methods

    internal void RaiseSettingBound(UiSettingEditorEventArgs e)
    {
      this.OnSettingBound(e);
    }

    #endregion

    #region Protected Methods

    protected override void Dispose(bool disposing)
    {
      // Walks the groups assigned through the Groups property and sets every setting's Editor to
      // null. A later read of Editor on those settings then creates a new instance.
      if (disposing && this.groups != null)
      {
        int i;

        for (i = 0; i < this.groups.Count; i++)
        {
          UiSettingGroup group;
          int j;

          group = this.groups[i];

          for (j = 0; j < group.Settings.Count; j++)
          {
            group.Settings[j].Editor = null;
          }
        }
      }

      base.Dispose(disposing);
    }

    protected override void OnFontChanged(EventArgs e)
    {
      base.OnFontChanged(e);
      this.PerformSettingLayout();
    }

    protected override void OnPaddingChanged(EventArgs e)
    {
      base.OnPaddingChanged(e);
      this.PerformSettingLayout();
    }

    protected override void OnResize(EventArgs eventargs)
    {
      base.OnResize(eventargs);
      this.PerformSettingLayout();
    }

    protected virtual void OnSettingBound(UiSettingEditorEventArgs e)
    {
      // Hooks the editor before raising SettingBound, so its later changes surface as the host's
      // SettingChanged. A null editor is passed on to handlers without being hooked.
      if (e.Editor != null)
      {
        e.Editor.SettingChanged += this.EditorSettingChangedHandler;
      }

      EventHandler<UiSettingEditorEventArgs> handler;

      handler = (EventHandler<UiSettingEditorEventArgs>)this.Events[SettingBoundEventKey];

      if (handler != null)
      {
        handler(this, e);
      }
    }

    protected virtual void OnSettingChanged(EventArgs e)
    {
      EventHandler handler;

      handler = (EventHandler)this.Events[SettingChangedEventKey];

      if (handler != null)
      {
        handler(this, e);
      }
    }

    #endregion

    #region Private Methods

    private void PerformSettingLayout()
    {
      SettingLayoutEngine builder;

      builder = this.layoutEngine;

      if (builder != null)
      {
        builder.LayoutControls(this.boundGroups);
      }
    }

    private void EditorSettingChangedHandler(object sender, EventArgs e)
    {
      // Forwards the editor's event args unchanged; SettingChanged subscribers see the host as the
      // sender.
      this.OnSettingChanged(e);
    }

    #endregion
  }
}
