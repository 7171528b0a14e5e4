/*
 * Shows the templates held by a TemplateManager in a list and lets the user add, edit, delete,
 * save copies of, preview and generate output from them. Setting Manager rebuilds the list with
 * one item per template, and each item keeps its Template in Tag, which SelectedTemplate casts
 * back. Selection changes turn the per-template buttons on or off and raise SelectionChanged.
 * Preview and Generate both pass the selected template's content and the Project palette through
 * RunTemplate. Preview writes the result to a string, and Generate writes it to a file. Project
 * and Settings should be assigned before those buttons are used, because they are read directly.
 */
using System;
using System.ComponentModel;
using System.Drawing.Imaging;
using System.IO;
using System.Text;
using System.Windows.Forms;
using Cyotek.ApplicationServices.ResourceManager;
using Cyotek.Windows.Forms;

namespace Cyotek.ColorPaletteEditor.Windows.Forms
{
  public partial class TemplateListEditor : UserControl
  {
    #region Instance Fields

    /// <summary>
    /// List source; Add and Remove calls on it are mirrored into the list box by hand.
    /// </summary>
    private TemplateManager _manager;

    /// <summary>
    /// Passed to editor dialogs and to TemplateRunner, and its FileName seeds the generated output
    /// name.
    /// </summary>
    private ColorPalette _palette;

    /// <summary>
    /// Passed to editor dialogs; preview also reads its FixedFont.
    /// </summary>
    private IPaletteEditorSettings _settings;

    #endregion

    #region Constructors

    public TemplateListEditor()
    {
      this.InitializeComponent();
    }

    #endregion

    #region Events

    /// <summary>
    /// Key for this event's handlers in the control's Events list.
    /// </summary>
    private static readonly object _selectionChanged = new object();

    [Category("Property Changed")]
    public event EventHandler<TemplateEventArgs> SelectionChanged
    {
      add => Events.AddHandler(_selectionChanged, value);
      remove => Events.RemoveHandler(_selectionChanged, value);
    }

    #endregion

    #region Properties

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public TemplateManager Manager
    {
      get => _manager;
      // Any assignment rebuilds the list at once, and null just empties it.
      set
      {
        _manager = value;
        this.UpdateUI();
      }
    }

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public ColorPalette Project
    {
      get => _palette;
      set => _palette = value;
    }

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public Template SelectedTemplate
    {
      // AddItem stores each Template as the item's Tag, so the cast recovers it; index -1 means
      // nothing is selected.
      get => _listBox.SelectedIndex == -1
        ? null
        : (Template)((ImageComboItem)_listBox.SelectedItem).Tag;
    }

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public IPaletteEditorSettings Settings
    {
      get => _settings;
      set => _settings = value;
    }

    #endregion

    #region Methods

    protected ImageComboItem GetTemplateItem(Template template)
    {
      // Finds the item by reference to its Tag, which only works for templates added through
      // AddItem.
      return _listBox.FindItemByTag(template);
    }

    protected override void OnLoad(EventArgs e)
    {
      base.OnLoad(e);

      TranslationServices.T(_addButton, "Add...", 'a');
      TranslationServices.T(_editButton, "Edit...", 'e');
      TranslationServices.T(_removeButton, "Delete", 'd');
      // Registers the image key that AddItem assigns to every item.
      _imageList.Images.Add("template", Images.GridImage);
      TranslationServices.T(_exportButton, "Save Copy...", 'c');
      TranslationServices.T(_sourceLabel, "Templates:", 't');
      TranslationServices.T(_openFolderButton, "Open Folder", 'f');
      TranslationServices.T(_runButton, "Preview", 'p');
      TranslationServices.T(_generateButton, "Generate...", 'r');
    }

    protected virtual void OnSelectionChanged(TemplateEventArgs e)
    {
      EventHandler<TemplateEventArgs> handler = (EventHandler<TemplateEventArgs>)this.Events[_selectionChanged];

      if (handler != null)
      {
        handler(this, e);
      }
    }

