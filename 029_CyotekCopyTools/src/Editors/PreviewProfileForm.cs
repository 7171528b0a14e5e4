/*
 * Shows a preview of the file operations a profile would perform, without performing them. When
 * the form is first shown, LoadListView resets the UI and starts a background thread that runs
 * ActionBuilder.Build. The result comes back through _listView_TaskCompleted, which switches back
 * to the UI thread before filling the list and summary. The worker also stores the source and
 * destination file systems, which the properties menu items then use. Closing the form cancels a
 * build that is still running, and its result is then dropped.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Cyotek.ApplicationServices;
using Cyotek.ExceptionHandler;
using Cyotek.Windows.Forms;

namespace Cyotek.CopyTools.Editors
{
  public class PreviewProfileForm : FloatingDialog
  {
    #region  Fields

    /// <summary>
    /// Null when the parameterless constructor is used; in that case OnShown and LoadListView do
    /// nothing.
    /// </summary>
    private readonly Profile _profile;

    /// <summary>
    /// Set only while a build is running on the worker thread. OnFormClosing reads it to cancel
    /// that build.
    /// </summary>
    private CancellationTokenSource _cancellationTokenSource;

    /// <summary>
    /// Taken from the builder after a successful build. It stays null until then, or keeps the
    /// previous build's value.
    /// </summary>
    private IFileSystem _destinationFileSystem;

    /// <summary>
    /// A new instance is made for each load; the timer's Tick handler reads Elapsed from it.
    /// </summary>
    private Stopwatch _elapsedStopwatch;

    private IFileSystem _sourceFileSystem;

    private IContainer components;

    private ActionsListView _listView;

    private System.Windows.Forms.Button _cancel;

    private System.Windows.Forms.ImageList _imageList;

    private System.Windows.Forms.ContextMenuStrip _menu;

    private System.Windows.Forms.ToolStripMenuItem _openSourceFolderToolStripMenuItem;

    private System.Windows.Forms.ToolStripMenuItem _openDestinationFolderToolStripMenuItem;

    private System.Windows.Forms.ToolStripSeparator _toolStripSeparator3;

    private System.Windows.Forms.ToolStripMenuItem _sourcePropertiesToolStripMenuItem;

    private System.Windows.Forms.ToolStripMenuItem _excludeToolStripMenuItem;

    private System.Windows.Forms.ToolStripSeparator _toolStripSeparator1;

    private Cyotek.Windows.Forms.HelpButton _helpButton;

    private System.Windows.Forms.ToolStripMenuItem _logsToolStripMenuItem;

    private System.Windows.Forms.ToolStripSeparator _toolStripSeparator2;

    private System.Windows.Forms.Label _elapsedLabel;

    private System.Windows.Forms.Timer _elapsedTimer;

    private OperationSummaryControl _operationSummary;

    private System.Windows.Forms.ToolStripMenuItem _destinationPropertiesToolStripMenuItem;

    private System.Windows.Forms.Button _update;

    #endregion  Fields

    #region  Constructors

    public PreviewProfileForm()
    {
      this.InitializeComponent();
    }

    public PreviewProfileForm(Profile profile)
      : this()
    {
      _profile = profile;
    }

    #endregion  Constructors

    #region  Methods

    private void _cancel_Click(Object sender, EventArgs e)
    {
      this.Close(true);
    }

    /// <summary>
    /// Turns the chosen exclusions into paths relative to the source. Every source location the
    /// exclusion starts with is removed from its front, one after another in the order of the
    /// locations. For example, with location "C:\Data", "C:\Data\logs\a.txt" becomes "\logs\a.txt".
    /// </summary>
    private void _exclude_Click(Object sender, EventArgs e)
    {
      using (var dialog = new AddExclusionDialog())
      {
        var files = _listView.SelectedSourceFiles;

        dialog.SourceFiles = files;

        if (dialog.Run())
        {
          var exclusions = dialog.Exclusions.ToArray();
          var index = 0;

          while (index < exclusions.Length)
          {
            foreach (var location in _profile.Source.Locations)
            {
              if (exclusions[index].StartsWith(location))
              {
                exclusions[index] = exclusions[index].Substring(location.Length);
              }
            }

            index++;
          }

          _profile.ExclusionFilters.AddRange(exclusions);
        }
      }
    }

    private void _listView_ItemActivate(Object sender, EventArgs e)
    {
      this.OpenLogs();
    }

    /// <summary>
    /// Called on the worker thread. If the form has been disposed, it returns at once; otherwise it
    /// calls itself again on the UI thread through Invoke. On error, the list stays empty and shows
    /// the base exception's message.
    /// </summary>
    private void _listView_TaskCompleted(FileOperationCollection operations, Exception error)
    {
      if (this.IsDisposed)
      {
        return;
      }

      if (this.InvokeRequired)
      {
        this.Invoke(new Action<FileOperationCollection, Exception>(this._listView_TaskCompleted), operations, error);
        return;
      }

      _elapsedTimer.Stop();

      _elapsedStopwatch.Stop();

      _operationSummary.LoadOperations(operations);

      if (error == null)
      {
        if (operations.Count == 0)
        {
          _listView.EmptyText = Resources.ListViewNoOperationsMessage;
        }
        else
        {
          _listView.Bind(_profile, operations);
        }
      }
      else
      {
        _listView.EmptyText = error.GetBaseException()
          .Message;

        ExceptionManager.ProcessUserException(error, Resources.ProfileActionBuilder_ErrorDialogTitle, Resources.ProfileActionBuilder_LoadError);
      }

      this.UseWaitCursor = false;

      Windows.Forms.WindowsTaskbar.SetProgressState(this.Handle, ProgressBarState.NoProgress);

      _update.Enabled = true;
    }

    private void _logsToolStripMenuItem_Click(Object sender, EventArgs e)
    {
      this.OpenLogs();
    }

    /// <summary>
    /// Enables the source-related items only when the selection includes a source file. Enables
    /// "open destination folder" only when it includes a destination file.
    /// </summary>
    private void _menu_Opening(Object sender, CancelEventArgs e)
    {
      var hasSources = _listView.SelectedSourceFiles.Any();
      var hasDestinations = _listView.SelectedDestinationFiles.Any();

      _excludeToolStripMenuItem.Enabled = hasSources;
      _sourcePropertiesToolStripMenuItem.Enabled = hasSources;
      _openSourceFolderToolStripMenuItem.Enabled = hasSources;

      _openDestinationFolderToolStripMenuItem.Enabled = hasDestinations;
    }

    private void _openDestinationFolderToolStripMenuItem_Click(Object sender, EventArgs e)
    {
      // Folders are opened only when the endpoint definition has the CanBrowse flag set.
      if ((_profile.Destination.Definition.Options & EndPointDefinitionOptions.CanBrowse) != 0)
      {
        foreach (var file in _listView.SelectedDestinationFiles)
        {
          WindowsExplorer.OpenObjectInExplorer(file);
        }
      }
      else
      {
        MessageWindow.Show(Resources.MessageWindow_CantBrowseDestination, MessageBoxIcon.Exclamation);
      }
    }

    private void _destinationPropertiesToolStripMenuItem_Click(Object sender, EventArgs e)
    {
      foreach (var destination in _listView.SelectedDestinationFiles)
      {
        // GetFile may return null for a path; such entries are skipped and get no dialog.
        var file = _destinationFileSystem.GetFile(null, destination);

        if (file != null)
        {
          FileEntryPropertiesDialog.ShowPropertiesDialog(file);
        }
      }
    }

    private void _sourcePropertiesToolStripMenuItem_Click(Object sender, EventArgs e)
    {
      foreach (var file in _listView.SelectedSourceFiles)
      {
        var item = _sourceFileSystem.GetFile(null, file);

        if (item != null)
        {
          FileEntryPropertiesDialog.ShowPropertiesDialog(item);
        }
      }
    }

    private void _openSourceFolderToolStripMenuItem_Click(Object sender, EventArgs e)
    {
      if ((_profile.Source.Definition.Options & EndPointDefinitionOptions.CanBrowse) != 0)
      {
        foreach (var file in _listView.SelectedSourceFiles)
        {
          WindowsExplorer.OpenObjectInExplorer(file);
        }
      }
      else
      {
        MessageWindow.Show(Resources.MessageWindow_CantBrowseSource, MessageBoxIcon.Exclamation);
      }
    }

    private void _progressElapsedTimer_Tick(Object sender, EventArgs e)
    {
      _elapsedLabel.Text = _elapsedStopwatch.Elapsed.ToUnitString();
    }

    /// <summary>
    /// Runs only on the UI thread, because it touches controls and the window handle. Update stays
    /// disabled until the completion handler turns it back on, so only one build runs at a time
    /// through this button.
    /// </summary>
    private void LoadListView()
    {
      if (_profile != null)
      {
        _update.Enabled = false;

        var settings = (ICopyToolsAppSettings)ServiceManager.Current.Settings;

        this.UseWaitCursor = true;

        Windows.Forms.WindowsTaskbar.SetProgressState(this.Handle, ProgressBarState.Indeterminate);

        // Clears the results of any earlier run before the new build starts.
        _listView.Bind(null);

        _listView.EmptyText = "Loading...";

        _operationSummary.Reset();

        _elapsedTimer.Start();

        _elapsedStopwatch = Stopwatch.StartNew();

        // The thread takes its name from the form caption and its priority from the app settings.
        new Thread(this.LoadListViewData) {Name = Text, Priority = settings.TaskPriority}
          .Start();
      }
    }

    /// <summary>
    /// Runs on the worker thread. If anything throws, the error is kept and an empty collection is
    /// reported instead. The cancelled flag is read before the token source is disposed. When it is
    /// set, no completion call happens, so a form that is closing is never updated.
    /// </summary>
    private void LoadListViewData(Object state)
    {
      CancellationTokenSource cancellation;
      FileOperationCollection operations;
      Exception error = null;
      var cancelled = false;

      try
      {
        var globalSettings = (ICopyToolsAppSettings)ServiceManager.Current.Settings;
        var builder = new ActionBuilder {Profile = _profile, GlobalSettings = globalSettings};
        // Published to the field so that OnFormClosing can cancel the build; the finally block
        // clears it again.
        _cancellationTokenSource = cancellation = new CancellationTokenSource();
        using (cancellation)
        {
          operations = builder.Build(this._cancellationTokenSource.Token);
          cancelled = this._cancellationTokenSource.IsCancellationRequested;
        }

        _sourceFileSystem = builder.SourceFileSystem;
        _destinationFileSystem = builder.DestinationFileSystem;
      }
      catch (Exception ex)
      {
        error = ex;
        operations = new FileOperationCollection();
      }
      finally
      {
        _cancellationTokenSource = null;
      }

      if (!cancelled)
      {
        this._listView_TaskCompleted(operations, error);
      }
    }

    private void _update_Click(Object sender, EventArgs e)
    {
      this.LoadListView();
    }

    /// <summary>
    /// The configured log path is a template. Its tokens are filled in from default variables and
    /// from the selected action's source and destination, prefixed "source_" and "destination_".
    /// One process is started per selected action. Actions that lack either path show a message
    /// instead.
    /// </summary>
    private void OpenLogs()
    {
      var path = SettingsKey.DefaultSettings.GetString(SettingsNames.LogFilesPath);

      if (!String.IsNullOrEmpty(path))
      {
        foreach (var file in _listView.SelectedActions)
        {
          if (!String.IsNullOrEmpty(file.Source) && !String.IsNullOrEmpty(file.Destination))
          {
            var fields = new Dictionary<String, String>();

            Cyotek.ApplicationServices.ExternalToolsCollection.AddDefaultVariables(fields);
            TokenHelpers.AddFileFields(fields, file.Source, "source_");
            TokenHelpers.AddFileFields(fields, file.Destination, "destination_");

            Windows.Forms.ProcessHelpers.StartProcess(Cyotek.ApplicationServices.ExternalToolsCollection.ReplaceFields(fields, path));
          }
          else
          {
            MessageWindow.Show(Resources.MessageWindow_CantOpenLog);
          }
        }
      }
      else
      {
        MessageWindow.Show(Resources.MessageWindow_LogNotConfigured);
      }
    }

    protected override void OnFormClosing(FormClosingEventArgs e)
    {
      // The null-conditional call covers the case where no build is running.
      _cancellationTokenSource?.Cancel();

      base.OnFormClosing(e);
    }

    protected override void OnLoad(EventArgs e)
    {
      base.OnLoad(e);

      // The operation icons are added to the image list under their resource names as keys.
      _imageList.Images.Add(nameof(Icons.OperationCopy), Icons.OperationCopy);
      _imageList.Images.Add(nameof(Icons.OperationMove), Icons.OperationMove);
      _imageList.Images.Add(nameof(Icons.OperationDelete), Icons.OperationDelete);
      _imageList.Images.Add(nameof(Icons.OperationCreate), Icons.OperationCreate);
    }

    /// <summary>
    /// Loading starts in OnShown rather than in the constructor, because LoadListView needs the
    /// window handle for the taskbar progress state.
    /// </summary>
    protected override void OnShown(EventArgs e)
    {
      base.OnShown(e);

      if (_profile != null)
      {
        this.Text = $"{_profile.Name} - Preview";

        this.LoadListView();
      }
    }

    protected override void Dispose(bool disposing)
    {
      if (disposing && components != null)
      {
        components.Dispose();
      }

      base.Dispose(disposing);
    }

    /// <summary>
    /// Creates and lays out the controls. The context menu is attached to the list view, and the
    /// elapsed timer ticks every 250 ms while a build runs.
    /// </summary>
    private void InitializeComponent()
    {
      this.components = new System.ComponentModel.Container();
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PreviewProfileForm));
      this._cancel = new System.Windows.Forms.Button();
      this._imageList = new System.Windows.Forms.ImageList(this.components);
      this._menu = new System.Windows.Forms.ContextMenuStrip(this.components);
      this._excludeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this._toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
      this._logsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this._toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
      this._openSourceFolderToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this._openDestinationFolderToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this._toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
      this._sourcePropertiesToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this._destinationPropertiesToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this._helpButton = new Cyotek.Windows.Forms.HelpButton();
      this._elapsedLabel = new System.Windows.Forms.Label();
      this._elapsedTimer = new System.Windows.Forms.Timer(this.components);
      this._update = new System.Windows.Forms.Button();
      this._operationSummary = new OperationSummaryControl();
      this._listView = new ActionsListView();
      this._menu.SuspendLayout();
      this.SuspendLayout();
      //
      // _cancel
      //
      this._cancel.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
      this._cancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
      this._cancel.Location = new System.Drawing.Point(724, 297);
      this._cancel.Name = ResourceStrings.xh(25028);
      this._cancel.Size = new System.Drawing.Size(75, 23);
      this._cancel.TabIndex = 2;
      this._cancel.Text = ResourceStrings.xh(25040);
      this._cancel.UseVisualStyleBackColor = true;
      this._cancel.Click += new System.EventHandler(this._cancel_Click);
      //
      // _imageList
      //
      this._imageList.ImageStream = (System.Windows.Forms.ImageListStreamer)resources.GetObject(ResourceStrings.xh(25046));
      this._imageList.TransparentColor = System.Drawing.Color.Transparent;
      this._imageList.Images.SetKeyName(0, ResourceStrings.xh(25068));
      this._imageList.Images.SetKeyName(1, ResourceStrings.xh(25077));
      this._imageList.Images.SetKeyName(2, ResourceStrings.xh(24832));
      this._imageList.Images.SetKeyName(3, ResourceStrings.xh(24845));
      this._imageList.Images.SetKeyName(4, ResourceStrings.xh(24858));
      //
      // _menu
      //
      this._menu.Items.AddRange(new System.Windows.Forms.ToolStripItem[]
                                {
                                  this._excludeToolStripMenuItem,
                                  this._toolStripSeparator1,
                                  this._logsToolStripMenuItem,
                                  this._toolStripSeparator2,
                                  this._openSourceFolderToolStripMenuItem,
                                  this._openDestinationFolderToolStripMenuItem,
                                  this._toolStripSeparator3,
                                  this._sourcePropertiesToolStripMenuItem,
                                  this._destinationPropertiesToolStripMenuItem
                                });
      this._menu.Name = ResourceStrings.xh(24866);
      this._menu.Size = new System.Drawing.Size(200, 154);
      this._menu.Opening += new System.ComponentModel.CancelEventHandler(this._menu_Opening);
      //
      // _excludeToolStripMenuItem
      //
      this._excludeToolStripMenuItem.Name = ResourceStrings.xh(24883);
      this._excludeToolStripMenuItem.Size = new System.Drawing.Size(199, 22);
      this._excludeToolStripMenuItem.Text = ResourceStrings.xh(24913);
      this._excludeToolStripMenuItem.Click += new System.EventHandler(this._exclude_Click);
      //
      // _toolStripSeparator1
      //
      this._toolStripSeparator1.Name = ResourceStrings.xh(24931);
      this._toolStripSeparator1.Size = new System.Drawing.Size(196, 6);
      //
      // _logsToolStripMenuItem
      //
      this._logsToolStripMenuItem.Name = ResourceStrings.xh(24950);
      this._logsToolStripMenuItem.Size = new System.Drawing.Size(199, 22);
      this._logsToolStripMenuItem.Text = ResourceStrings.xh(25231);
      this._logsToolStripMenuItem.Click += new System.EventHandler(this._logsToolStripMenuItem_Click);
      //
      // _toolStripSeparator2
      //
      this._toolStripSeparator2.Name = ResourceStrings.xh(25243);
      this._toolStripSeparator2.Size = new System.Drawing.Size(196, 6);
      //
      // _openSourceFolderToolStripMenuItem
      //
      this._openSourceFolderToolStripMenuItem.Name = ResourceStrings.xh(25262);
      this._openSourceFolderToolStripMenuItem.Size = new System.Drawing.Size(199, 22);
      this._openSourceFolderToolStripMenuItem.Text = ResourceStrings.xh(25291);
      this._openSourceFolderToolStripMenuItem.Click += new System.EventHandler(this._openSourceFolderToolStripMenuItem_Click);
      //
      // _openDestinationFolderToolStripMenuItem
      //
      this._openDestinationFolderToolStripMenuItem.Name = ResourceStrings.xh(25305);
      this._openDestinationFolderToolStripMenuItem.Size = new System.Drawing.Size(199, 22);
      this._openDestinationFolderToolStripMenuItem.Text = ResourceStrings.xh(25339);
      this._openDestinationFolderToolStripMenuItem.Click += new System.EventHandler(this._openDestinationFolderToolStripMenuItem_Click);
      //
      // _toolStripSeparator3
      //
      this._toolStripSeparator3.Name = ResourceStrings.xh(25102);
      this._toolStripSeparator3.Size = new System.Drawing.Size(196, 6);
      //
      // _sourcePropertiesToolStripMenuItem
      //
      this._sourcePropertiesToolStripMenuItem.Name = ResourceStrings.xh(25121);
      this._sourcePropertiesToolStripMenuItem.Size = new System.Drawing.Size(199, 22);
      this._sourcePropertiesToolStripMenuItem.Text = ResourceStrings.xh(25149);
      this._sourcePropertiesToolStripMenuItem.Click += new System.EventHandler(this._sourcePropertiesToolStripMenuItem_Click);
      //
      // _destinationPropertiesToolStripMenuItem
      //
      this._destinationPropertiesToolStripMenuItem.Name = ResourceStrings.xh(25171);
      this._destinationPropertiesToolStripMenuItem.Size = new System.Drawing.Size(199, 22);
      this._destinationPropertiesToolStripMenuItem.Text = ResourceStrings.xh(25210);
      this._destinationPropertiesToolStripMenuItem.Click += new System.EventHandler(this._destinationPropertiesToolStripMenuItem_Click);
      //
      // _helpButton
      //
      this._helpButton.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
      this._helpButton.HelpTopic = ResourceStrings.xh(25493);
      this._helpButton.Location = new System.Drawing.Point(643, 297);
      this._helpButton.Name = ResourceStrings.xh(25514);
      this._helpButton.Size = new System.Drawing.Size(75, 23);
      this._helpButton.TabIndex = 1;
      this._helpButton.Text = ResourceStrings.xh(25525);
      this._helpButton.UseVisualStyleBackColor = true;
      //
      // _elapsedLabel
      //
      this._elapsedLabel.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
      this._elapsedLabel.AutoSize = true;
      this._elapsedLabel.Location = new System.Drawing.Point(41, 302);
      this._elapsedLabel.Name = ResourceStrings.xh(25531);
      this._elapsedLabel.Size = new System.Drawing.Size(34, 13);
      this._elapsedLabel.TabIndex = 3;
      this._elapsedLabel.Text = ResourceStrings.xh(25544);
      //
      // _elapsedTimer
      //
      this._elapsedTimer.Interval = 250;
      this._elapsedTimer.Tick += new System.EventHandler(this._progressElapsedTimer_Tick);
      //
      // _update
      //
      this._update.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
      this._update.DialogResult = System.Windows.Forms.DialogResult.Cancel;
      this._update.Image = Resources.ResourceBitmapThree;
      this._update.Location = new System.Drawing.Point(12, 297);
      this._update.Name = ResourceStrings.xh(25550);
      this._update.Size = new System.Drawing.Size(23, 23);
      this._update.TabIndex = 5;
      this._update.UseVisualStyleBackColor = true;
      this._update.Click += new System.EventHandler(this._update_Click);
      //
      // _operationSummary
      //
      this._operationSummary.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
      this._operationSummary.Location = new System.Drawing.Point(131, 297);
      this._operationSummary.Margin = new System.Windows.Forms.Padding(3, 3, 9, 3);
      this._operationSummary.Name = ResourceStrings.xh(25564);
      this._operationSummary.Size = new System.Drawing.Size(500, 23);
      this._operationSummary.TabIndex = 4;
      //
      // _listView
      //
      this._listView.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
      this._listView.ContextMenuStrip = this._menu;
      this._listView.EmptyText = ResourceStrings.xh(25585);
      this._listView.FullRowSelect = true;
      this._listView.Location = new System.Drawing.Point(12, 12);
      this._listView.Name = ResourceStrings.xh(25367);
      this._listView.OwnerDraw = true;
      this._listView.Size = new System.Drawing.Size(787, 279);
      this._listView.SmallImageList = this._imageList;
      this._listView.TabIndex = 0;
      this._listView.UseCompatibleStateImageBehavior = false;
      this._listView.View = System.Windows.Forms.View.Details;
      this._listView.VirtualMode = true;
      this._listView.ItemActivate += new System.EventHandler(this._listView_ItemActivate);
      //
      // PreviewProfileForm
      //
      this.AcceptButton = this._cancel;
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.CancelButton = this._cancel;
      this.ClientSize = new System.Drawing.Size(811, 332);
      this.Controls.Add(this._update);
      this.Controls.Add(this._operationSummary);
      this.Controls.Add(this._listView);
      this.Controls.Add(this._elapsedLabel);
      this.Controls.Add(this._helpButton);
      this.Controls.Add(this._cancel);
      this.Icon = (System.Drawing.Icon)resources.GetObject(ResourceStrings.xh(25383));
      this.MaximizeBox = true;
      this.MinimizeBox = true;
      this.MinimumSize = new System.Drawing.Size(453, 270);
      this.Name = ResourceStrings.xh(25394);
      this.ShowIcon = true;
      this.ShowInTaskbar = true;
      this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
      this.Text = ResourceStrings.xh(25413);
      this._menu.ResumeLayout(false);
      this.ResumeLayout(false);
      this.PerformLayout();
    }

    #endregion  Methods
  }
}
