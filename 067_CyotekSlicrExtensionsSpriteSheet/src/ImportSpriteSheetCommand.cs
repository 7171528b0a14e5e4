/*
 * Implements a command that asks for a SpriteSheetPacker .ssp file, expects a .png of the same
 * name beside it, and builds a new project from the two. Execute handles the dialog, the image
 * check and error reporting. Import parses each name = x y width height line into a rectangle
 * segment, names the matching slice, and only then replaces the active project. A parse error is
 * shown in a message box before the active project is touched.
 */
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Cyotek.ApplicationServices;
using Cyotek.Slicr.ApplicationServices;
using System;

namespace Cyotek.Slicr.Extensions.SpriteSheetPackerImport
{
  [AutoLoad]
  public class ImportSpriteSheetCommand : CommandBase
  {
    #region Constructors

    public ImportSpriteSheetCommand()
      : base("ImportSpriteSheetPacker.ssp")
    {
      this.Text = "SpriteSheetPacker File (.ssp)...";
    }

    #endregion Constructors

    #region Public Members

    public override void Execute(CommandSource commandSource, params object[] arguments)
    {
      base.Execute(commandSource, arguments);

      string picker;

      using (OpenFileDialog dialog = new OpenFileDialog())
      {
        dialog.Title = "Select the SpriteSheetPacker file to import";
        dialog.DefaultExt = ".ssp";
        dialog.Filter = "SpriteSheetPacker Settings (*.ssp)|*.ssp";

        if (dialog.ShowDialog() == DialogResult.OK)
        {
          picker = dialog.FileName;
        }
        else
        {
          picker = null;
        }
      }

      if (!string.IsNullOrEmpty(picker))
      {
        // Only the same-named .png is looked for: sheets\hero.ssp gives sheets\hero.png.
        string image = Path.ChangeExtension(picker, ".png");

        if (!File.Exists(image))
        {
          MessageBox.Show(string.Format("The sprite sheet picture does not exist. Was expecting to find '{0}'.", image), this.Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
        }
        else
        {
          try
          {
            // The first argument is the .ssp path and the second the image path.
            this.Import(picker, image);
          }
          catch (Exception ex)
          {
            MessageBox.Show("Unable to import sprite sheet.\n\n" + ex.Message, this.Application.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Error);
          }
        }
      }
    }

    #endregion Public Members

    #region Instance Methods

    private void Import(string fileName, string pickerFileName)
    {
      ISlicrApplication application = (ISlicrApplication) this.Application;

      // If the user declines to close the current file, nothing is read or changed.
      if (application.ConfirmCloseFile())
      {
        SlicrProject project = new SlicrProject
        {
          ImageFileName = pickerFileName
        };
        string[] lines = File.ReadAllLines(fileName);

        for (int i = 0; i < lines.Length; i++)
        {
          string line = lines[i];

          if (!string.IsNullOrEmpty(line))
          {
            // Only the first '=' splits the line. Empty lines, lines without '=' and lines that do
            // not yield exactly four values are skipped.
            int index = line.IndexOf('=');

            if (index != -1)
            {
              string name = line.Substring(0, index).Trim();
              // Example: "hero_run = 0 32 16 16" gives name hero_run and values 0, 32, 16, 16.
              // RemoveEmptyEntries drops repeated spaces.
              string[] values = line.Substring(index + 1).Split(new [] { ' ' }, StringSplitOptions.RemoveEmptyEntries);

              if (values.Length == 4)
              {
                // A non-numeric value makes Convert.ToInt32 throw, which aborts the whole import
                // and is reported by Execute.
                int x = Convert.ToInt32(values[0]);
                int y = Convert.ToInt32(values[1]);
                int width = Convert.ToInt32(values[2]);
                int height = Convert.ToInt32(values[3]);
                Rectangle rectangle = new Rectangle(x, y, width, height);

                project.Segments.AddRectangle(rectangle);

                // SingleOrDefault throws if more than one slice has these bounds. If none does,
                // the segment stays unnamed.
                Slice slice = project.Slices.SingleOrDefault(s => s.Bounds == rectangle);

                if (slice != null)
                {
                  slice.Name = name;
                }
              }
            }
          }
        }

        // Clearing the dirty flag before NewFile discards the current project as unmodified, and
        // the parsed project then becomes active.
        application.ActiveProject.IsDirty = false;
        application.NewFile();
        application.ActiveProject = project;
      }
    } 

    #endregion Instance Methods
  }
}
