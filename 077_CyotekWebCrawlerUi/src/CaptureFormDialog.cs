/*
 * Hosts a web browser and, after each navigation or when the toolbar button is clicked, lists the
 * HTML forms found on the loaded page so the user can pick one and tick which of its inputs become
 * parameters. ProcessDocument clears _forms, fetches the page, wraps each form node as its own
 * document, resolves its action address and collects its named inputs. PopulateFormList then
 * refills the list box on the UI thread and picks a default selection. Selecting a form refills
 * the parameter list, and confirming builds a Form from the ticked rows, which the Form property
 * exposes once the dialog closes with OK.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading.Tasks;
using System.Windows.Forms;
using Cyotek.Web.Crawler.Dom;
using Cyotek.Web.Crawler.Ui.Properties;
using Cyotek.Windows.Forms;
using HtmlDocument = Cyotek.Web.Crawler.Dom.HtmlDocument;
using HtmlNodeList = Cyotek.Web.Crawler.Dom.HtmlNodeList;

namespace Cyotek.Web.Crawler.Ui
{
  public class CaptureFormDialog : WebBrowserDialog
  {
    #region Fields

    /// <summary>
    /// Set only in CreateFormButton_Click when a form is confirmed, so it stays null after a
    /// cancel.
    /// </summary>
    private Form _form;

    private List<CapturedForm> _forms;

    /// <summary>
    /// Input names that make BuildNoPostFiter prefer a form as the default selection when several
    /// forms are listed.
    /// </summary>
    private readonly string[] _ignoreFieldNames = { "__VIEWSTATE", };

    private System.ComponentModel.IContainer components;

    private Cyotek.Windows.Forms.SplitContainer formSplitContainer;

    private Cyotek.Windows.Forms.ListBox formsListBox;

    private Cyotek.Windows.Forms.ListView parametersListView;

    private System.Windows.Forms.ColumnHeader nameColumnHeader;

    private System.Windows.Forms.ColumnHeader valueColumnHeader;

    private System.Windows.Forms.Button createFormButton;

    private System.Windows.Forms.Button cancelButton;

    private Cyotek.Windows.Forms.HelpLinkLabel helpLinkLabel;

    private Cyotek.Windows.Forms.SplitContainer browserSplitContainer;

    #endregion Fields

    #region Constructors

    public CaptureFormDialog()
      : this(null)
    {
    }

    public CaptureFormDialog(WebCrawlerProject project)
      : base(project)
    {
      _forms = new List<CapturedForm>();

      this.InitializeComponent();
    }

    #endregion Constructors

    #region Properties

    [Browsable(false)]
    public Form Form => _form;

    /// <summary>
    /// The browser goes in the left panel of browserSplitContainer; the right panel holds the form
    /// list, the parameters and the buttons.
    /// </summary>
    protected override Control WebBrowserHost => this.browserSplitContainer.Panel1;

    #endregion Properties

    #region Methods

    protected override void Dispose(bool disposing)
    {
      if (disposing && this.components != null)
      {
        this.components.Dispose();
      }

      base.Dispose(disposing);
    }

    protected override void OnLoad(EventArgs e)
    {
      base.OnLoad(e);

      this.Toolbar.Items.Add(new ToolStripSeparator());
      // Reruns ProcessDocument on the page already loaded, without navigating.
      this.Toolbar.Items.Add(new ToolStripButton("&Add Remote Site", Properties.Resources.ResourceBitmap25, this.AddHtml_Click));
    }

    /// <summary>
    /// Each form node becomes the root of a new HtmlDocument that shares the page's BaseUri, so the
    /// action and input lookups only see that form while relative actions still resolve against the
    /// page address.
    /// </summary>
    private void AddForm(HtmlNodeList nodes)
    {
      for (int i = 0; i < nodes.Count; i++)
      {
        HtmlNode node;

        node = nodes[i];

        HtmlDocument document;

        document = new HtmlDocument
        {
          BaseUri = node.OwnerDocument.BaseUri,
          DocumentElement = node,
        };

        CapturedForm form;

        form = this.ExecuteRemote(document);
        this._forms.Add(form);
      }
    }

    /// <summary>
    /// The loop never breaks, so the last form holding an ignored field wins, or index 0 if none
    /// does; for example, with three forms where forms 0 and 2 contain __VIEWSTATE, index 2 is
    /// selected. Setting SelectedIndex raises FormView_SelectedIndexChanged, which fills the
    /// parameter list.
    /// </summary>
    private void BuildNoPostFiter()
    {
      System.Windows.Forms.ListBox.ObjectCollection items;
      int index, ignoreIndex;

      items = this.formsListBox.Items;
      ignoreIndex = 0;
      index = 0;

      while (index < items.Count)
      {
        CapturedForm form;

        form = (CapturedForm)((ImageComboItem)items[index]).Tag;
        foreach (Tuple<string, string, bool> item in form.Inputs)
        {
          if (item.Item1.MatchesOneOf(this._ignoreFieldNames))
          {
            ignoreIndex = index;
          }
        }

        index++;
      }

      this.formsListBox.SelectedIndex = ignoreIndex;
    }

    private void CancelButton_Click(object sender, EventArgs e)
    {
      this.DialogResult = DialogResult.Cancel;
      this.Close();
    }

    /// <summary>
    /// Exceptions from fetching or parsing are caught inside ProcessDocument, so none escape this
    /// async void handler.
    /// </summary>
    private async void CaptureFormDialog_NavigationComplete(object sender, EventArgs e)
    {
      await this.ProcessDocument();
    }

    /// <summary>
    /// Parameters come from the ticked rows of the list view, not from formItem.Inputs, so the
    /// user's checkbox changes decide what is included; the value is taken from the second column.
    /// </summary>
    private Form CreateForm(CapturedForm formItem)
    {
      Form result;

      result = new Form
      {
        Uri = formItem.Uri,
        OriginalUri = formItem.OriginalUri,
      };

      foreach (ListViewItem item in this.parametersListView.Items)
      {
        if (item.Checked)
        {
          result.Parameters.Add(item.Text, item.SubItems[1].Text);
        }
      }

      return result;
    }

    private void CreateFormButton_Click(object sender, EventArgs e)
    {
      ImageComboItem imageItem;
      CapturedForm form;

      imageItem = (ImageComboItem)this.formsListBox.SelectedItem;
      form = imageItem == null ? null : imageItem.Tag as CapturedForm;

      if (form == null)
      {
        // Setting None keeps the dialog open so the user can choose again; the warning depends on
        // whether any forms were listed at all.
        this.DialogResult = DialogResult.None;
        MessageWindow.Warn(this.formsListBox.Items.Count > 0 ? "Please select a form to use for the capture." : "No forms found. Can only crawl forms that use HTTP GET or HTTP POST.", this.Text);
      }
      else
      {
        this._form = this.CreateForm(form);
        this.DialogResult = DialogResult.OK;
        this.Close();
      }
    }

    private CapturedForm ExecuteRemote(HtmlDocument document)
    {
      string action, uri, baseUri;

      DetermineRequestBaseUri(document, out action, out uri, out baseUri);

      return new CapturedForm
      {
        Title = action,
        Uri = uri,
        OriginalUri = baseUri,
        Inputs = CreateParameterList(document),
      };
    }

    /// <summary>
    /// Inputs without a name are skipped. The third tuple item sets the initial tick, which is
    /// false for inputs that IsAllowed accepts, so image and submit inputs start unticked.
    /// </summary>
    private List<Tuple<string, string, bool>> CreateParameterList(HtmlDocument document)
    {
      List<Tuple<string, string, bool>> result;
      IEnumerable<HtmlNode> inputs;

      result = new List<Tuple<string, string, bool>>();
      inputs = new FormParser().FindFormInputs(document.DocumentElement);

      foreach (HtmlNode control in inputs)
      {
        string name, value;

        name = control.GetAttributeValue("name");

        if (!string.IsNullOrEmpty(name))
        {
          value = control.GetAttributeValue("value");

          result.Add(Tuple.Create(name, value, !IsAllowed(control)));
        }
      }

      return result;
    }

    /// <summary>
    /// The action attribute defaults to empty and is combined with the page address. With an
    /// absolute project URI, both the target and the page address are made relative to it; for
    /// example, a project at a host's root and a target of /app/results.aspx on that host give
    /// app/results.aspx. Otherwise the target is kept absolute and the page's BaseUri is used
    /// unchanged.
    /// </summary>
    private void DetermineRequestBaseUri(HtmlDocument document, out string action, out string uri, out string baseUri)
    {
      Uri requestUri, remoteUri, baseRemoteUri;

      action = document.DocumentElement.GetAttributeValue("action", string.Empty);

      requestUri = new Uri(document.BaseUri);
      remoteUri = UriHelpers.CombineUri(requestUri, action);

      if (Uri.TryCreate(this.Project.Uri, UriKind.Absolute, out baseRemoteUri))
      {
        // we're going to create a relative uri to the project
        // and a base uri to use as the original, as we need
        // to create new uri objects that use the same schema
        // and host
        uri = UriHelpers.ToRawString(baseRemoteUri.MakeRelativeUri(remoteUri));
        baseUri = UriHelpers.ToRawString(baseRemoteUri.MakeRelativeUri(requestUri));
      }
      else
      {
        uri = UriHelpers.ToRawString(remoteUri);
        baseUri = document.BaseUri;
      }

      // When the page address matches the target, baseUri is cleared, so only one address is kept.
      if (baseUri.Matches(uri))
      {
        baseUri = string.Empty;
      }
    }

    private void FormView_SelectedIndexChanged(object sender, EventArgs e)
    {
      ImageComboItem item;

      item = (ImageComboItem)this.formsListBox.SelectedItem;

      CapturedForm form;

      form = item == null ? null : (CapturedForm)item.Tag;

      this.parametersListView.BeginUpdate();
      this.parametersListView.Items.Clear();

      if (form != null)
      {
        foreach (Tuple<string, string, bool> parameter in form.Inputs)
        {
          string name;

          name = parameter.Item1;

          // Only the first input with a given name is shown, because rows are keyed by name; a
          // group of radio buttons sharing a name therefore shows only the first value.
          if (!string.IsNullOrEmpty(name) && !this.parametersListView.Items.ContainsKey(name))
          {
            ListViewItem listItem;
            string value;

            value = parameter.Item2;

            listItem = new ListViewItem
            {
              Name = name,
              Text = name,
              Checked = parameter.Item3,
            };

            listItem.SubItems.Add(value);

            this.parametersListView.Items.Add(listItem);
          }
        }
      }

      this.parametersListView.EndUpdate();
    }

    private bool IsAllowed(HtmlNode node)
    {
      // Checks the type attribute against image|submit; a true result makes CreateParameterList
      // leave the input unticked.
      return node.GetAttributeValue("type").Matches("image|submit");
    }

    private void PopulateFormList()
    {
      // Invoke makes the call on the UI thread when this runs on another thread, since the list
      // box may only be changed there.
      if (this.InvokeRequired)
      {
        this.Invoke((MethodInvoker)this.PopulateFormList);
      }
      else
      {
        int count;

        this.formsListBox.BeginUpdate();
        this.formsListBox.Items.Clear();

        foreach (CapturedForm form in this._forms)
        {
          ImageComboItem item;

          item = new ImageComboItem
          {
            Text = string.IsNullOrEmpty(form.Title) ? "(Unknown)" : form.Title,
            Tag = form
          };

          this.formsListBox.Items.Add(item);
        }

        this.formsListBox.EndUpdate();

        count = this.formsListBox.Items.Count;

        // With no forms, no selection change fires, so the handler is called directly to clear the
        // parameter list.
        if (count == 1)
        {
          this.formsListBox.SelectedIndex = 0;
        }
        else if (count > 1)
        {
          this.BuildNoPostFiter();
        }
        else
        {
          this.FormView_SelectedIndexChanged(this.formsListBox, EventArgs.Empty);
        }
      }
    }

    private async Task ProcessDocument()
    {
      // Clearing first means a failed fetch leaves an empty list, and PopulateFormList still runs
      // after the catch so the UI matches _forms either way.
      this._forms.Clear();

      try
      {
        HtmlDocument document;

        document = await this.GetHtmlDocumentAsync();
        this.AddForm(document.Forms);
      }
      catch (Exception ex)
      {
        MessageWindow.Show(ex);
      }

      this.PopulateFormList();
    }

    private async void AddHtml_Click(object sender, EventArgs e)
    {
      await this.ProcessDocument();
    }

    /// <summary>
    /// Builds the layout: the browser area sits on the left, and a fixed right panel holds the form
    /// list above the parameter list and buttons. The selection, click and NavigationComplete
    /// handlers are also wired here.
    /// </summary>
    private void InitializeComponent()
    {
      Cyotek.Windows.Forms.GroupBox formsGroupBox;
      System.Windows.Forms.TableLayoutPanel tableLayoutPanel;
      Cyotek.Windows.Forms.GroupBox parametersGroupBox;
      this.helpLinkLabel = new Cyotek.Windows.Forms.HelpLinkLabel();
      this.formsListBox = new Cyotek.Windows.Forms.ListBox();
      this.parametersListView = new Cyotek.Windows.Forms.ListView();
      this.nameColumnHeader = new System.Windows.Forms.ColumnHeader();
      this.valueColumnHeader = new System.Windows.Forms.ColumnHeader();
      this.createFormButton = new System.Windows.Forms.Button();
      this.cancelButton = new System.Windows.Forms.Button();
      this.formSplitContainer = new Cyotek.Windows.Forms.SplitContainer();
      this.browserSplitContainer = new Cyotek.Windows.Forms.SplitContainer();
      formsGroupBox = new Cyotek.Windows.Forms.GroupBox();
      tableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
      parametersGroupBox = new Cyotek.Windows.Forms.GroupBox();
      formsGroupBox.SuspendLayout();
      tableLayoutPanel.SuspendLayout();
      parametersGroupBox.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.formSplitContainer)).BeginInit();
      this.formSplitContainer.Panel1.SuspendLayout();
      this.formSplitContainer.Panel2.SuspendLayout();
      this.formSplitContainer.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.browserSplitContainer)).BeginInit();
      this.browserSplitContainer.Panel2.SuspendLayout();
      this.browserSplitContainer.SuspendLayout();
      this.SuspendLayout();
      //
      // formsGroupBox
      //
      formsGroupBox.Controls.Add(this.helpLinkLabel);
      formsGroupBox.Controls.Add(this.formsListBox);
      formsGroupBox.Dock = System.Windows.Forms.DockStyle.Fill;
      formsGroupBox.Location = new System.Drawing.Point(0, 0);
      formsGroupBox.Name = EmbeddedStringTable.LookupString(5657);
      formsGroupBox.Size = new System.Drawing.Size(350, 200);
      formsGroupBox.TabIndex = 0;
      formsGroupBox.TabStop = false;
      formsGroupBox.Text = EmbeddedStringTable.LookupString(5679);
      //
      // helpLinkLabel
      //
      this.helpLinkLabel.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
      this.helpLinkLabel.HelpTopic = EmbeddedStringTable.LookupString(5669);
      this.helpLinkLabel.Location = new System.Drawing.Point(11, 186);
      this.helpLinkLabel.Name = EmbeddedStringTable.LookupString(5683);
      this.helpLinkLabel.Size = new System.Drawing.Size(133, 14);
      this.helpLinkLabel.TabIndex = 1;
      this.helpLinkLabel.Text = EmbeddedStringTable.LookupString(5719);
      //
      // formsListBox
      //
      this.formsListBox.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
      this.formsListBox.EmptyText = EmbeddedStringTable.LookupString(6047);
      this.formsListBox.FormattingEnabled = true;
      this.formsListBox.ItemHeight = 17;
      this.formsListBox.Location = new System.Drawing.Point(11, 19);
      this.formsListBox.Name = EmbeddedStringTable.LookupString(6099);
      this.formsListBox.Size = new System.Drawing.Size(330, 161);
      this.formsListBox.TabIndex = 0;
      this.formsListBox.SelectedIndexChanged += new System.EventHandler(this.FormView_SelectedIndexChanged);
      //
      // tableLayoutPanel
      //
      tableLayoutPanel.ColumnCount = 3;
      tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
      tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
      tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
      tableLayoutPanel.Controls.Add(parametersGroupBox, 0, 0);
      tableLayoutPanel.Controls.Add(this.createFormButton, 1, 1);
      tableLayoutPanel.Controls.Add(this.cancelButton, 2, 1);
      tableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
      tableLayoutPanel.Location = new System.Drawing.Point(0, 0);
      tableLayoutPanel.Name = EmbeddedStringTable.LookupString(6112);
      tableLayoutPanel.RowCount = 2;
      tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
      tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
      tableLayoutPanel.Size = new System.Drawing.Size(350, 448);
      tableLayoutPanel.TabIndex = 0;
      tableLayoutPanel.SetColumnSpan(parametersGroupBox, 3);
      //
      // parametersGroupBox
      //
      parametersGroupBox.Controls.Add(this.parametersListView);
      parametersGroupBox.Dock = System.Windows.Forms.DockStyle.Fill;
      parametersGroupBox.Location = new System.Drawing.Point(3, 3);
      parametersGroupBox.Name = EmbeddedStringTable.LookupString(6129);
      parametersGroupBox.Size = new System.Drawing.Size(344, 413);
      parametersGroupBox.TabIndex = 0;
      parametersGroupBox.TabStop = false;
      parametersGroupBox.Text = EmbeddedStringTable.LookupString(5916);
      //
      // parametersListView
      //
      this.parametersListView.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
      this.parametersListView.CheckBoxes = true;
      this.parametersListView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
        this.nameColumnHeader,
        this.valueColumnHeader});
      this.parametersListView.HideSelection = false;
      this.parametersListView.Location = new System.Drawing.Point(11, 19);
      this.parametersListView.Name = EmbeddedStringTable.LookupString(5911);
      this.parametersListView.Size = new System.Drawing.Size(324, 385);
      this.parametersListView.TabIndex = 0;
      this.parametersListView.UseCompatibleStateImageBehavior = false;
      this.parametersListView.View = System.Windows.Forms.View.Details;
      //
      // nameColumnHeader
      //
      this.nameColumnHeader.Text = EmbeddedStringTable.LookupString(5960);
      this.nameColumnHeader.Width = 120;
      //
      // valueColumnHeader
      //
      this.valueColumnHeader.Text = EmbeddedStringTable.LookupString(4251);
      this.valueColumnHeader.Width = 240;
      //
      // createFormButton
      //
      this.createFormButton.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
      this.createFormButton.Location = new System.Drawing.Point(180, 422);
      this.createFormButton.Name = EmbeddedStringTable.LookupString(4275);
      this.createFormButton.Size = new System.Drawing.Size(86, 23);
      this.createFormButton.TabIndex = 1;
      this.createFormButton.Text = EmbeddedStringTable.LookupString(4316);
      this.createFormButton.UseVisualStyleBackColor = true;
      this.createFormButton.Click += new System.EventHandler(this.CreateFormButton_Click);
      //
      // cancelButton
      //
      this.cancelButton.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
      this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
      this.cancelButton.Location = new System.Drawing.Point(272, 422);
      this.cancelButton.Name = EmbeddedStringTable.LookupString(4321);
      this.cancelButton.Size = new System.Drawing.Size(75, 23);
      this.cancelButton.TabIndex = 2;
      this.cancelButton.Text = EmbeddedStringTable.LookupString(4100);
      this.cancelButton.UseVisualStyleBackColor = true;
      this.cancelButton.Click += new System.EventHandler(this.CancelButton_Click);
      //
      // formSplitContainer
      //
      this.formSplitContainer.Dock = System.Windows.Forms.DockStyle.Fill;
      this.formSplitContainer.FixedPanel = System.Windows.Forms.FixedPanel.Panel1;
      this.formSplitContainer.Location = new System.Drawing.Point(0, 0);
      this.formSplitContainer.Name = EmbeddedStringTable.LookupString(4117);
      this.formSplitContainer.Orientation = System.Windows.Forms.Orientation.Horizontal;
      //
      // formSplitContainer.Panel1
      //
      this.formSplitContainer.Panel1.Controls.Add(formsGroupBox);
      //
      // formSplitContainer.Panel2
      //
      this.formSplitContainer.Panel2.Controls.Add(tableLayoutPanel);
      this.formSplitContainer.Size = new System.Drawing.Size(350, 656);
      this.formSplitContainer.SplitterDistance = 200;
      this.formSplitContainer.TabIndex = 0;
      //
      // browserSplitContainer
      //
      this.browserSplitContainer.Dock = System.Windows.Forms.DockStyle.Fill;
      this.browserSplitContainer.FixedPanel = System.Windows.Forms.FixedPanel.Panel2;
      this.browserSplitContainer.Location = new System.Drawing.Point(0, 51);
      this.browserSplitContainer.Name = EmbeddedStringTable.LookupString(4159);
      //
      // browserSplitContainer.Panel2
      //
      this.browserSplitContainer.Panel2.Controls.Add(this.formSplitContainer);
      this.browserSplitContainer.Size = new System.Drawing.Size(1008, 656);
      this.browserSplitContainer.SplitterDistance = 650;
      this.browserSplitContainer.TabIndex = 0;
      //
      // CaptureFormDialog
      //
      this.AcceptButton = this.createFormButton;
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.CancelButton = this.cancelButton;
      this.ClientSize = new System.Drawing.Size(1008, 729);
      this.Controls.Add(this.browserSplitContainer);
      this.HelpTopic = EmbeddedStringTable.LookupString(5669);
      this.Name = EmbeddedStringTable.LookupString(4167);
      this.Text = EmbeddedStringTable.LookupString(4207);
      this.NavigationComplete += new System.EventHandler(this.CaptureFormDialog_NavigationComplete);
      this.Controls.SetChildIndex(this.browserSplitContainer, 0);
      formsGroupBox.ResumeLayout(false);
      formsGroupBox.PerformLayout();
      tableLayoutPanel.ResumeLayout(false);
      parametersGroupBox.ResumeLayout(false);
      this.formSplitContainer.Panel1.ResumeLayout(false);
      this.formSplitContainer.Panel2.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)(this.formSplitContainer)).EndInit();
      this.formSplitContainer.ResumeLayout(false);
      this.browserSplitContainer.Panel2.ResumeLayout(false);
      ((System.ComponentModel.ISupportInitialize)(this.browserSplitContainer)).EndInit();
      this.browserSplitContainer.ResumeLayout(false);
      this.ResumeLayout(false);
      this.PerformLayout();
    }

    #endregion Methods

    #region Classes

    /// <summary>
    /// Each Inputs tuple holds a name, a value and an initial tick flag. OriginalUri is empty when
    /// it matched Uri.
    /// </summary>
    private class CapturedForm
    {
      #region Properties

      public string Title { get; set; }

      public string OriginalUri { get; set; }

      public List<Tuple<string, string, bool>> Inputs { get; set; }

      public string Uri { get; set; }

      #endregion Properties
    }

    #endregion Classes
  }
}
