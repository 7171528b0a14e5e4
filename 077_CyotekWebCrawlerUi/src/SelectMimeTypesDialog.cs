/*
 * Lets the user pick content types from a checked list. When the dialog is shown, the distinct,
 * non-empty content types of the supplied links are sorted into the list, and entries matching the
 * initial selection are checked. The restore link runs through the exception manager and appends
 * any types from the default MIME database that the list lacks. Callers read the checked entries
 * back through SaveItems.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using Cyotek.ExceptionHandler;
using Cyotek.Windows.Forms;

namespace Cyotek.Web.Crawler.Ui
{
  public class SelectMimeTypesDialog : Dialog
  {
    #region Constructors

    public SelectMimeTypesDialog()
    {
      this.InitializeComponent();
    }

    /// <summary>
    /// Delegates with an empty selection, so no entry starts checked.
    /// </summary>
    public SelectMimeTypesDialog(IEnumerable<LinkInfo> linkMap)
      : this(linkMap, Collections.EmptyArray<string>.Empty)
    {
    }

    public SelectMimeTypesDialog(IEnumerable<LinkInfo> linkMap, string[] initialSelection)
      : this()
    {
      this._linkMap = linkMap;
      this._initialSelection = initialSelection;
    }

    #endregion

    #region Methods

    public void LoadItems(string[] items)
    {
      foreach (string item in items)
      {
        int index;

        // Matches whole item text; selections absent from the list are skipped silently, and for
        // duplicate text only the first match is checked.
        index = this._listBox.FindStringExact(item);

        if (index != -1)
        {
          this._listBox.SetItemChecked(index, true);
        }
      }
    }

    public string[] SaveItems()
    {
      string[] result;
      int index;

      // Entries come back in list order, not the order they were checked, and the array is empty
      // when nothing is checked.
      result = new string[this._listBox.CheckedItems.Count];

      for (index = 0; index < result.Length; index++)
      {
        result[index] = (string)this._listBox.CheckedItems[index];
      }

      return result;
    }

    protected override void OnShown(EventArgs e)
    {
      List<string> strings;

      base.OnShown(e);

      strings = new List<string>();

      foreach (LinkInfo linkInfo in this._linkMap)
      {
        string s;

        s = linkInfo.ContentType;

        // Null or empty types are dropped, and the linear Contains check keeps each type once.
        if (!string.IsNullOrEmpty(s) && !strings.Contains(s))
        {
          strings.Add(s);
        }
      }

      strings.Sort();

      this.CreateList(strings);
      // Must follow CreateList, since LoadItems can only check entries already in the list.
      this.LoadItems(this._initialSelection);
    }

    private void _cancelButton_Click(object sender, EventArgs e)
    {
      this.DialogResult = DialogResult.Cancel;
      this.Close();
    }

    private void _linkLabel1_Click(object sender, EventArgs e)
    {
      ExceptionManager.PerformAction(this.SetDefaultItems, "Failed to load MIME types", "Unable to load the default MIME types.");
    }

    private void CreateList(List<string> items)
    {
      // Redraw is suspended while adding; items are appended and existing entries stay.
      this._listBox.BeginUpdate();

      for (int index = 0; index < items.Count; index++)
      {
        this._listBox.Items.Add(items[index]);
      }

      this._listBox.EndUpdate();
    }

    // ReSharper disable once InconsistentNaming
    private void _okButton_Click(object sender, EventArgs e)
    {
      this.DialogResult = DialogResult.OK;
      this.Close();
    }

    protected override void Dispose(bool disposing)
    {
      if (disposing && this.components != null)
      {
        this.components.Dispose();
      }

      base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
      this._listBoxLabel = new Label();
      this._listBox = new CheckedListBox();
      this._okButton = new Button();
      this._cancelButton = new Button();
      this._linkLabel1 = new Cyotek.Windows.Forms.LinkLabel();
      this.SuspendLayout();
      // 
      // _listLabel
      // 
      this._listBoxLabel.AutoSize = true;
      this._listBoxLabel.Location = new System.Drawing.Point(9, 9);
      this._listBoxLabel.Name = "_listLabel";
      this._listBoxLabel.Size = new System.Drawing.Size(67, 13);
      this._listBoxLabel.TabIndex = 0;
      this._listBoxLabel.Text = "&Content Types";
      // 
      // _listBox
      // 
      this._listBox.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
      this._listBox.FormattingEnabled = true;
      this._listBox.IntegralHeight = false;
      this._listBox.Location = new System.Drawing.Point(12, 25);
      this._listBox.Name = "_listBox";
      this._listBox.Size = new System.Drawing.Size(391, 355);
      this._listBox.TabIndex = 1;
      // 
      // _okButton
      // 
      this._okButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
      this._okButton.Location = new System.Drawing.Point(247, 386);
      this._okButton.Name = "_okButton";
      this._okButton.Size = new System.Drawing.Size(75, 23);
      this._okButton.TabIndex = 2;
      this._okButton.Text = "OK";
      this._okButton.UseVisualStyleBackColor = true;
      this._okButton.Click += new EventHandler(this._okButton_Click);
      // 
      // _cancelButton
      // 
      this._cancelButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
      this._cancelButton.DialogResult = DialogResult.Cancel;
      this._cancelButton.Location = new System.Drawing.Point(328, 386);
      this._cancelButton.Name = "_cancelButton";
      this._cancelButton.Size = new System.Drawing.Size(75, 23);
      this._cancelButton.TabIndex = 3;
      this._cancelButton.Text = "Cancel";
      this._cancelButton.UseVisualStyleBackColor = true;
      this._cancelButton.Click += new EventHandler(this._cancelButton_Click);
      // 
      // linkLabel1
      // 
      this._linkLabel1.Location = new System.Drawing.Point(12, 395);
      this._linkLabel1.Name = "linkLabel1";
      this._linkLabel1.Size = new System.Drawing.Size(150, 14);
      this._linkLabel1.TabIndex = 4;
      this._linkLabel1.Text = "Restore &defaults";
      this._linkLabel1.Click += new EventHandler(this._linkLabel1_Click);
      // 
      // SelectMimeTypesDialog
      // 
      this.AcceptButton = this._okButton;
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = AutoScaleMode.Font;
      this.CancelButton = this._cancelButton;
      this.ClientSize = new System.Drawing.Size(415, 421);
      this.Controls.Add(this._linkLabel1);
      this.Controls.Add(this._cancelButton);
      this.Controls.Add(this._okButton);
      this.Controls.Add(this._listBox);
      this.Controls.Add(this._listBoxLabel);
      this.Name = "SelectMimeTypesDialog";
      this.Text = "Select Content Types";
      this.ResumeLayout(false);
      this.PerformLayout();
    }

    private void SetDefaultItems()
    {
      string[] items;
      HashSet<string> currentSet;
      List<string> sortedItems;
      CheckedListBox.ObjectCollection linkMap;
      int index;

      base.BeginAction();

      linkMap = this._listBox.Items;

      index = 0;
      MimeDatabase database = new MimeDatabase();

      database.Load(MimeHelpers.DefaultDatabaseFileName);
      items = database.GetTypes();

      index = 0;
      sortedItems = new List<string>(items.Length);
      currentSet = new HashSet<string>();

      // Records the texts already listed, so the defaults never duplicate them.
      while (index < linkMap.Count)
      {
        currentSet.Add((string)linkMap[index]);

        index++;
      }

      for (index = 0; index < items.Length; index++)
      {
        string item;

        item = items[index];

        if (!currentSet.Contains(item))
        {
          sortedItems.Add(item);
        }
      }

      // Only the new types are sorted and appended after the existing ones; a list of [text/html]
      // with database types [image/png, text/html] becomes [text/html, image/png].
      sortedItems.Sort();

      this.CreateList(sortedItems);

      base.EndAction();
    }

    #endregion

    #region Fields

    /// <summary>
    /// Entries to check once OnShown has filled the list.
    /// </summary>
    private readonly string[] _initialSelection;

    private readonly IEnumerable<LinkInfo> _linkMap;

    private Button _cancelButton;

    private CheckedListBox _listBox;

    private Label _listBoxLabel;

    private IContainer components;

    private Button _okButton;

    private Cyotek.Windows.Forms.LinkLabel _linkLabel1;

    #endregion
  }
}
