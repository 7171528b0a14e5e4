/*
 * Main window of the palette editor. It keeps the open ColorPalette and the selected swatch, and
 * hosts views in tabbed hosts placed by viewer type. New, open and save go through the
 * ApplicationForm core overrides. Every palette swap passes through the Palette setter, which
 * rewires dirty tracking, registers the palette as a service and clears the selection;
 * OnFileChanged then selects the first swatch. Setting SelectedColorIndex also sets SelectedColor
 * and raises both change events. BuildMenus is static and runs after command registration, because
 * it looks commands up by type.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Threading.Tasks;
using System.Windows.Forms;
using Cyotek.ApplicationServices;
using Cyotek.ApplicationServices.Commands;
using Cyotek.ApplicationServices.Windows.Forms;
using Cyotek.ApplicationServices.Windows.Forms.Commands;
using Cyotek.ColorPaletteEditor.ApplicationServices;
using Cyotek.ColorPaletteEditor.ApplicationServices.Commands;
using Cyotek.ColorPaletteEditor.Windows.Forms;
using Cyotek.Drawing;

namespace Cyotek.ColorPaletteEditor.Client
{
  /// <summary>
  /// Main window of the palette editor: holds the open palette and the selected swatch, and hosts
  /// the views by their type (palette views in the middle, the colour editor at the side, tool
  /// windows under the palette, the rest below).
  /// </summary>
  public sealed class MainForm : ApplicationForm, IPaletteEditorApplication
  {
    #region Static Fields

    /// <summary>
    /// These objects are keys into the form's Events list. The add and remove accessors store
    /// handlers under them, and the setters fetch the delegate with them.
    /// </summary>
    private static readonly object _eventSelectedColorChanged = new object();

    private static readonly object _eventSelectedColorIndexChanged = new object();

    #endregion

    #region Fields

    private ColorPalette _palette;

    private ColorEntry _selectedColor;

    /// <summary>
    /// -1 means no swatch is selected. The field holds this value after every palette swap and for
    /// an empty palette.
    /// </summary>
    private int _selectedColorIndex = -1;

    #endregion

    #region Constructors

    public MainForm()
    {
      CommandToolStripContainer toolStrip;
      Panel bottomPanel;

      toolStrip = new CommandToolStripContainer { Dock = DockStyle.Fill };
      bottomPanel = new Panel { Dock = DockStyle.Bottom, Height = 230 };
      // WinForms docks the last added control first. Inside the 230-pixel strip, the View host
      // therefore takes the far right, the Document host sits left of it, and the Bottom host
      // fills the rest.
      bottomPanel.Controls.Add(new TabbedViewHost { Dock = DockStyle.Fill, ViewType = ViewerType.Bottom });
      bottomPanel.Controls.Add(new TabbedViewHost { Dock = DockStyle.Right, Width = 280, ViewType = ViewerType.Document });
      bottomPanel.Controls.Add(new TabbedViewHost { Dock = DockStyle.Right, Width = 280, ViewType = ViewerType.View });
      // Docking again runs from the last added control back. The bottom strip spans the full
      // width, the Standard host takes 290 pixels at the right above it, the Tool host 150 pixels
      // under the list, and the List host fills what is left.
      toolStrip.ContentPanel.Controls.Add(new TabbedViewHost { Dock = DockStyle.Fill, ViewType = ViewerType.List });
      toolStrip.ContentPanel.Controls.Add(new TabbedViewHost { Dock = DockStyle.Bottom, Height = 150, ViewType = ViewerType.Tool });
      toolStrip.ContentPanel.Controls.Add(new TabbedViewHost { Dock = DockStyle.Right, Width = 290, ViewType = ViewerType.Standard });
      toolStrip.ContentPanel.Controls.Add(bottomPanel);

      this.ClientSize = new Size(900, 640);
      this.Controls.Add(toolStrip);
      this.ToolStripContainer = toolStrip;
    }

    #endregion

    #region Events

    public event EventHandler SelectedColorChanged
    {
      add { this.Events.AddHandler(_eventSelectedColorChanged, value); }
      remove { this.Events.RemoveHandler(_eventSelectedColorChanged, value); }
    }

    public event EventHandler SelectedColorIndexChanged
    {
      add { this.Events.AddHandler(_eventSelectedColorIndexChanged, value); }
      remove { this.Events.RemoveHandler(_eventSelectedColorIndexChanged, value); }
    }

    #endregion

    #region Properties

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public ColorPalette Palette
    {
      get { return _palette; }
      set
      {
        // Unhooks the old palette, so its later changes no longer mark this form dirty.
        if (_palette != null)
        {
          _palette.PropertyChanged -= this.PalettePropertyChangedHandler;
        }

        _palette = value;
        this.Document = value;

        if (value != null)
        {
          // Undo is switched on for every palette taken in. Setting null skips this block, so no
          // handler is hooked and no service is added.
          value.UndoManager.Enabled = true;
          value.PropertyChanged += this.PalettePropertyChangedHandler;
          // the add-ins (020) take the open palette from the services
          ServiceManager.Current.AddService(value);
        }

        // the views still show the old palette here; the first swatch is selected once they have
        // reloaded (OnFileChanged)
        _selectedColorIndex = -1;
        // The fields are written directly rather than through the properties, so no selection
        // events fire here.
        _selectedColor = null;
      }
    }

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public ColorEntry SelectedColor
    {
      get { return _selectedColor; }
      set
      {
        // Raises SelectedColorChanged on every set, even when the value is unchanged. Null means
        // no swatch.
        _selectedColor = value;
        (this.Events[_eventSelectedColorChanged] as EventHandler)?.Invoke(this, EventArgs.Empty);
      }
    }

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public int SelectedColorIndex
    {
      get { return _selectedColorIndex; }
      set
      {
        // Order matters here. Index listeners run while SelectedColor still holds the previous
        // entry; only then is the new entry looked up and SelectedColorChanged raised.
        _selectedColorIndex = value;
        (this.Events[_eventSelectedColorIndexChanged] as EventHandler)?.Invoke(this, EventArgs.Empty);
        // A negative or out-of-range index gives null. With 5 colours, index 5 or -1 yields null,
        // and index 4 yields the last entry.
        this.SelectedColor = _palette != null && value >= 0 && value < _palette.Count ? _palette[value] : null;
      }
    }

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public UndoManager UndoManager => _palette?.UndoManager;

    #endregion

    #region Methods

    /// <summary>
    /// Builds the main menu, the "palette" and "editor" tool bars and the palette context menus from
    /// the registered commands; the add-ins add to the "Edit" and "Images" menus and both tool bars.
    /// </summary>
    public static void BuildMenus(IApplication application, ICommandManager commands)
    {
      IMenu menu;
      IToolbar toolbar;

      menu = application.MainMenu.AddMenu("File", "&File");
      // A null in the type list becomes a separator (see AddItems).
      AddItems(menu, commands, typeof(NewPaletteCommand), typeof(OpenFileCommand), null, typeof(SavePaletteCommand), typeof(SavePaletteAsCommand), typeof(SaveCopyAsCommand), null, typeof(ImportPaletteCommand), typeof(ImportExportCommand), typeof(BatchProcessCommand), null, typeof(ExitCommand));
      menu = application.MainMenu.AddMenu("Edit", "&Edit");
      AddItems(menu, commands, typeof(EditUndoCommand), typeof(EditRedoCommand), null, typeof(EditorCopyImageCommand), typeof(CopyColorCommand), null, typeof(EditCutCommand), typeof(EditCopyCommand), typeof(EditPasteCommand), typeof(EditDeleteCommand), null, typeof(GoToCommand), typeof(SyncColorCommand));
      menu = application.MainMenu.AddMenu("Palette", "&Palette");
      AddItems(menu, commands, typeof(AddSwatchCommand), typeof(DuplicateSwatchCommand), typeof(EditSwatchCommand), typeof(InvertSwatchCommand), null, typeof(LightenColorCommand), typeof(DarkenColorCommand), typeof(SaturateColorCommand), typeof(DesaturateColorCommand), null, typeof(ReorderPaletteCommand), typeof(ReversePaletteCommand), typeof(ResizePaletteCommand), typeof(RemoveDuplicateColorsCommand), null, typeof(ComparePalettesCommand), typeof(TemplatesCommand));
      menu = application.MainMenu.AddMenu("Images", "&Images");
      AddItems(menu, commands, typeof(NewPaletteFromImageCommand));
      menu = application.MainMenu.AddMenu("View", "&View");
      // ApplicationForm adds a toggle per tool bar here
      menu.AddMenu("Toolbars", "&Toolbars");
      menu.AddToggleMenu(commands[typeof(StatusBarToggleCommand)]);
      menu.AddMenuItem(commands[typeof(ThemeCommand)], Keys.None, new ThemeCommandToolStripMenuItem());
      menu.AddToggleMenu(commands[typeof(AlwaysOnTopToggleCommand)]);
      // the scripting add-in (011) finds the menu for its Macros menu by a hidden name, read as its key
      menu = application.MainMenu.AddMenu("15013", "&Tools");
      AddItems(menu, commands, typeof(ViewFormatsCommand), typeof(SubmitFileFormatCommand), null, typeof(AddinManagerCommand));
      // Passes no command, only a custom menu item, between the two AddItems runs. The item
      // therefore sits after the format items and before the configuration command.
      menu.AddMenuItem(null, Keys.None, new ExternalToolCommandToolStripMenuItem());
      AddItems(menu, commands, typeof(ExternalToolsConfigurationCommand), null, typeof(ToolsOptionsCommand));
      CommandBars.CreateHelpMenu();

      // The grid and list context menus receive identical items and are registered under separate
      // names.
      AddItems(application.ContextMenus.Add("ColorGridContextMenu"), commands, typeof(EditSwatchCommand), typeof(AddSwatchCommand), typeof(DuplicateSwatchCommand), null, typeof(CopyColorCommand), null, typeof(EditCutCommand), typeof(EditCopyCommand), typeof(EditPasteCommand), typeof(EditDeleteCommand));
      AddItems(application.ContextMenus.Add("ColorListContextMenu"), commands, typeof(EditSwatchCommand), typeof(AddSwatchCommand), typeof(DuplicateSwatchCommand), null, typeof(CopyColorCommand), null, typeof(EditCutCommand), typeof(EditCopyCommand), typeof(EditPasteCommand), typeof(EditDeleteCommand));

      toolbar = application.Toolbars.Add("palette");
      toolbar.AddButton(commands[typeof(NewPaletteCommand)]);
      toolbar.AddButton(commands[typeof(OpenFileCommand)]);
      toolbar.AddButton(commands[typeof(SavePaletteCommand)]);
      toolbar.AddSeparator();
      toolbar.AddButton(commands[typeof(AddSwatchCommand)]);
      toolbar.AddButton(commands[typeof(EditSwatchCommand)]);
      toolbar = application.Toolbars.Add("editor");
      toolbar.AddButton(commands[typeof(EditUndoCommand)]);
      toolbar.AddButton(commands[typeof(EditRedoCommand)]);
      toolbar.AddSeparator();
      toolbar.AddButton(commands[typeof(EditorCopyImageCommand)]);
      toolbar.AddButton(commands[typeof(CopyColorCommand)]);
    }

    protected override bool NewFileCore()
    {
      // Always succeeds. The new palette has no colours, so OnFileChanged leaves the index at -1.
      this.Palette = new ColorPalette();

      return true;
    }

    protected override void OnFileChanged(EventArgs e)
    {
      base.OnFileChanged(e);

      // A palette with 12 colours selects index 0 and its first entry. An empty or absent palette
      // gives -1 and a null SelectedColor.
      this.SelectedColorIndex = _palette != null && _palette.Count != 0 ? 0 : -1;
    }

    protected override Task<OpenFileResult> OpenFileCoreAsync(string fileName)
    {
      OpenFileResult result;

      result = OpenFileResult.None;

      // There are three outcomes. An unrecognised format shows a message and returns None; a
      // recognised format with a null palette returns None silently; otherwise the palette becomes
      // current and Open is returned. The work is synchronous and is wrapped in a completed task.
      if (!PaletteOpener.OpenPalette(fileName, out ColorPalette palette))
      {
        Cyotek.Windows.Forms.MessageWindow.Show(string.Format("'{0}' is not in a known palette format.", fileName), this.Text, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
      }
      else if (palette != null)
      {
        this.Palette = palette;
        result = OpenFileResult.Open;
      }

      return Task.FromResult(result);
    }

    protected override Task<bool> SaveFileCoreAsync(string fileName)
    {
      ColorContainerSerializer serializer;
      bool result;

      // the format chosen in Save As must hold the palette, as the export checks
      serializer = _palette.PendingSerializer ?? _palette.Serializer;
      // With no serializer at all, the save goes ahead unchecked. Otherwise the chosen format,
      // pending or current, is checked against the current serializer and the palette's content.
      result = serializer == null || PaletteExportValidator.ValidateExport(serializer, _palette.Serializer, _palette.Palette);

      if (result)
      {
        _palette.Save(fileName);
        // Cleared only after Save returns, so if Save throws the palette stays dirty.
        _palette.IsDirty = false;
      }
      else
      {
        // a refused format is not kept for the next save of the open file
        _palette.PendingSerializer = null;
      }

      return Task.FromResult(result);
    }

    private static void AddItems(IMenu menu, ICommandManager commands, params Type[] types)
    {
      // Walks the types in order, so the array order is the menu order. A null adds a separator;
      // any other type is looked up in the command manager and added as an item.
      foreach (Type type in types)
      {
        if (type == null)
        {
          menu.AddSeparator();
        }
        else
        {
          menu.AddMenuItem(commands[type]);
        }
      }
    }

    private void PalettePropertyChangedHandler(object sender, PropertyChangedEventArgs e)
    {
      // On each property change the form takes the palette's flag as it stands, whether set or
      // cleared.
      this.IsDirty = _palette.IsDirty;
    }

    #endregion
  }
}
