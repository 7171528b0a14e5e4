/*
 * Holds shared application actions: showing command bar items, running an external tool, and
 * saving documents. Every save path goes through SaveDocumentCore. SaveDocumentCore picks the file
 * name and serialization context, rejects a path already open in another document, saves, and
 * updates recent files. SaveDocumentSafely wraps it with error reporting. Tool output goes line by
 * line to the application's Output log.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Cyotek.ApplicationServices.PropertySystem;
using Cyotek.ApplicationServices.Windows.Forms.Properties;
using Cyotek.Windows.Forms;

namespace Cyotek.ApplicationServices.Windows.Forms
{
  internal static class ApplicationActions
  {
    #region  Static Methods 

    /// <summary>
    /// Calls OnShow with the sender for each item that has a command. A null collection does
    /// nothing, and items without a command are skipped.
    /// </summary>
    internal static void ShowCommandBarItems(object sender, ICommandBarItems items)
    {
      if (items != null)
      {
        List<ICommandBarItem> waitingForPreviousItems;

        // The loop walks a snapshot of the items taken before any OnShow call runs.
        waitingForPreviousItems = new List<ICommandBarItem>(items);

        for (int previousLength = 0; previousLength < waitingForPreviousItems.Count; previousLength++)
        {
          ICommand command;

          command = waitingForPreviousItems[previousLength].Command;

          if (command != null)
          {
            command.OnShow(sender);
          }
        }
      }
    }

    internal static void RunExternalTool(IExternalTool tool)
    {
      bool hasValidPath;
      DialogResult result;
      string arguments;

      hasValidPath = tool.PromptForArguments;

      // When prompting, the form's result and arguments decide whether and how the tool runs.
      // Otherwise the tool's stored arguments are used as if OK had been chosen.
      if (hasValidPath)
      {
        using (o form = new o(tool))
        {
          result = form.ShowDialog();
          arguments = form.Arguments;
        }
      }
      else
      {
        result = DialogResult.OK;
        arguments = tool.Arguments;
      }

      if (result == DialogResult.OK)
      {
        try
        {
          tool.Run(arguments, OutputCallback);
        }
        catch (Exception ex)
        {
          MessageWindow.Show(ex);
        }
      }
    }

    /// <summary>
    /// With a debugger attached, exceptions propagate. Otherwise it returns false instead of
    /// throwing: a DocumentException is shown as a warning, and any other exception goes to the
    /// exception manager.
    /// </summary>
    internal static bool SaveDocumentSafely(IApplication application, IDocument document, bool specifyFileName, SaveOption options, Func<string, bool> callback)
    {
      bool result;

      if (System.Diagnostics.Debugger.IsAttached)
      {
        result = SaveDocumentCore(application, document, specifyFileName, options, callback);
      }
      else
      {
        try
        {
          result = SaveDocumentCore(application, document, specifyFileName, options, callback);
        }
        catch (DocumentException ex)
        {
          result = false;

          MessageWindow.Show(ex, MessageBoxIcon.Exclamation);
        }
        catch (Exception ex)
        {
          result = false;

          ExceptionHandler.ExceptionManager.ProcessUserException(ex, Resources.StateDocumentSaveErrorTitle, Resources.StateDocumentSaveErrorText2);
        }
      }

      return result;
    }

    internal static bool SaveAllDocuments(IApplication application)
    {
      bool result;

      result = true;

      // Each dirty, savable document is made active before it is saved. The loop stops at the
      // first failed save and returns false; with nothing to save it returns true.
      foreach (IDocument document in application.Documents.Where<IDocument>(e => e.IsDirty && e.CanSaveDocument()))
      {
        bool saveResult;

        application.ActiveDocument = document;

        saveResult = SaveDocumentSafely(application, document, false, SaveOption.None, null);

        if (!saveResult)
        {
          result = false;
          break;
        }
      }

      return result;
    }

    internal static bool SaveDocumentCore(IApplication application, IDocument document, bool specifyFileName, SaveOption options, Func<string, bool> callback)
    {
      bool zero;
      string fileName;
      SerializationContext context;
      bool multiple;

      // With CopyIfAlreadyExists, the name prompt, the duplicate-open check and the recent-files
      // update are all skipped, and the document's current path and context are used.
      multiple = (options & SaveOption.CopyIfAlreadyExists) != 0;

      if (!multiple && (specifyFileName || string.IsNullOrEmpty(document.FullPath)))
      {
        IFileType fileType;
        FileTypeFilterOption filterOption;

        fileName = application.GetDocumentSaveFileName(document, options, out fileType, out filterOption);
        context = new SerializationContext(fileType, filterOption, fileName);
      }
      else
      {
        fileName = document.FullPath;
        context = document.SerializationContext;
      }

      zero = false;

      // An empty file name, or a callback returning false, leaves the result false without saving.
      if (multiple || !string.IsNullOrEmpty(fileName))
      {
        if (!multiple && application.Documents.Any<IDocument>(e => e != document && fileName.Matches(e.FullPath)))
        {
          // Saving under a path that another open document already uses throws here.
          throw new DocumentAlreadyExistsException(document, string.Format(Resources.ManageDocumentMultipleInstancesErrorMessage, application.ApplicationName, fileName));
        }

        if (callback == null || callback(fileName))
        {
          zero = document.Save(context, options);

          if (!multiple && zero && (options & SaveOption.SkipRecentFiles) == 0)
          {
            application.RecentFiles.Add(fileName);
          }
        }
      }

      return zero;
    }

    /// <summary>
    /// Unlike SaveDocumentSafely, exceptions from the save reach the caller.
    /// </summary>
    internal static bool SaveDocument(IApplication application, IDocument document)
    {
      return SaveDocumentCore(application, document, false, SaveOption.None, null);
    }

    private static void OutputCallback(string text)
    {
      Application.Current.Logs.TryWriteLine(LogNames.Output, text);
    }

    #endregion
  }
}
