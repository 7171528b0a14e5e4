using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Cyotek.Windows.Forms.Editors.Imaging
{
  /// <summary>
  /// Shows an original image beside its preview, with a tool bar to switch automatic preview
  /// updates, request an update (UpdatePreviewRequest) and copy the preview to the clipboard.
  /// </summary>
  [DefaultEvent(nameof(UpdatePreviewRequest))]
  public class ImagePreviewControl : UserControl
  {
    #region Fields

    private static readonly object _eventUpdatePreviewRequest = new object();

    private readonly ToolStripButton _autoPreviewButton;

    private readonly ToolStripButton _copyButton;

    private readonly ImageBox _originalImageBox;

    private readonly Label _originalLabel;

    private readonly ImageBox _previewImageBox;

    private readonly SplitContainer _splitContainer;

    private readonly ToolStrip _toolStrip;

    private readonly ToolStripButton _updateButton;

    #endregion

    #region Constructors

    public ImagePreviewControl()
    {
      _originalImageBox = new ImageBox { Dock = DockStyle.Fill };
      _previewImageBox = new ImageBox { Dock = DockStyle.Fill };
      _originalLabel = new Label { Dock = DockStyle.Top, AutoSize = true, Visible = false };
      _splitContainer = new SplitContainer { Dock = DockStyle.Fill };
      _splitContainer.Panel1.Controls.Add(_originalImageBox);
      _splitContainer.Panel1.Controls.Add(_originalLabel);
      _splitContainer.Panel2.Controls.Add(_previewImageBox);

      _autoPreviewButton = new ToolStripButton("Auto Preview") { CheckOnClick = true, Checked = true };
      _updateButton = new ToolStripButton("Update Preview");
      _updateButton.Click += (sender, e) => this.OnUpdatePreviewRequest(EventArgs.Empty);
      _copyButton = new ToolStripButton("Copy") { Visible = false };
      _copyButton.Click += (sender, e) => this.CopyPreview();
      _toolStrip = new ToolStrip(_autoPreviewButton, _updateButton, _copyButton) { Dock = DockStyle.Top, GripStyle = ToolStripGripStyle.Hidden };

      this.Controls.Add(_splitContainer);
      this.Controls.Add(_toolStrip);
    }

    #endregion

    #region Events

    [Category("Action")]
    public event EventHandler UpdatePreviewRequest
    {
      add { this.Events.AddHandler(_eventUpdatePreviewRequest, value); }
      remove { this.Events.RemoveHandler(_eventUpdatePreviewRequest, value); }
    }

    #endregion

    #region Properties

    [Category("Behavior")]
    [DefaultValue(true)]
    public bool AutoPreview
    {
      get { return _autoPreviewButton.Checked; }
      set { _autoPreviewButton.Checked = value; }
    }

    [Category("Appearance")]
    [DefaultValue(typeof(ImagePreviewMode), "Normal")]
    public ImagePreviewMode Mode
    {
      get { return _previewImageBox.SizeMode == ImageBoxSizeMode.Fit ? ImagePreviewMode.Fit : ImagePreviewMode.Normal; }
      set { _originalImageBox.SizeMode = _previewImageBox.SizeMode = value == ImagePreviewMode.Fit ? ImageBoxSizeMode.Fit : ImageBoxSizeMode.Normal; }
    }

    [Category("Layout")]
    [DefaultValue(typeof(Orientation), "Vertical")]
    public Orientation Orientation
    {
      get { return _splitContainer.Orientation; }
      set { _splitContainer.Orientation = value; }
    }

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public Image OriginalImage
    {
      get { return _originalImageBox.Image; }
      set { _originalImageBox.Image = value; }
    }

    [Category("Appearance")]
    [DefaultValue("")]
    public string OriginalLabel
    {
      get { return _originalLabel.Text; }
      set
      {
        _originalLabel.Text = value;
        _originalLabel.Visible = !string.IsNullOrEmpty(value);
      }
    }

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public Image PreviewImage
    {
      get { return _previewImageBox.Image; }
      set { _previewImageBox.Image = value; }
    }

    [Browsable(false)]
    public Control PreviewImageBox
    {
      get { return _previewImageBox; }
    }

    [Category("Appearance")]
    [DefaultValue(false)]
    public bool ShowCopyButton
    {
      get { return _copyButton.Visible; }
      set { _copyButton.Visible = value; }
    }

    [Category("Appearance")]
    [DefaultValue(true)]
    public bool ShowPreviewControls
    {
      get { return _autoPreviewButton.Visible; }
      set { _autoPreviewButton.Visible = _updateButton.Visible = value; }
    }

    #endregion

    #region Methods

    public void ZoomToFit()
    {
      _originalImageBox.ZoomToFit();
      _previewImageBox.ZoomToFit();
    }

    protected virtual void OnUpdatePreviewRequest(EventArgs e)
    {
      (this.Events[_eventUpdatePreviewRequest] as EventHandler)?.Invoke(this, e);
    }

    private void CopyPreview()
    {
      if (this.PreviewImage != null)
      {
        Clipboard.SetImage(this.PreviewImage);
      }
    }

    #endregion
  }
}
