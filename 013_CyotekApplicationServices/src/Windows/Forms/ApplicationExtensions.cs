/*
 * These are helpers on IApplication for finding, creating, showing and activating documents and
 * windows by name, and for opening files. Lookups by name return null when nothing matches. When a
 * type id is given and registered in the configuration, the activate helpers fall back to creating
 * a new instance from the matching registry. User-facing failures are reported through message
 * boxes rather than exceptions, except where a debugger is attached.
 */
using Cyotek.Windows.Forms;
using System;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;

namespace Cyotek.ApplicationServices.Windows.Forms
{
  public static class ApplicationExtensions
  {
    public static void ActivateDocument(this IApplication application, string documentName, string typeId)
    {
      IDocument document;

      document = application.GetDocument(documentName);

      // A new document is created only when the name is unknown, a type id is supplied and that
      // Guid is registered. new Guid throws FormatException if typeId is not a valid Guid string.
      if (document == null && !string.IsNullOrEmpty(typeId) && application.Configuration.DocumentRegistry.ContainsKey(new Guid(typeId)))
      {
        document = application.Documents.Add(new Guid(typeId));
      }

      if (document != null)
      {
        // A hidden document is shown before activation so that Activate has a visible target.
        if (!document.IsVisible)
        {
          document.Show();
        }

        document.Activate();
      }
      else
      {
        MessageWindow.Show("", string.Format("Cannot find document '{0}'", documentName), "", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
      }
    }

    /// <summary>
    /// This follows the same pattern as ActivateDocument, with the lookup and creation done in
    /// GetWindow.
    /// </summary>
    public static void ActivateWindow(this IApplication application, string windowName, string typeId)
    {
      IWindow window;

      window = application.GetWindow(windowName, typeId);

      if (window != null)
      {
        if (!window.IsVisible)
        {
          window.Show();
        }

        window.Activate();
      }
      else
      {
        MessageWindow.Show("Cannot find window", string.Format("Cannot find window '{0}'", windowName), "", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
      }
    }

    public static Form GetApplicationWindow(this IApplication application)
    {
      WindowsFormsApplication windowsFormsApplication;

      windowsFormsApplication = application as WindowsFormsApplication;
      // Returns null for any IApplication that is not a WindowsFormsApplication.
      return windowsFormsApplication == null ? null : windowsFormsApplication.Window;
    }

    public static IDocument GetDocument(this IApplication application, string documentName)
    {
      return application.Documents.ContainsKey(documentName) ? application.Documents[documentName] : null;
    }

    public static IWindow GetWindow(this IApplication application, string windowName, string typeId)
    {
      IWindow window;

      window = application.GetWindow(windowName);
      // A new window is added only when no window has this name, typeId is non-empty and its Guid
      // is in the window registry. Otherwise the result may be null.
      if (window == null && !string.IsNullOrEmpty(typeId) && application.Configuration.WindowRegistry.ContainsKey(new Guid(typeId)))
      {
        window = application.Windows.Add(new Guid(typeId));
      }

      return window;
    }

    public static IWindow GetWindow(this IApplication application, string windowName)
    {
      return application.Windows.ContainsKey(windowName) ? application.Windows[windowName] : null;
    }

    /// <summary>
    /// Opens the specified file.
    /// </summary>
    /// <param name="application">The application.</param>
    /// <param name="fileName">Name of the file.</param>
    public static IDocument OpenDocument(this IApplication application, string fileName)
    {
      string fullFileName;
      IDocument document;

      // The path is normalized first, so the existence checks and Open see an absolute path. Both
      // files and directories are accepted.
      fullFileName = Path.GetFullPath(fileName);
      fileName = fullFileName;

      document = null;

      if (!File.Exists(fileName) && !Directory.Exists(fileName))
      {
        MessageBox.Show(TranslationProvider.TranslateFormat(Strings.ApplicationOpenDocument_FileMissing, fileName), application.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
      }
      else
      {
        // With a debugger attached, exceptions from Open are left to propagate so they break in
        // the debugger. Otherwise they are caught and shown to the user.
        if (Debugger.IsAttached)
        {
          document = application.Open(fileName);
        }
        else
        {
          try
          {
            document = application.Open(fileName);
            if (document == null)
            {
              MessageBox.Show(TranslationProvider.Translate(Strings.ApplicationOpenDocument_CannotOpen), application.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
            }
          }
          catch (DocumentException ex)
          {
            MessageWindow.Show(ex, MessageBoxIcon.Exclamation);

            // If the exception carries the document involved, that document is brought forward.
            if (ex.Document != null)
            {
              ex.Document.Activate();
            }
          }
          catch (Exception ex)
          {
            MessageWindow.Show(ex);
          }
        }
      }

      // Returns null when the file is missing, Open returns null, or opening failed.
      return document;
    }

    /// <summary>
    /// Sets the properties object.
    /// </summary>
    /// <param name="application">The application.</param>
    /// <param name="value">The value.</param>
    public static void SetPropertiesObject(this IApplication application, object value)
    {
      IWindow window;

      // Does nothing when no window has this name or the window is not an IPropertiesWindow.
      if (application.Windows.TryGetValue(Strings.Applications_PropertiesWindowDefaultName, out window))
      {
        IPropertiesWindow propertiesWindow;

        propertiesWindow = window as IPropertiesWindow;

        if (propertiesWindow != null)
        {
          propertiesWindow.SelectedObject = value;
        }
      }
    }

    /// <summary>
    /// Sets the properties objects.
    /// </summary>
    /// <param name="application">The application.</param>
    /// <param name="value">The value.</param>
    public static void SetPropertiesObjects(this IApplication application, object[] value)
    {
      IWindow window;

      // This looks up the window under Applications_PropertyWindowDefaultName, which is a
      // different string member from the one SetPropertiesObject uses.
      if (application.Windows.TryGetValue(Strings.Applications_PropertyWindowDefaultName, out window))
      {
        IPropertiesWindow propertiesWindow;

        propertiesWindow = window as IPropertiesWindow;

        if (propertiesWindow != null)
        {
          propertiesWindow.SelectedObjects = value;
        }
      }
    }
  }
}
