/*
 * Offers a drop-down list of color text formats taken from the settings, where each entry shows
 * the selected color written in that format, and copies the chosen text to the clipboard. Attach
 * builds the list and rebuilds it whenever the settings change. OnInitialize hooks selection
 * changes, and those refresh only the entry captions. Execute works out a format key from its
 * first argument and copies the selected color written with it.
 */
using System;
using System.Linq;
using Cyotek.ApplicationServices;
using Cyotek.Drawing;
using Cyotek.Windows.Forms;

namespace Cyotek.ColorPaletteEditor.ApplicationServices.Commands
{
  [AutoLoad]
  public class CopyColorCommand : PaletteListCommand
  {
    #region Constructors

    public CopyColorCommand()
      : base("C&opyColor")
    {
      this.SmallImageName = ImageListManager.Keys.Copy;
      this.Accelerator = 'y';
    }

    #endregion

    #region Methods

    /// <summary>
    /// Removes the settings handler that Attach added, before the base disposal runs.
    /// </summary>
    public override void Dispose()
    {
      ((IPaletteEditorApplication)this.Application).SettingsChanged -= this.NotifySettingsChanged;

      base.Dispose();
    }

    public override void Execute(CommandSource commandSource, params object[] arguments)
    {
      CommandDropDownItem item;
      string format;

      base.Execute(commandSource, arguments);

      // The format comes from a clicked drop-down entry's key or from a plain string. Any other
      // argument beeps and falls back to the first listed format, and a call with no arguments
      // also uses the first format.
      if (arguments.Length != 0)
      {
        object argument;

        argument = arguments[0];
        item = argument as CommandDropDownItem;

        if (item != null)
        {
          format = item.Key;
        }
        else if (argument is string stringFormat)
        {
          format = stringFormat;
        }
        else
        {
          System.Media.SystemSounds.Beep.Play();
          format = this.Items[0].Key;
        }
      }
      else
      {
        format = this.Items[0].Key;
      }

      ClipboardHelpers.CopyText(this.Application.SelectedColor.ToString(format));
    }

    /// <inheritdoc />
    protected override void Attach()
    {
      base.Attach();

#pragma warning disable HAA0602 // Delegate allocation from a method group
      ((IPaletteEditorApplication)this.Application).SettingsChanged += this.NotifySettingsChanged;
      this.PopulateFormats();
#pragma warning restore HAA0602 // Delegate allocation from a method group
    }

    /// <inheritdoc />
    protected override void OnInitialize(StartupMode initializationMode)
    {
      base.OnInitialize(initializationMode);

      this.Application.SelectedColorChanged += this.NotifySelectedColorChanged;
    }

    private void NotifySettingsChanged(object sender, EventArgs e)
    {
      this.PopulateFormats();
    }

    private void NotifySelectedColorChanged(object sender, EventArgs e)
    {
      ColorEntry color;

      color = this.Application.SelectedColor ?? Rgb8Color.Empty;

      // Only the captions change here; the keys and the list itself stay as PopulateFormats built
      // them.
      foreach (CommandDropDownItem item in this.Items)
      {
        item.Text = color.ToString(item.Key);
      }

      OnRefreshRequested(e);
    }

    private void PopulateFormats()
    {
      ColorEntry color;
      IPaletteEditorSettings settings;

      this.Items.Clear();

      settings = (IPaletteEditorSettings)this.Application.Settings;
      color = this.Application.SelectedColor ?? Rgb8Color.Empty;

      // Null, empty and whitespace-only formats are dropped and duplicates collapse, so a setting
      // of "A", " ", "A" yields a single entry keyed "A".
      foreach (string format in settings.CopyColorFormats.Where(x => x != null && x.Trim().Length != 0).Distinct())
      {
        this.Items.Add(new CommandDropDownItem
        {
          Key = format,
          Text = color.ToString(format)
        });
      }
    }

    #endregion
  }
}
