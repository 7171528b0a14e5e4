/*
 * Shows a log file as colored rich text in a read-only editor, with a status label counting error
 * entries and toolbar and menu commands that jump between occurrences of a search text. Setting
 * FileName only changes the window title. The file is read when ReloadLog runs, which the open
 * button does after picking a file and the refresh request does directly. ReloadLog passes each
 * line through a LogEntryParser and builds one RTF document, styling each line by its entry type.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Cyotek.CopyTools.ApplicationServices;
using Cyotek.CopyTools.LogProviders;
using Cyotek.ExceptionHandler;
using Cyotek.Windows.Forms;
using Cyotek.Windows.Forms.Editors;

namespace Cyotek.CopyTools.Editors
{
  /// <summary>
  /// Provides the log viewer dialog for CopyTools.
  /// </summary>
  /// <seealso cref="Cyotek.Windows.Forms.FloatingDialog"/>
  public partial class LogViewerForm : FloatingDialog
  {
    #region Fields

    /// <summary>
    /// Read directly by UpdateTitle, which the FileName setter calls after each assignment.
    /// </summary>
    private string _fileName;

    #endregion

    #region Constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="LogViewerForm"/> class.
    /// </summary>
    public LogViewerForm()
    {
      this.InitializeComponent();

      // Resource-based additions are skipped in the designer.
      if (!this.IsDesignTime())
      {
        // The label is given a name so that ReloadLog can find it by that name when it writes the
        // count.
        this.logViewer.StatusStrip.Items.Insert(0, new ToolStripStatusLabel { Name = Resources.LogViewer_WarningCountLabelName });
        this.logViewer.HelpTopic = Resources.LogViewer_HelpTopic;
      }

      // These run after InitializeComponent because they add items to the editor's existing
      // strips.
      this.ConfigureToolBarButtons();
      this.ConfigureMenus();
    }

    #endregion

    #region Properties

    private ICopyToolsApplication Application => (ICopyToolsApplication)Cyotek.ApplicationServices.ServiceManager.Current.Application;

    /// <summary>
    /// Gets or sets the name of the log file.
    /// </summary>
    /// <value>
    /// The name of the file.
    /// </value>
    public virtual string FileName
    {
      get => _fileName;
      // Assigning a name does not load the file; ReloadLog must be called as well.
      set
      {
        _fileName = value;
        this.UpdateTitle();
      }
    }

    #endregion

    #region Methods

    /// <summary>
    /// Clears the editor, then fills it only if the file exists and is at most 100 MB. A missing
    /// file leaves the editor empty with a count of zero. BeginAction and EndAction bracket the
    /// whole load.
    /// </summary>
    public void ReloadLog()
    {
      string fileName;
      int warnings;

      this.BeginAction();

      this.logViewer.SetStatus(Resources.LogViewer_LoadingStatus);
      this.logViewer.Text = string.Empty;

      fileName = this.FileName;
      warnings = 0;

      if (File.Exists(fileName))
      {
        try
        {
          FileInfo fileInfo;

          fileInfo = new FileInfo(fileName);

          // The limit is 100 * 1024 * 1024 = 104,857,600 bytes. A larger file gets an error
          // message and leaves the editor empty.
          if (fileInfo.Length > 100 * 1024 * 1024)
          {
            MessageWindow.Show(Resources.LogViewer_FileLargerThan100MegaBytes, Resources.LogViewer_LargeFileTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
          }
          else
          {
            Stream stream;

            // FileShare.ReadWrite lets the log be opened while another process still has it open
            // for writing.
            stream = File.Open(fileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);

            try
            {
              // With detectEncoding set to true, the reader picks the encoding from a byte order
              // mark if there is one.
              using (StreamReader reader = new StreamReader(stream, true))
              {
                using (Cyotek.RichText.RtfBuilder builder = new Cyotek.RichText.RtfBuilder())
                {
                  LogEntryParser entryParser;

                  entryParser = new LogEntryParser();

                  while (!reader.EndOfStream)
                  {
                    // One parser is reused for every line, and its properties are read right after
                    // each Parse call.
                    entryParser.Parse(reader.ReadLine());

                    // A timestamp prefix is written only for lines where the parser found one.
                    if (entryParser.Timestamp != null)
                    {
                      builder.AppendFormat(Resources.LogViewer_Timestamp,
                        entryParser.Timestamp.Value.ToShortDateString(),
                        entryParser.Timestamp.Value.ToLongTimeString()
                      );
                    }

                    switch (entryParser.Type)
                    {
                      case LogType.Error:
                        builder.SetForeColor(KnownColor.Red)
                               .SetFontStyle(FontStyle.Bold)
                               .AppendFormat(Resources.LogViewer_ErrorFormat,
                                 entryParser.Text
                               );

                        // Only Error entries raise the count that the status label reports.
                        ++warnings;
                        break;
                      case LogType.Heading:
                        builder.SetFontStyle(FontStyle.Bold)
                               .Append(entryParser.Text);
                        break;
                      case LogType.Normal:
                        builder.Append(entryParser.Text);
                        break;
                      case LogType.Warning:
                        builder.SetForeColor(KnownColor.CadetBlue)
                               .Append(entryParser.Text);
                        break;
                      default:
                        builder.Append(entryParser.Text);
                        break;
                    }

                    // Every log line ends with a line break, whatever its type.
                    builder.AppendLine();
                  }

                  // The whole document is assigned to the editor in one step, after every line has
                  // been read.
                  this.logViewer.Rtf = builder.ToString();
                }
              }
            }
            finally
            {
              if (stream != null)
              {
                stream.Dispose();
              }
            }

            // Placing the selection at TextLength puts the caret after the last entry.
            this.logViewer.Editor.SelectionStart = this.logViewer.Editor.TextLength;
          }
        }
        catch (Exception ex)
        {
          // A read or parse failure is reported here. The status is still cleared and the count
          // still written, using the count reached before the failure.
          ExceptionManager.ProcessUserException(ex, Resources.LogViewer_LoadFailedTitle, Resources.LogViewer_LoadFailedMessage);
        }
      }

      this.logViewer.ClearStatus();
      // The second argument is the plural suffix: 0 gives "s", 1 gives "", and 3 gives "s".
      this.logViewer.StatusStrip.Items[Resources.LogViewer_WarningCountLabelName].Text = string.Format(Resources.LogViewer_WarningsLabel, warnings, warnings == 1 ? string.Empty : "s");

      this.EndAction();
    }

    /// <summary>
    /// Releases the resources used by the form.
    /// </summary>
    /// <param name="disposing"><c>true</c> to release both managed and unmanaged resources; <c>false</c> to release only unmanaged resources.</param>
    protected override void Dispose(bool disposing)
    {
      if (disposing && this.components != null)
      {
        this.components.Dispose();
      }

      base.Dispose(disposing);
    }

    /// <summary>
    /// Each insert goes at index 0, so the File menu ends up starting with previous, next and then
    /// a separator, followed by its original items.
    /// </summary>
    private void ConfigureMenus()
    {
      if (!this.IsDesignTime())
      {
        System.Windows.Forms.ToolStripMenuItem fileMenu;

        fileMenu = (ToolStripMenuItem)this.logViewer.MenuStrip.Items[Resources.Menu_File_Name];
        fileMenu.DropDownItems.Insert(0, new ToolStripSeparator());
        // Alt+Down finds the next match and Alt+Up the previous one.
        fileMenu.DropDownItems.Insert(0, new ToolStripMenuItem(Resources.LogViewer_NavigateNextWarning, Resources.ResourceBitmapOne, this.navigateNextWarningButton_Click, Keys.Alt | Keys.Down));
        fileMenu.DropDownItems.Insert(0, new ToolStripMenuItem(Resources.LogViewer_NavigatePreviousWarning, Resources.ResourceBitmapTwo, this.navigatePreviousWarningButton_Click, Keys.Alt | Keys.Up));
      }
    }

    private void ConfigureToolBarButtons()
    {
      if (!this.IsDesignTime())
      {
        // These are appended after the existing toolbar items in the order separator, previous,
        // next.
        this.logViewer.ToolStrip.Items.Add(new ToolStripSeparator());
        this.logViewer.ToolStrip.Items.Add(new ToolStripButton(Resources.LogViewer_NavigatePreviousWarning, Resources.ResourceBitmapTwo, this.navigatePreviousWarningButton_Click)
        {
          DisplayStyle = ToolStripItemDisplayStyle.Image
        });
        this.logViewer.ToolStrip.Items.Add(new ToolStripButton(Resources.LogViewer_NavigateNextWarning, Resources.ResourceBitmapOne, this.navigateNextWarningButton_Click)
        {
          DisplayStyle = ToolStripItemDisplayStyle.Image
        });
      }
    }

    /// <summary>
    /// Searches forward through the editor for the resource search text.
    /// </summary>
    private void navigateNextWarningButton_Click(object sender, EventArgs e)
    {
      this.logViewer.FindReplaceAdapter.Find(new FindReplaceOptions
      {
        SearchText = Resources.LogViewer_SearchforWarnings,
        SearchDown = true
      });
    }

    /// <summary>
    /// The same search as the next-warning command, but run upward.
    /// </summary>
    private void navigatePreviousWarningButton_Click(object sender, EventArgs e)
    {
      this.logViewer.FindReplaceAdapter.Find(new FindReplaceOptions
      {
        SearchText = Resources.LogViewer_SearchforWarnings,
        SearchDown = false
      });
    }

    private void UpdateTitle()
    {
      LogViewerForm form = this;
      // Only the file name part goes into the title, so "logs\copy.log" shows as "copy.log". A
      // null or empty name uses the default title.
      form.Text = string.IsNullOrEmpty(_fileName) ? Resources.LogViewer_Title : string.Format(Resources.LogViewer_TitleFormat, Path.GetFileName(_fileName));
    }

    #endregion

    #region Event Handlers

    private void logViewer_OpenClicked(object sender, EventArgs e)
    {
      string fileName;

      // The current file name is offered as the dialog's starting point. An empty result leaves
      // the form unchanged.
      fileName = FileDialogHelpers.GetOpenFileName(this.FileName, Resources.OpenDocumentDialog_ViewLogFileFilter, Resources.OpenLogDialog_Title, Resources.OpenLogDialog_DefaultExtension);

      if (!string.IsNullOrEmpty(fileName))
      {
        this.FileName = fileName;
        this.ReloadLog();
      }
    }

    private void logViewer_RefreshRequest(object sender, EventArgs e)
    {
      // Catches exceptions from ReloadLog that fall outside its own try block.
      try
      {
        this.ReloadLog();
      }
      catch (Exception ex)
      {
        ExceptionManager.ProcessUserException(ex, Resources.LogViewer_RefreshFailure_Title, Resources.LogViewer_RefreshFailure_Message);
      }
    }

    #endregion
  }
}
