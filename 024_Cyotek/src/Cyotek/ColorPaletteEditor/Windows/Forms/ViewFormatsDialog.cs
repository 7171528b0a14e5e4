/*
 * Shows a dialog that lists every serializer from SerializationManager.All and, for the selected
 * one, writes a text report into a read-only text box. OnShown fills the list and selects the
 * first entry. That selection raises SelectedIndexChanged, which builds the report from the
 * serializer stored in the item's Tag.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Windows.Forms;
using Cyotek.ColorPaletteEditor.Serialization;
using Cyotek.Drawing;
using Cyotek.Windows.Forms;

namespace Cyotek.ColorPaletteEditor.Windows.Forms
{
  public class ViewFormatsDialog : Dialog
  {
    /// <summary>
    /// Container for designer components; Dispose releases it only when it was created.
    /// </summary>
    private System.ComponentModel.IContainer components;

    private Cyotek.Windows.Forms.SplitContainer _splitter;

    private System.Windows.Forms.Button _closeButton;

    private Cyotek.Windows.Forms.ListBox _formatListBox;

    private System.Windows.Forms.TextBox _textBox;

    #region Constructors

    public ViewFormatsDialog()
    {
      this.InitializeComponent();
    }

    #endregion

    #region Overrides

    protected override void OnLoad(EventArgs e)
    {
      // The base call runs first; the two calls after it then replace the designer's "Close" and
      // "View Formats" text with translated strings.
      base.OnLoad(e);
      TranslationServices.T(_closeButton, "ButtonOK");
      TranslationServices.T(this, "Dialog_ViewFormats_Title");
    }

    protected override void OnShown(EventArgs e)
    {
      base.OnShown(e);
      // The list is filled only once the form is visible, so the first report is built after the
      // dialog appears.
      this.PopulateList();
    }

    #endregion

    #region Instance Methods

    private void CloseButton_Click(object sender, EventArgs e)
    {
      this.Close();
    }

    private void FormatListBox_SelectedIndexChanged(object sender, EventArgs e)
    {
      int index;

      index = _formatListBox.SelectedIndex;

      // SelectedIndex is -1 when nothing is selected; the text box then keeps its previous
      // contents.
      if (index != -1)
      {
        StringBuilder text;
        FileVersionInfo versionInfo;
        ColorContainerSerializer serializer;
        bool isReadable;
        bool isWritable;

        // The cast works because PopulateList stores each serializer as the ImageComboItem's Tag.
        serializer = (ColorContainerSerializer)((ImageComboItem)_formatListBox.SelectedItem).Tag;

        // Read and Write are tested as separate bits, so a serializer with both flags reports yes
        // for each.
        isReadable = (serializer.PersistenceOptions & PersistenceOptions.Read) != 0;
        isWritable = (serializer.PersistenceOptions & PersistenceOptions.Write) != 0;

        // For a wrapped serializer, the file name and version come from the assembly of the
        // wrapped type rather than from the wrapper's own assembly.
        string location = serializer is WrappedSerializer wrappedSerializer ? wrappedSerializer.Type.Assembly.Location : serializer.GetType().Assembly.Location;

        versionInfo = FileVersionInfo.GetVersionInfo(location);

        text = new StringBuilder();

        text.AppendLine(serializer.Name);
        text.AppendFormat("{0} v{1}",
                          Path.GetFileName(location),
                          versionInfo.FileVersion);
        text.AppendLine();
        text.AppendLine();
        text.AppendFormat(TranslationProvider.Translate("Dialog_ViewFormats_IsReadable"), isReadable.ToYesNoString()).AppendLine();
        text.AppendFormat(TranslationProvider.Translate("Dialog_ViewFormats_IsWritable"), isWritable.ToYesNoString()).AppendLine();
        text.AppendFormat(TranslationProvider.Translate("Dialog_ViewFormats_MinimumColors"), serializer.Minimum).AppendLine();
        text.AppendFormat(TranslationProvider.Translate("Dialog_ViewFormats_MaximumColors"), serializer.Maximum).AppendLine();
        text.AppendFormat(TranslationProvider.Translate("Dialog_ViewFormats_FormatSupport"), serializer.FormatSupport.GetEnumDescription()).AppendLine();
        text.AppendFormat(TranslationProvider.Translate("Dialog_ViewFormats_Serializer"), string.Join(". ", serializer.Extensions)).AppendLine();
        text.AppendLine();
        text.AppendLine(TranslationProvider.Translate("Dialog_ViewFormats_ColorTypes"));

        foreach (Type primaryColorType in serializer.PrimaryColorTypes)
        {
          ColorDefinition definition;
          ColorChannelDefinition[] channels;

          // An instance is created only to read its Definition, so each primary color type must be
          // a ColorEntry with a parameterless constructor.
          definition = ((ColorEntry)Activator.CreateInstance(primaryColorType)).Definition;

          channels = definition.Channels;

          text.AppendFormat("Dialog_ViewFormats_ColorType", definition.Name).AppendLine();

          // Writes one line for each channel, giving its name and its minimum and maximum.
          for (int j = 0; j < channels.Length; j++)
          {
            ColorChannelDefinition channel;

            channel = channels[j];

            text.AppendFormat("Dialog_ViewFormats_ChannelDefinition", channel.Name, channel.Minimum, channel.Maximum).AppendLine();
          }

          text.AppendLine();
        }

        _textBox.Text = text.ToString();
      }
    }

    private void PopulateList()
    {
      // BeginUpdate and EndUpdate suppress redrawing while the items are added; every item uses
      // image index 0.
      _formatListBox.BeginUpdate();

      foreach (ColorContainerSerializer serializer in SerializationManager.All)
      {
        _formatListBox.Items.Add(new ImageComboItem(serializer.Name, 0, serializer));
      }

      _formatListBox.EndUpdate();

      // Guards the empty case, since setting SelectedIndex to 0 on an empty list would throw.
      if (_formatListBox.Items.Count > 0)
      {
        _formatListBox.SelectedIndex = 0;
      }
    }

    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
      {
        components.Dispose();
      }
      base.Dispose(disposing);
    }

    /// <summary>
    /// The close button is both AcceptButton and CancelButton and returns DialogResult.Cancel, so
    /// Enter and Esc both close the dialog.
    /// </summary>
    private void InitializeComponent()
    {
      this._splitter = new Cyotek.Windows.Forms.SplitContainer();
      this._formatListBox = new Cyotek.Windows.Forms.ListBox();
      this._textBox = new System.Windows.Forms.TextBox();
      this._closeButton = new System.Windows.Forms.Button();
      ((System.ComponentModel.ISupportInitialize)(this._splitter)).BeginInit();
      this._splitter.Panel1.SuspendLayout();
      this._splitter.Panel2.SuspendLayout();
      this._splitter.SuspendLayout();
      this.SuspendLayout();
      // 
      // _splitter
      // 
      this._splitter.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
      this._splitter.Location = new System.Drawing.Point(12, 12);
      this._splitter.Name = "_splitter";
      // 
      // _splitter.Panel1
      // 
      this._splitter.Panel1.Controls.Add(this._formatListBox);
      // 
      // _splitter.Panel2
      // 
      this._splitter.Panel2.Controls.Add(this._textBox);
      this._splitter.Size = new System.Drawing.Size(575, 351);
      this._splitter.SplitterDistance = 277;
      this._splitter.TabIndex = 0;
      // 
      // _formatListBox
      // 
      this._formatListBox.Dock = System.Windows.Forms.DockStyle.Fill;
      this._formatListBox.FormattingEnabled = true;
      this._formatListBox.ItemHeight = 17;
      this._formatListBox.Location = new System.Drawing.Point(0, 0);
      this._formatListBox.Name = "_formatListBox";
      this._formatListBox.Size = new System.Drawing.Size(277, 351);
      this._formatListBox.TabIndex = 0;
      this._formatListBox.SelectedIndexChanged += new System.EventHandler(this.FormatListBox_SelectedIndexChanged);
      // 
      // _textBox
      // 
      this._textBox.Dock = System.Windows.Forms.DockStyle.Fill;
      this._textBox.Location = new System.Drawing.Point(0, 0);
      this._textBox.Multiline = true;
      this._textBox.Name = "_textBox";
      this._textBox.ReadOnly = true;
      this._textBox.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
      this._textBox.Size = new System.Drawing.Size(290, 351);
      this._textBox.TabIndex = 0;
      // 
      // _closeButton
      // 
      this._closeButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
      this._closeButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
      this._closeButton.Location = new System.Drawing.Point(512, 369);
      this._closeButton.Name = "_closeButton";
      this._closeButton.Size = new System.Drawing.Size(75, 23);
      this._closeButton.TabIndex = 1;
      this._closeButton.Text = "Close";
      this._closeButton.UseVisualStyleBackColor = true;
      this._closeButton.Click += new System.EventHandler(this.CloseButton_Click);
      // 
      // ViewFormatsDialog
      // 
      this.AcceptButton = this._closeButton;
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.CancelButton = this._closeButton;
      this.ClientSize = new System.Drawing.Size(599, 404);
      this.Controls.Add(this._closeButton);
      this.Controls.Add(this._splitter);
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Sizable;
      this.HelpButton = true;
      this.HelpTopic = "viewing_formats.html";
      this.Name = "ViewFormatsDialog";
      this.Text = "View Formats";
      this._splitter.Panel1.ResumeLayout(false);
      this._splitter.Panel2.ResumeLayout(false);
      this._splitter.Panel2.PerformLayout();
      ((System.ComponentModel.ISupportInitialize)(this._splitter)).EndInit();
      this._splitter.ResumeLayout(false);
      this.ResumeLayout(false);

    }

    #endregion
  }
}
