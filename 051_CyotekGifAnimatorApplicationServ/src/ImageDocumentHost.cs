/*
 * A form that fills its client area with a themed image box and shows the attached document's
 * bitmap in it. Attach fetches the bitmap through GetComponent, and ApplyWindowOptions copies
 * display settings from the application settings. Copy puts the shown image on the clipboard.
 * Paste does not read the clipboard; it starts an external paint program through the
 * Shell.Application COM object.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Cyotek.ApplicationServices;
using Cyotek.ApplicationServices.Windows.Forms;
using Cyotek.GifAnimator.ApplicationServices.Commands;
using Cyotek.GifAnimator.Windows.Forms;
using Cyotek.Windows.Forms;

namespace Cyotek.GifAnimator.ApplicationServices
{
  public class ImageDocumentHost : WindowHostForm
  {
    #region  Fields 

    private System.ComponentModel.IContainer components;

    private ThemedImageBox _imageBox;

    #endregion

    #region  Constructors 

    public ImageDocumentHost()
    {
      this.InitializeComponent();
    }

    #endregion

    #region  Properties 

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public Image Image
    {
      get { return this._imageBox.Image; }
      set { this._imageBox.Image = value; }
    }

    #endregion

    #region  Methods 

    protected override void ApplyWindowOptions()
    {
      base.ApplyWindowOptions();

      // The cast throws InvalidCastException when the application's settings object does not
      // implement IGifAnimatorSettings.
      _imageBox.CopySettingsFrom((IGifAnimatorSettings)this.Window.Application.Settings);
    }

    protected override void Attach(IWindowComponent window)
    {
      base.Attach(window);

      // Runs after base.Attach so the window is wired up first. Against an ImageDocument this
      // returns its bitmap field, which may be null, leaving the box empty.
      this.Image = window.GetComponent<Bitmap>();
    }

    protected override bool PerformAction(ApplicationAction action)
    {
      bool result;

      switch (action)
      {
        case ApplicationAction.Copy:
          result = ClipboardHelpers.CopyImage(this._imageBox.Image);
          break;
        case ApplicationAction.Paste:
          // Paste reports success whatever the launched program does.
          this.PasteImage();
          result = true;
          break;
        default:
          result = base.PerformAction(action);
          break;
      }

      return result;
    }

    protected override bool SupportsAction(ApplicationAction action)
    {
      bool result;

      switch (action)
      {
        // Only Copy is declared here. Paste support is left to the base answer even though
        // PerformAction handles it.
        case ApplicationAction.Copy:
          result = true;
          break;
        default:
          result = base.SupportsAction(action);
          break;
      }

      return result;
    }

    private void PasteImage()
    {
      Type type;
      object shell;

      // Late-bound COM call. GetTypeFromProgID returns null for an unregistered ProgID, and
      // CreateInstance then throws.
      type = Type.GetTypeFromProgID("Shell.Application");
      shell = Activator.CreateInstance(type);
      type.InvokeMember(
        "ShellExecute",
        System.Reflection.BindingFlags.InvokeMethod,
        null,
        shell,
        new object[] { "mspaint" });
    }

    protected override void Dispose(bool disposing)
    {
      if (disposing)
      {
        if (components != null)
        {
          // The image box is a child control, so the base form disposal releases it.
          components.Dispose();
        }
      }
      base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
      this._imageBox = new Cyotek.GifAnimator.Windows.Forms.ThemedImageBox();
      this.SuspendLayout();
      // 
      // _imageBox
      // 
      this._imageBox.Dock = System.Windows.Forms.DockStyle.Fill;
      this._imageBox.Location = new System.Drawing.Point(0, 0);
      this._imageBox.Name = "_imageBox";
      this._imageBox.Size = new System.Drawing.Size(284, 261);
      this._imageBox.TabIndex = 0;
      // 
      // ImageDocumentForm
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.ClientSize = new System.Drawing.Size(284, 261);
      this.Controls.Add(this._imageBox);
      this.Name = "ImageDocumentForm";
      this.ResumeLayout(false);
    }

    #endregion
  }
}