    private void AddButton_Click(object sender, EventArgs e)
    {
      // New templates start with the "css" type and reach the manager only if the dialog returns
      // OK, so cancelling discards them.
      Template template = new Template
      {
        Type = "css"
      };

      using (TemplateEditorDialog dialog = this.CreateEditor(template))
      {
        TranslationServices.T(dialog, "New Template");

        if (dialog.ShowDialog() == DialogResult.OK)
        {
          _manager.Add(template);
          this.AddItem(template);

          // The new item is last, so selecting Count - 1 selects it, which fires
          // SelectedIndexChanged and enables the buttons.
          _listBox.SelectedIndex = _listBox.Items.Count - 1;
        }
      }
    }

    private void AddItem(Template template)
    {
      ImageComboItem item = new ImageComboItem
      {
        Text = template.Name,
        ImageKey = "template",
        Tag = template
      };

      _listBox.Items.Add(item);
    }

    private void ExportButton_Click(object sender, EventArgs e)
    {
      Template selected = this.SelectedTemplate;

      {
        // A template with no file gets a suggested path of UserPath\Templates\<Name>.xml, e.g.
        // "Dark.xml" for a template named Dark.
        string fileName = selected.FileName;

        if (string.IsNullOrEmpty(fileName))
        {
          fileName = Path.Combine(ResourceManager.UserPath, "Templates");
          fileName = Path.Combine(fileName, string.Concat(selected.Name, ".xml"));
        }

        string target = FileDialogHelpers.GetSaveFileName(fileName, TranslationProvider.Translate("Save Template"), "XML Files|*.xml|All Files|*.*", "xml");

        if (!string.IsNullOrEmpty(target))
        {
          try
          {
            selected.Save(target);

            // Saving directly into the user Templates folder reloads the file as a separate
            // template and lists it beside the original. Any other folder, including subfolders,
            // only writes the file. The folder comparison ignores case.
            if (string.Equals(Path.Combine(ResourceManager.UserPath, "Templates"), Path.GetDirectoryName(target), StringComparison.OrdinalIgnoreCase))
            {
              Template loaded = _manager.LoadFrom(target);
              _manager.Add(loaded);
              this.AddItem(loaded);
            }
          }
          catch (Exception ex)
          {
            MessageWindow.Show(ex);
          }
        }
      }
    }

    /// <summary>
    /// The dialog edits the passed Template instance in place rather than a copy.
    /// </summary>
    private TemplateEditorDialog CreateEditor(Template template)
    {
      return new TemplateEditorDialog
      {
        Manager = _manager,
        Template = template,
        Palette = _palette,
        Settings = _settings
      };
    }

    private void EditButton_Click(object sender, EventArgs e)
    {
      // Assumes a selection, which holds because the button is disabled without one and
      // double-click selects first.
      int index = _listBox.SelectedIndex;
      ImageComboItem item = (ImageComboItem)_listBox.Items[index];
      Template selected = (Template)item.Tag;

      using (TemplateEditorDialog dialog = this.CreateEditor(selected))
      {
        if (dialog.ShowDialog() == DialogResult.OK)
        {
          // The dialog changed the template object itself, so only the row's text and painting
          // need updating.
          item.Text = selected.Name;

          _listBox.InvalidateItem(index);
        }
      }
    }

    private void GenerateButton_Click(object sender, EventArgs e)
    {
      Template selected = this.SelectedTemplate;
      string title = TranslationProvider.Translate("Generate Output");

      if (string.IsNullOrEmpty(selected.Content))
      {
        MessageWindow.Show(
          TranslationProvider.Translate("Unable to run empty template."),
          title,
          MessageBoxButtons.OK,
          MessageBoxIcon.Asterisk);

        return;
      }

      // The output name defaults to the palette file with the template's extension, e.g.
      // "colors.gpl" with "css" gives "colors.css"; an unsaved palette gives null.
      string fileName = !string.IsNullOrWhiteSpace(_palette.FileName)
        ? Path.ChangeExtension(_palette.FileName, selected.DefaultExtension)
        : null;

      using (SaveFileDialog dialog = new SaveFileDialog
      {
        Title = TranslationProvider.Translate("Save Output"),
        Filter = "All Files (*.*)|*.*",
        DefaultExt = selected.DefaultExtension
      })
      {
        dialog.SetFileName(fileName);

        if (dialog.ShowDialog() == DialogResult.OK)
        {
          fileName = dialog.FileName;

          // The usage counter is keyed by extension, and "(none)" is used when the template has
          // none.
          Session.IncrementCounter("TemplateOutput", selected.DefaultExtension ?? "(none)");

          // File.Create replaces any existing file before the template runs, so an error reported
          // inside RunTemplate leaves the file holding whatever was written. UTF8Encoding(false)
          // writes no byte order mark.
          using (Stream stream = File.Create(fileName))
          {
            using (TextWriter writer = new StreamWriter(stream, new UTF8Encoding(false)))
            {
              this.RunTemplate(selected, writer);
            }
          }
        }
      }
    }

