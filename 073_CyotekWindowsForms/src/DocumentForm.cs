using System;
using System.ComponentModel;

namespace Cyotek.Windows.Forms
{
  /// <summary>
  /// Represents a helper form for editing documents.
  /// </summary>
  /// <example>
  /// <para>
  /// The following example illustrates a simple usage of the DocumentForm class; in it,
  /// you have a form inherited from the base DocumentForm instead of the default WinForms Form.
  /// </para>
  /// <code><![CDATA[
  /// public partial class SampleEditorForm : DocumentForm
  /// {
  ///   public SampleEditorForm()
  ///   {
  ///     this.InitializeComponent();
  ///     // this is the title of the actual document. It can be changed later on. If the value is null or empty string, then the DocumentTextFormat is ignored. You will usually want to bind this to the opened file name.
  ///     this.DocumentText = "Unsaved File";
  ///   }
  /// }
  /// ]]></code>
  /// <para>
  /// The above example code will produce a form title of <strong>Unsaved File - Document Title</strong> where <strong>Document Title</strong> was
  /// the value specified in the <strong>Text</strong> property of the designer.
  /// </para>
  /// <para>
  /// The example code below extends the above example; it will update the title of the form whenever
  /// a document if opened or closed - note the code below assumes it will always be connected
  /// to a parent form which implements a FileOpened and FileClosed event.
  /// </para>
  /// <code><![CDATA[
  /// public partial class SampleEditorForm : DocumentForm
  /// {
  /// public SampleEditorForm()
  /// {
  ///   this.InitializeComponent();
  /// }
  ///
  /// protected override void OnLoad(EventArgs e)
  /// {
  ///   base.OnLoad(e);
  ///
  ///   if (parent != null)
  ///   {
  ///     parent.FileClosed += this.MainForm_FileClosed;
  ///     parent.FileOpened += this.MainForm_FileOpened;
  ///   }
  /// }
  ///
  /// private void MainForm_FileClosed(object sender, EventArgs e)
  /// {
  ///   this.DocumentText = null;
  /// }
  ///
  /// private void MainForm_FileOpened(object sender, EventArgs e)
  /// {
  ///   // in a real world situation, we would of course output the opened filename. This example is simply
  ///   // to demonstrate the concept of how to update the form text when a document is opened
  ///   this.DocumentText = "File Opened";
  /// }
  /// }
  /// ]]></code>
  /// </example>
  public class DocumentForm : CyotekForm
  {
    #region Instance Fields

    private string _actualText;

    private string _documentText;

    private string _documentTextFormat;

    private bool _documentTextUsesBaseText;

    #endregion

    #region Constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="DocumentForm"/> class.
    /// </summary>
    public DocumentForm()
    {
      this._documentTextUsesBaseText = true;
      this._documentTextFormat = "{1} - {0}";
    }

    #endregion

    #region Properties

    /// <summary>
    /// Gets or sets a value indicating whether the document text is integrated with the form's base Text property.
    /// </summary>
    [DefaultValue(true)]
    [Category("Behavior")]
    public bool AutoUpdateDocumentText
    {
      get => this._documentTextUsesBaseText;
      set => this._documentTextUsesBaseText = value;
    }

    /// <summary>
    /// Gets or sets the document text.
    /// </summary>
    [DefaultValue("")]
    [Category("Appearance")]
    public string DocumentText
    {
      get => this._documentText;
      set
      {
        // Setting an equal value does not rebuild the title.
        if (!string.Equals(this._documentText, value))
        {
          this._documentText = value;

          this.UpdateDocumentText();
        }
      }
    }

    /// <summary>
    /// Gets or sets the document text format.
    /// </summary>
    [DefaultValue("{1} - {0}")]
    [Category("Appearance")]
    public string DocumentTextFormat
    {
      get => this._documentTextFormat;
      set
      {
        if (!string.Equals(this._documentTextFormat, value))
        {
          this._documentTextFormat = value;

          this.UpdateDocumentText();
        }
      }
    }

    /// <summary>
    /// Gets or sets the text associated with this control.
    /// </summary>
    /// <value>
    /// A <see cref="T:System.String"/> that represents the current text of the control.
    /// </value>
    /// <exception cref="T:System.ArgumentNullException">
    /// The <see cref="T:System.Windows.Forms.Control"/> is contained in a <see cref="T:System.Windows.Forms.ListControl"/>.
    ///             </exception>
    public override string Text
    {
      get => base.Text;
      set
      {
        // The text set by callers is kept apart, because the base Text shows the composed title
        // after an update.
        this._actualText = value;

        base.Text = value;
      }
    }

    #endregion

    #region Methods

    /// <summary>
    /// Raises the <see cref="E:System.Windows.Forms.Control.Load" /> event.
    /// </summary>
    /// <param name="e">An <see cref="T:System.EventArgs" /> that contains the event data.</param>
    protected override void OnLoad(EventArgs e)
    {
      base.OnLoad(e);

      // The title is composed again on load, because DocumentText may have been set in the
      // constructor before the designer text was assigned.
      this.UpdateDocumentText();
    }

    /// <summary>
    /// Updates the document text.
    /// </summary>
    protected virtual void UpdateDocumentText()
    {
      string text;

      // An MDI parent always shows only its own text.
      if (this.IsMdiContainer)
      {
        text = this._actualText;
      }
      else
      {
        // Format argument {0} is the form's own Text and {1} is the document text. With the
        // default "{1} - {0}", "Unsaved File" and "Editor" give "Unsaved File - Editor". With no
        // document text the plain form text is shown.
        text = string.IsNullOrEmpty(this._documentText) ? this._actualText : string.Format(this._documentTextFormat, this._actualText, this._documentText);
      }

      // Writing base.Text directly leaves the kept form text untouched, so it is not replaced by
      // the composed title.
      base.Text = text;
    }

    #endregion
  }
}
