/*
 * Lists the project's links that are flagged as missing and lets the user delete selected ones
 * from the project's link map. On load it takes the new and missing item colours from the
 * application settings, then binds the list. Each removal deletes every selected link and rebinds,
 * so the list keeps matching the map. The Project property must be set before the dialog loads,
 * because binding reads it.
 */
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using Cyotek.ApplicationServices;
using Cyotek.Web.Crawler.Ui.Properties;
using Cyotek.Web.Crawler.Ui.Settings;
using Cyotek.Windows.Forms;

namespace Cyotek.Web.Crawler.Ui
{
  public class RemoveMissingLinksDialog : Dialog
  {
    #region Fields

    private WebCrawlerProject _project;

    private IContainer _components;

    private Label _description;

    private LinksListView _linksList;

    private Button _removeButton;

    private Button _cancelButton;

    #endregion

    #region Constructors

    public RemoveMissingLinksDialog()
    {
      this.InitializeComponent();
    }

    #endregion

    #region Properties

    public WebCrawlerProject Project
    {
      get { return _project; }
      set { _project = value; }
    }

    #endregion

    #region Methods

    protected override void OnLoad(EventArgs e)
    {
      base.OnLoad(e);
      CrawlerAppSettings settings;

      // The cast requires the current settings object to be a CrawlerAppSettings; any other type
      // throws InvalidCastException here.
      settings = (CrawlerAppSettings)ServiceManager.Current.Settings;
      _linksList.NewItemColor = settings.NewItemColor;
      _linksList.MissingItemColor = settings.MissingItemColor;
      this.GetList();
    }

    private void CancelButton_Click(object sender, EventArgs e)
    {
      this.DialogResult = DialogResult.Cancel;
      this.Close();
    }

    private void GetList()
    {
      // Only links whose IsMissing is true are shown, so a removed link or one no longer missing
      // drops out on the next bind.
      _linksList.Bind(_project.LinkMap.Where(l => l.IsMissing));
    }

    private void RemoveButton_Click(object sender, EventArgs e)
    {
      LinkInfo[] items;
      int index;
      LinkInfo link;

      items = _linksList.SelectedItems;

      // With nothing selected the user gets a warning and the link map is left untouched.
      if (items.Length > 0)
      {
        this.BeginAction();

        index = 0;
        while (index < items.Length)
        {
          link = items[index];
          _project.LinkMap.Remove(link);
          index++;
        }

        // Rebinding after the loop drops the removed links from the list, and the dialog stays
        // open for further removals.
        this.GetList();
        this.EndAction();
      }
      else
      {
        MessageWindow.Warn(Properties.Resources.RemoveMissingLinksDialog_no_selection, this.Text);
      }
    }

    protected override void Dispose(bool disposing)
    {
      if (disposing && _components != null)
      {
        _components.Dispose();
      }

      base.Dispose(disposing);
    }

    #region Designer

    private void InitializeComponent()
    {
      _description = new Label();
      _removeButton = new Button();
      _cancelButton = new Button();
      _linksList = new LinksListView();
      this.SuspendLayout();
      //
      // _description
      //
      _description.AutoSize = true;
      _description.Location = new System.Drawing.Point(9, 9);
      _description.Name = "_description";
      _description.Size = new System.Drawing.Size(73, 13);
      _description.TabIndex = 0;
      _description.Text = Properties.Resources.RemoveMissingLinksDialog__description;
      //
      // _removeButton
      //
      _removeButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
      _removeButton.Location = new System.Drawing.Point(636, 25);
      _removeButton.Name = "_removeButton";
      _removeButton.Size = new System.Drawing.Size(75, 23);
      _removeButton.TabIndex = 2;
      _removeButton.Text = Properties.Resources.RemoveMissingLinksDialog_remove;
      _removeButton.UseVisualStyleBackColor = true;
      _removeButton.Click += this.RemoveButton_Click;
      //
      // _cancelButton
      //
      _cancelButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
      _cancelButton.DialogResult = DialogResult.Cancel;
      _cancelButton.Location = new System.Drawing.Point(636, 330);
      _cancelButton.Name = "_cancelButton";
      _cancelButton.Size = new System.Drawing.Size(75, 23);
      _cancelButton.TabIndex = 3;
      _cancelButton.Text = Properties.Resources.RemoveMissingLinksDialog_cancel;
      _cancelButton.UseVisualStyleBackColor = true;
      _cancelButton.Click += this.CancelButton_Click;
      //
      // _linksList
      //
      _linksList.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left
                             | AnchorStyles.Right;
      _linksList.Location = new System.Drawing.Point(12, 25);
      _linksList.Name = "_linksList";
      _linksList.Size = new System.Drawing.Size(618, 299);
      _linksList.TabIndex = 1;
      //
      // RemoveMissingLinksDialog
      //
      this.AcceptButton = _cancelButton;
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = AutoScaleMode.Font;
      this.CancelButton = _cancelButton;
      this.ClientSize = new System.Drawing.Size(723, 365);
      this.Controls.Add(_cancelButton);
      this.Controls.Add(_removeButton);
      this.Controls.Add(_linksList);
      this.Controls.Add(_description);
      this.FormBorderStyle = FormBorderStyle.Sizable;
      this.Name = "RemoveMissingLinksDialog";
      this.Text = Properties.Resources.RemoveMissingLinksDialog__caption;
      this.ResumeLayout(false);
      this.PerformLayout();
    }

    #endregion

    #endregion
  }
}
