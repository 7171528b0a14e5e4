/*
 * Provides two static UI helpers that use shared application state. One asks before overwriting
 * files, and prompts only when at least one named file already exists on disk. The other fills a
 * tab control with one page per registered viewer whose type flags match, ordered by OrderIndex,
 * and registers icons and tooltips as it goes.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Windows.Forms;
using Cyotek.ApplicationServices.Commands;
using Cyotek.ExceptionHandler;
using Cyotek.Windows.Forms;
using Cyotek.Windows.Forms.IndirectUi;

namespace Cyotek.ApplicationServices.Windows.Forms
{
  /// <summary>
  /// Provides a collection of helper methods for common user interface operations.
  /// </summary>
  public static class ServiceUiHelpers
  {
    #region  Methods

    public static bool ConfirmOverwriteFile(string fileName)
    {
      return ConfirmOverwriteFile(new[] { fileName });
    }

    public static bool ConfirmOverwriteFile(string[] fileNames)
    {
      bool result;
      List<string> list;

      list = new List<string>();

      // Only names that exist at call time are kept. An empty array gives an empty list, so the
      // method returns true without prompting.
      foreach (string fileName in fileNames)
      {
        if (File.Exists(fileName))
        {
          list.Add(fileName);
        }
      }

      if (list.Count > 0)
      {
        string message;

        if (list.Count == 1)
        {
          message = string.Format(TranslationProvider.Translate("The file \"{0}\" already exists.\r\n\r\nDo you want to overwrite it?"), list[0]);
        }
        else
        {
          StringBuilder builder;

          builder = StringBuilderCache.Acquire();

          foreach (string file in list)
          {
            builder.AppendLine(file);
          }

          // AppendLine puts each name on its own line, so the list sits between the template's
          // blank line and its question.
          message = string.Format(TranslationProvider.Translate("The follow files already exist:\r\n\r\n{0}\r\nDo you want to overwrite them?"), StringBuilderCache.GetStringAndRelease(builder));
        }

        // Only a Yes answer returns true. Any other result counts as refusal.
        result = MessageWindow.Show(message, TranslationProvider.Translate("Confirm overwrite"), Application.ProductName, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes;
      }
      else
      {
        result = true;
      }

      return result;
    }

    public static void LoadViews(IViewHost hostControl, ImageList imageList, ToolTip toolTip, ViewerType type)
    {
      List<IViewer> viewers;
      TabControl tabControl;

      // The host must be a TabControl. Any other IViewHost makes this cast throw
      // InvalidCastException.
      tabControl = (TabControl)hostControl;
      // The selection is cleared before pages are added and set back to the first page at the end.
      tabControl.SelectedIndex = -1;
      viewers = new List<IViewer>();

      foreach (IViewer viewer in ServiceManager.Current.ViewerManager)
      {
        // Type is treated as flags, so a viewer is kept when it shares any bit with the requested
        // type.
        if ((viewer.Type & type) != 0)
        {
          viewers.Add(viewer);
        }
      }

      // List.Sort is not stable, so viewers with equal OrderIndex values may appear in any
      // relative order.
      viewers.Sort((e, f) => e.OrderIndex.CompareTo(f.OrderIndex));

      foreach (IViewer viewer in viewers)
      {
        try
        {
          string text;
          TabPage page;

          text = viewer.Text.RemoveMnemonic();
          page = new TabPage
                 {
                   Name = viewer.Name,
                   Text = text,
                   UseVisualStyleBackColor = true,
                   Padding = new Padding(9),
                   Tag = viewer
                 };

          if (viewer.SmallImage != null)
          {
            // Images are keyed by viewer name, so a name already in the list is not added a second
            // time.
            if (!imageList.Images.ContainsKey(viewer.Name))
            {
              imageList.Images.Add(viewer.Name, viewer.SmallImage);
              page.ImageIndex = imageList.Images.Count - 1;
            }
          }

          toolTip.SetToolTip(page, viewer.ToolTipText.TranslateRunTime());
          tabControl.TabPages.Add(page);
        }
        catch (Exception ex)
        {
          // A failing viewer aborts loading in a production instance. Otherwise the error is
          // reported and the loop moves on to the next viewer.
          if (ServiceManager.Current.IsProductionInstance())
          {
            throw;
          }
          else
          {
            ExceptionManager.ProcessUserException(ex, "Load Options", string.Format("An error occured while loading the tab '{0}'", viewer.Name));
          }
        }
      }

      if (tabControl.TabPages.Count > 0)
      {
        tabControl.SelectedIndex = 0;
      }
    }

    #endregion
  }
}
