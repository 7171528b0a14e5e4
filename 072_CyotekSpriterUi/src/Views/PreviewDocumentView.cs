/*
 * Shows an HTML preview of the project's sprite sheet in an embedded web browser. While the view
 * is active, a refresh exports the sheet as PNG to a temporary file and asks the builder for
 * preview HTML that names that file. The HTML is written to a second temporary file and the
 * browser navigates to it. When the project cannot export, a fixed message is used as the preview
 * text instead. The browser is created on the first refresh and destroyed on dispose and on a
 * settings change, and a reload or a CSS update triggers a refresh.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using Cyotek.ApplicationServices;
using Cyotek.ExceptionHandler;
using Cyotek.IO;
using Cyotek.Spriter.ApplicationServices;
using Cyotek.Spriter.Ui.Commands;
using Cyotek.Spriter.Ui.Properties;

namespace Cyotek.Spriter.Ui.Views
{
  public class PreviewDocumentView : SpriterViewInterfaceBase
  {
    #region Fields

    /// <summary>
    /// The first temporary file holds the exported PNG and the second holds the HTML page. Each is
    /// allocated once and then overwritten on every refresh.
    /// </summary>
    private TempFile _tempPreviewImageFile;
    private TempFile _tempFile;

    #endregion Fields

    #region Private Members

    /// <summary>
    /// The control is held as a Control. A refresh casts it to WebBrowser and, when the cast yields
    /// null, sets its Text instead of navigating.
    /// </summary>
    private Control _control;

    private IContainer _container;

    #endregion Private Members

    #region Constructors

    public PreviewDocumentView()
    {
      this.InitializeComponent();
    }

    #endregion Constructors

    #region Methods

    /// <summary>
    /// Releases the unmanaged resources used by the Windows Forms control and optionally releases the managed resources.
    /// </summary>
    /// <param name="disposing">true to release both managed and unmanaged resources; false to release only unmanaged resources.</param>
    protected override void Dispose(Boolean disposing)
    {
      if (disposing)
      {
        // The browser is removed and disposed here, because it is not tracked by the container.
        this.DestroyBrowser();

        _container?.Dispose();
      }

      base.Dispose(disposing);
    }

    protected override void OnRefreshRequest()
    {
      if (this.IsActive)
      {
        ISpriterApplication application = this.Application;
        SpriterProjectBuilder builder = application.ProjectBuilder;
        SpriterProject project = application.Project;
        String previewText;

        application.StatusText = Resources.StatusText_GeneratingPreview;

        if (_tempPreviewImageFile == null)
        {
          _tempPreviewImageFile = application.TemporaryFiles.Add();
        }

        try
        {
          WebBrowser browser;

          if (_control == null)
          {
            // The browser starts hidden and becomes visible further down only once there is
            // preview text.
            _control = this.InstantiateBrowser();
            _control.Dock = DockStyle.Fill;
            _control.Visible = false;
            this.Controls.Add(_control);
          }

          browser = _control as WebBrowser;

          if (project.CanExport)
          {
            builder.ExportSpriteSheet(_tempPreviewImageFile.FileName, SpriteImageFormat.Png, false);
            // Only the file name of the PNG is passed to the builder, not its full path.
            previewText = builder.GetPreviewHtml(Path.GetFileName(_tempPreviewImageFile.FileName));
          }
          else
          {
            previewText = Resources.CannotExportCannotPreviewText;
          }

          if (browser != null)
          {
            if (_tempFile == null)
            {
              _tempFile = application.TemporaryFiles.Add();
            }

            System.IO.File.WriteAllText(_tempFile.FileName, previewText);
            browser.Navigate(_tempFile.FileName);
          }
          else
          {
            _control.Text = previewText;
          }

          // The control stays hidden when the preview text is null or empty.
          _control.Visible = !String.IsNullOrEmpty(previewText);
        }
        catch (Exception ex)
        {
          ExceptionManager.ProcessUserException(ex, Resources.CaptionErrorDisplayingPreview, Resources.DescriptionErrorDisplayingPreview);
        }

        application.StatusText = String.Empty;

        this.IsUpdatePending = false;
      }
      else
      {
        this.IsUpdatePending = true;
      }
    }

    protected override void OnReloadRequested()
    {
      SpriterProject project = base.Project;

      if (project != null)
      {
        base.Project.CssUpdated += this.OnCssUpdated;
        this.OnRefreshRequest();
      }
      else
      {
        // The null-conditional call covers a reload that happens before any refresh has created
        // the browser.
        _control?.Hide();
      }

      base.OnReloadRequested();
    }

    protected override void OnSettingsChanged()
    {
      if (_control != null)
      {
        // The browser is discarded, so the refresh below goes through the creation path again and
        // builds a new one.
        this.DestroyBrowser();
      }

      base.OnSettingsChanged();
      this.OnRefreshRequest();
    }

    private void DestroyBrowser()
    {
      if (_control != null)
      {
        this.Controls.Remove(_control);
        _control.Dispose();
        // The field is set back to null because a refresh treats null as "create the browser".
        _control = null;
      }
    }

    private Control CreateBrowser()
    {
      WebBrowser browser;

      // The browser is created with its context menu disabled, script errors suppressed and
      // drag-and-drop onto it disabled.
      browser = new WebBrowser
                  {
                    IsWebBrowserContextMenuEnabled = false,
                    ScriptErrorsSuppressed = true,
                    AllowWebBrowserDrop = false
                  };

      return browser;
    }

    private Control InstantiateBrowser()
    {
      return this.CreateBrowser();
    }

    private void OnCssUpdated(Object sender, EventArgs e)
    {
      this.OnRefreshRequest();
    }

    #endregion Methods

    #region Component Designer generated code

    private void InitializeComponent()
    {
      this.SuspendLayout();
      // 
      // PreviewDocumentView
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Name = "PreviewDocumentView";
      this.Size = new System.Drawing.Size(410, 354);
      this.ResumeLayout(false);
    }

    #endregion Component Designer generated code
  }
}
