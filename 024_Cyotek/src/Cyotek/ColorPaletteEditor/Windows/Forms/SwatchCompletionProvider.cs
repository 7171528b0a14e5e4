/*
 * Supplies text-editor completion items read once from completion.json beside the executable when
 * the shared Instance is built. Each request returns that same array, whatever the file, text area
 * or typed character, and the image list holds three 16x16 icons that entries select by
 * ImageIndex.
 */
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Cyotek.Collections;
using Cyotek.Text;
using Cyotek.Windows.Forms.TextEditor;
using Cyotek.Windows.Forms.TextEditor.Completion;

namespace Cyotek.ColorPaletteEditor.Windows.Forms
{
  internal sealed class SwatchCompletionProvider : AbstractCompletionDataProvider
  {
    #region Static Fields

    public static readonly ICompletionDataProvider Instance = new SwatchCompletionProvider();

    #endregion

    #region Fields

    private readonly ImageList _imageList;

    private ICompletionData[] _entries;

    #endregion

    #region Constructors

    private SwatchCompletionProvider()
    {
      // Image order fixes the indexes: picker 0, wheel 1, swatch 2.
      _imageList = new ImageList
      {
        ImageSize = new Size(16, 16),
        ColorDepth = ColorDepth.Depth32Bit,
        Images =
        {
          Images.PickerImage,
          Images.WheelImage,
          Images.SwatchImage
        }
      };

      // Runs after the image list exists, and _entries is assigned on both branches.
      this.LoadDefinitions();
    }

    #endregion

    #region Public Properties

    public override ImageList ImageList => _imageList;

    #endregion

    #region Public Methods

    public override ICompletionData[] GenerateCompletionData(string fileName, TextArea textArea, char charTyped)
    {
      return _entries;
    }

    private void LoadDefinitions()
    {
      string filename;

      filename = Path.Combine(Application.StartupPath, "completion.json");

      if (File.Exists(filename))
      {
        List<CodeCompletionEntry> completions;

        completions = Json.ParseFile<List<CodeCompletionEntry>>(filename, JsonOptions.None);

        // One completion item is created per JSON entry, in file order, with its priority copied
        // across.
        _entries = new ICompletionData[completions.Count];

        for (int i = 0; i < _entries.Length; i++)
        {
          CodeCompletionEntry source = completions[i];
          _entries[i] = new DefaultCompletionData(source.Text, source.Description, source.ImageIndex) { Priority = source.Priority };
        }
      }
      else
      {
        // A missing file gives an empty list of suggestions rather than null.
        _entries = EmptyArray<ICompletionData>.Empty;
      }
    }

    #endregion
  }
}
