/*
 * Hosts the output window's UI: a toolbar with a log picker combo, a clear command and a word-wrap
 * toggle, above a read-only rich text box that shows one log at a time. Attach builds the toolbar.
 * It then creates one OutputWindowLogListener per registered log, keyed by log name in _listeners,
 * and subscribes to LogRegistered so later logs get one too. Choosing a log in the combo makes its
 * listener active and reloads the text box from that listener's buffer. New lines for the active
 * log are appended one at a time through AppendLatestLine, which is marshalled to the UI thread.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using Cyotek.ApplicationServices.Windows.Forms.Properties;
using Cyotek.Win32;
using System.Collections.Generic;
using Cyotek.Collections.Generic;

namespace Cyotek.ApplicationServices.Windows.Forms
{
  internal sealed class OutputHostForm : WindowHostForm
  {
    #region Constants

    private const string _logNamesFolder = "Logs";

    private const string _wordWrapToggleCommand = "Output.WordWrapToggle";

    #endregion

    #region Instance Fields

    /// <summary>
    /// Listener whose buffer is currently displayed; it stays null until the combo selection maps
    /// to a listener.
    /// </summary>
    private OutputWindowLogListener _activeListener;

    /// <summary>
    /// One listener per log name; names already present are skipped, so a log is never listened to
    /// twice.
    /// </summary>
    private IDictionary<string, OutputWindowLogListener> _listeners;

    private IContainer _components;

    #endregion

    #region Instance Fields

    private CommandToolStrip _toolStrip;

    private System.Windows.Forms.RichTextBox _outputRichTextBox;

    #endregion

    #region Constructors

    public OutputHostForm()
    {
      this.InitializeComponent();
    }

    #endregion

    #region Properties

    public ICommandBarItems CommandItems
    {
      get { return _toolStrip.Items; }
    }

    #endregion

    #region Overridden Methods

    protected override void ApplyWindowOptions()
    {
      base.ApplyWindowOptions();

      _outputRichTextBox.Font = this.Application.Settings.FixedFont;
    }

    protected override void Attach(IWindowComponent e)
    {
      ILogCollection logs;
      ICommandBarItems items;
      IApplication application;

      base.Attach(e);

      application = e.Application;
      logs = application.Logs;
      // Created here and not in the constructor, so Attach has to run before InitializeLog or the
      // combo handler use the dictionary.
      _listeners = new Dictionary<string, OutputWindowLogListener>();
      // Word wrap starts from a saved boolean setting and defaults to off when the setting is
      // absent.
      _outputRichTextBox.WordWrap = application.Settings.GetBoolean(StringResourceLoader.LookupString(9315), false);

      #region ToolStrip

      _toolStrip.Application = application;

      items = this.CommandItems;

      items.Add(CommandBarItemType.LabelText, CommandIDs.OutputLogList, application.GetLocalizedString(LocalizedStrings.Output_Logs));

      ((IComboBoxCommandBarItem)(object)items.Add(CommandBarItemType.ComboBox, CommandIDs.OutputLogsCombo)).SelectedIndexChanged += this.OnOutputLogsComboSelectedIndexChanged;

      items.AddSeparator();

      items.Add(StringResourceLoader.LookupString(9226), Resources.ImageResource2, this.OnClearLogClick);

      items.AddSeparator();

      items.Add("Output.WordWrapToggle", Resources.ImageResource7, this.OnToggleWordWrapClicked);

      // Syncs the toggle's checked state with the restored word-wrap value.
      if (_outputRichTextBox.WordWrap)
      {
        items[_wordWrapToggleCommand].State |= VisualComponentState.Checked;
      }

      #endregion

      #region Listeners

      // The event subscription comes before the existing logs are walked; InitializeLog ignores
      // names already known, so a log seen by both paths is still added once.
      logs.LogRegistered += this.OnLogRegistered;
      this.CreateLogListeners(logs);

      #endregion
    }

    protected override void Dispose(Boolean disposing)
    {
      if (disposing && _components != null)
      {
        _components.Dispose();
      }
      base.Dispose(disposing);
    }

    #endregion

    #region Methods

    internal void AppendLatestLine(string logName)
    {
      // Listeners can write from any thread, so calls off the UI thread are re-run on it
      // synchronously through Invoke.
      if (this.InvokeRequired)
      {
        this.Invoke(new Action<string>(this.AppendLatestLine), logName);
      }
      else if (String.Equals(logName, _activeListener.Name))
      {
        System.Windows.Forms.RichTextBox textBox;
        string text;

        textBox = _outputRichTextBox;
        // Reads just the newest buffered line, which is the one whose write led to this call.
        text = _activeListener.Buffer.PeekLast();
        if (text == null)
        {
          text = String.Empty;
        }
        textBox.AppendText(text);
        textBox.AppendText(Environment.NewLine);
        // Putting the caret at the end and scrolling keeps the latest line in view.
        textBox.SelectionStart = textBox.Text.Length;
        textBox.ScrollToCaret();
      }
    }

    /// <summary>
    /// Finds the combo entry whose name matches, ignoring case; setting SelectedIndex raises the
    /// selection handler, which swaps the active listener. A name with no match leaves the
    /// selection as it is.
    /// </summary>
    internal void SelectLog(string name)
    {
      IComboBoxCommandBarItem combo;
      Int32 selectedIndex;
      var items = this.CommandItems;

      combo = (IComboBoxCommandBarItem)(object)items[_logNamesFolder];
      selectedIndex = -1;

      for (Int32 i = 0; i < combo.Items.Count; i++)
      {
        if (String.Equals(combo.Items[i].Name, name, StringComparison.OrdinalIgnoreCase))
        {
          selectedIndex = i;
          break;
        }
      }

      if (selectedIndex != -1)
      {
        // Assigning only when the index differs avoids a redundant selection change and reload.
        if (selectedIndex != combo.SelectedIndex)
        {
          combo.SelectedIndex = selectedIndex;
        }
      }
    }

    private void CreateLogListeners(ILogCollection logs)
    {
      // Iterates a snapshot array of the logs rather than the collection itself.
      foreach (ILog log in logs.ToArray())
      {
        this.InitializeLog(log);
      }
    }

    private void InitializeLog(ILog log)
    {
      Boolean exists;

      exists = _listeners.ContainsKey(log.Name);

      if (!exists)
      {
        IApplication application;
        IComboBoxCommandBarItem combo;
        OutputWindowLogListener listener;

        application = this.Application;

        // Capacity comes from a setting with a default of 1000 lines, bounding how many lines this
        // log's buffer holds.
        listener = new OutputWindowLogListener((IOutputWindow)this.Window, log.Name)
                        {
                          Capacity = application.Settings.GetInt32("Settings.MaximumTextOutputLines", 1000)
                        };

        _listeners.Add(log.Name, listener);
        // Adding to the log's listeners is what routes that log's writes into the listener's
        // WriteLine.
        log.Listeners.Add(listener);

        combo = (IComboBoxCommandBarItem)(object)this.CommandItems[CommandIDs.OutputLogsCombo];
        // The item key is the log name, and its display text is the localized string "Logs." plus
        // that name.
        combo.Items.Add(log.Name, this.Application.GetLocalizedString("Logs." + log.Name));

        // The first log added selects itself; through the selection handler it becomes the active
        // listener and fills the text box.
        if (combo.SelectedIndex == -1)
        {
          combo.SelectedIndex = 0;
        }
      }
    }

    /// <summary>
    /// Rebuilds the whole text from the active listener's buffer, one line per entry in buffer
    /// order, then scrolls to the end; an empty buffer just clears the box. _activeListener must be
    /// non-null.
    /// </summary>
    private void ReloadLogEntries()
    {
      StringBuilder sb;

      // Takes a cached StringBuilder, which ToStringAndRelease hands back.
      sb = StringBuilderCache.Acquire();

      foreach (String item in _activeListener.Buffer)
      {
        sb.AppendLine(item);
      }

      if (sb.Length > 0)
      {
        _outputRichTextBox.Text = StringBuilderCache.ToStringAndRelease(sb);
        _outputRichTextBox.SelectionStart = _outputRichTextBox.TextLength;
        _outputRichTextBox.ScrollToCaret();
      }
      else
      {
        _outputRichTextBox.Clear();
      }
    }

    #endregion

    #region Event Handlers

    /// <summary>
    /// Empties only the active log's buffer; the reload then finds nothing and clears the box.
    /// </summary>
    private void OnClearLogClick(object sender, EventArgs e)
    {
      if (_activeListener != null)
      {
        _activeListener.Buffer.Clear();
        this.ReloadLogEntries();
      }
    }

    /// <summary>
    /// Maps the selected item's name to a listener; if no listener has that name, TryGetValue
    /// leaves listener null and the box is cleared.
    /// </summary>
    private void OnOutputLogsComboSelectedIndexChanged(Object sender, EventArgs e)
    {
      IComboBoxCommandBarItem combo;
      OutputWindowLogListener listener;

      combo = (IComboBoxCommandBarItem)(object)this.CommandItems[CommandIDs.OutputLogsCombo];

      if (combo.SelectedIndex == -1)
      {
        // nothing navigable selected
        listener = null;
      }
      else
      {
        _listeners.TryGetValue(combo.SelectedItem.Name, out listener);
      }

      // The box is reloaded only when the active listener actually changes.
      if (_activeListener != listener)
      {
        _activeListener = listener;

        if (_activeListener == null)
        {
          _outputRichTextBox.Clear();
        }
        else
        {
          this.ReloadLogEntries();
        }
      }
    }

    /// <summary>
    /// Logs can register from other threads, so this marshals to the UI thread before creating the
    /// listener and the combo entry.
    /// </summary>
    private void OnLogRegistered(Object sender, LogEventArgs e)
    {
      if (this.InvokeRequired)
      {
        this.Invoke(new EventHandler<LogEventArgs>(this.OnLogRegistered), sender, e);
      }
      else
      {
        this.InitializeLog(e.Log);
      }
    }

    /// <summary>
    /// Flips word wrap, mirrors it in the toggle's checked state and saves the new value as a
    /// setting.
    /// </summary>
    private void OnToggleWordWrapClicked(Object sender, EventArgs e)
    {
      _outputRichTextBox.WordWrap = !_outputRichTextBox.WordWrap;

      if (_outputRichTextBox.WordWrap)
      {
        this.CommandItems[_wordWrapToggleCommand].State |= VisualComponentState.Checked;
      }
      else
      {
        this.CommandItems[_wordWrapToggleCommand].State &= ~VisualComponentState.Checked;
      }

      this.Application.Settings.SaveSetting("Output.WordWrapToggle", _outputRichTextBox.WordWrap);
    }

    #endregion

    #region Designer

    /// <summary>
    /// The text box fills the area under the 25-pixel toolbar; it is read-only and starts with word
    /// wrap off until Attach applies the saved setting.
    /// </summary>
    private void InitializeComponent()
    {
      this._outputRichTextBox = new System.Windows.Forms.RichTextBox();
      this._toolStrip = new CommandToolStrip();
      this.SuspendLayout();
      // 
      // _outputRichTextBox
      // 
      this._outputRichTextBox.Dock = DockStyle.Fill;
      this._outputRichTextBox.Location = new Point(0, 25);
      this._outputRichTextBox.Multiline = true;
      this._outputRichTextBox.Name = "_outputRichTextBox";
      this._outputRichTextBox.ReadOnly = true;
      this._outputRichTextBox.ScrollBars = RichTextBoxScrollBars.Both;
      this._outputRichTextBox.Size = new Size(724, 248);
      this._outputRichTextBox.TabIndex = 1;
      this._outputRichTextBox.WordWrap = false;
      // 
      // _toolStrip
      // 
      this._toolStrip.GripStyle = ToolStripGripStyle.Hidden;
      this._toolStrip.Location = new Point(0, 0);
      this._toolStrip.Name = "_toolStrip";
      this._toolStrip.Size = new Size(724, 25);
      this._toolStrip.TabIndex = 0;
      // 
      // OutputHostForm
      // 
      this.AutoScaleDimensions = new SizeF(6F, 13F);
      this.AutoScaleMode = AutoScaleMode.Font;
      this.ClientSize = new Size(724, 273);
      this.Controls.Add(this._outputRichTextBox);
      this.Controls.Add(this._toolStrip);
      this.Name = "OutputWindow";
      this.Text = StringResourceLoader.LookupString(6935);
      this.ResumeLayout(false);
      this.PerformLayout();
    }

    #endregion
  }
}