    private void OpenFolderButton_Click(object sender, EventArgs e)
    {
      WindowsExplorer.OpenFolderInExplorer(Path.Combine(ResourceManager.UserPath, "Templates"));
    }

    private void RunButton_Click(object sender, EventArgs e)
    {
      Template selected = this.SelectedTemplate;

      {
        string title = TranslationProvider.Translate("Run Template");

        if (string.IsNullOrEmpty(selected.Content))
        {
          MessageWindow.Show(
            TranslationProvider.Translate("Unable to run empty template."),
            title,
            MessageBoxButtons.OK,
            MessageBoxIcon.Asterisk);

          return;
        }

        // Output is kept in memory and shown in a dialog using the settings' fixed font, and
        // nothing is written to disk.
        using (StringWriter writer = new StringWriter())
        {
          this.RunTemplate(selected, writer);

          InformationDialog.ShowDialog(this.Settings.FixedFont, title, TranslationProvider.Translate("Output", 'o'), writer.ToString());
        }
      }
    }

    private void UpdateUI()
    {
      // A null manager only clears the list and, unlike the other branch, raises no
      // SelectionChanged.
      if (_manager == null)
      {
        _listBox.Items.Clear();
      }
      else
      {
        // BeginUpdate and EndUpdate stop repainting while the list is refilled.
        _listBox.BeginUpdate();
        _listBox.Items.Clear();

        foreach (Template item in _manager)
        {
          this.AddItem(item);
        }

        _listBox.EndUpdate();

        // Listeners hear about the selection after the rebuild, since clearing the items dropped
        // the previous one.
        this.OnSelectionChanged(new TemplateEventArgs(this.SelectedTemplate));
      }
    }

    private void RemoveButton_Click(object sender, EventArgs e)
    {
      int index = _listBox.SelectedIndex;
      Template selected = (Template)((ImageComboItem)_listBox.Items[index]).Tag;

      // Removal happens only after confirmation. It removes from the manager first, then the list
      // item at the same index.
      if (MessageWindow.Confirm(TranslationProvider.TranslateFormat("Are you sure you want to remove {0}?", selected.Name), TranslationProvider.Translate("Remove Template")))
      {
        _manager.Remove(selected);

        _listBox.Items.RemoveAt(index);
      }
    }

    private void RunTemplate(Template template, TextWriter writer)
    {
      TranslationProvider.Translate("Fatal error");

      try
      {
        // A fresh runner is used on every call. Exceptions are shown in a message window and not
        // rethrown, so preview still displays whatever output was produced.
        TemplateRunner runner = new TemplateRunner();

        runner.SetPalette(_palette);
        runner.Text = template.Content;
        runner.Apply(writer);
      }
      catch (Exception ex)
      {
        MessageWindow.Show(ex);
      }
    }

    private void ListBox_MouseDoubleClick(object sender, MouseEventArgs e)
    {
      // IndexFromPoint returns -1 over empty space, so double-clicking there does nothing.
      int index = _listBox.IndexFromPoint(e.Location);

      if (index != -1)
      {
        _listBox.SelectedIndex = index;

        // Reuses the edit handler through the button click once the clicked row is selected.
        _editButton.PerformClick();
      }
    }

    private void ListBox_SelectedIndexChanged(object sender, EventArgs e)
    {
      // Keeps the per-template buttons in step with the selection; Add and Open Folder stay
      // enabled.
      bool hasSelection = _listBox.SelectedIndex != -1;

      _editButton.Enabled = hasSelection;
      _removeButton.Enabled = hasSelection;
      _generateButton.Enabled = hasSelection;
      _exportButton.Enabled = hasSelection;
      _runButton.Enabled = hasSelection;

      this.OnSelectionChanged(new TemplateEventArgs(this.SelectedTemplate));
    }

    #endregion
  }
}
