/*
 * Runs a wizard-style editor for a profile, with one tab per editor control working on a cloned
 * copy so the caller's profile is untouched until the last page is saved. OnShown clones the
 * profile, builds seven editor pages and activates the first. Moving between tabs validates the
 * page being left when going forward, then applies it to the clone. On the last page the forward
 * button validates every page, applies them all to the original profile and closes with OK. The
 * destination page is hidden, or reinserted from a cache of every page, as the copy mode changes
 * to or away from Move.
 */
using Cyotek.Windows.Forms;

namespace Cyotek.CopyTools.Editors
{
  /// <summary>
  /// Provides the main portal for editing a profile
  /// </summary>
  public class ProfileEditorDialog : Dialog
  {
    /// <summary>
    /// Profile given to the constructor; it receives page changes only on save, and is cloned for
    /// previews.
    /// </summary>
    private readonly Profile _sourceProfile;

    /// <summary>
    /// Every page added by OnShown, in order, including pages currently hidden from the tab
    /// control; a page's position here is where it is reinserted.
    /// </summary>
    private System.Collections.Generic.List<System.Windows.Forms.TabPage> _pages;

    /// <summary>
    /// Working copy cloned in OnShown; pages load from it, are validated against it and write into
    /// it as the user changes tabs.
    /// </summary>
    private Profile _profile;

    #region  Constructors 

    /// <summary>
    /// Leaves the source profile null, in which case OnShown builds no pages.
    /// </summary>
    public ProfileEditorDialog() => this.InitializeComponent();


    public ProfileEditorDialog(Profile profile)
      : this()
    {
      if (profile == null)
      {
        throw new System.ArgumentNullException(nameof(profile));
      }

      _sourceProfile = profile;
    }

    #endregion

    #region  Public Methods 


    /// <summary>
    /// Moves to the next tab.
    /// </summary>
    public void MoveNext()
    {
      // The loop runs at most once: it selects the next tab if there is one and does nothing on
      // the last tab.
      for (int i = this.tabControl.SelectedIndex + 1; i < this.tabControl.TabPages.Count; i++)
      {
        this.tabControl.SelectedIndex = i;
        break;
      }
    }

    #endregion

    #region  Protected Methods 

    protected override void OnHelpButtonClicked(System.ComponentModel.CancelEventArgs e)
    {
      // Cancels the caption Help button's own handling and clicks the dialog's Help button
      // instead, whose Click handler takes the topic from the current page.
      e.Cancel = true;

      this.helpButton.PerformClick();

      base.OnHelpButtonClicked(e);
    }


    protected override void OnLoad(System.EventArgs e)
    {
      _pages = new System.Collections.Generic.List<System.Windows.Forms.TabPage>();

      base.OnLoad(e);
    }


    protected override void OnShown(System.EventArgs e)
    {
      if (_sourceProfile != null)
      {
        // Pages edit this clone, so cancelling leaves the caller's profile unchanged.
        _profile = _sourceProfile.Clone();

        _profile.PropertyChanged += this.ProfilePropertyChanged;

        // The order of the AddPage calls fixes the tab indexes used elsewhere, such as index 1 in
        // ProfilePropertyChanged and the destination page's reinsertion position.
        this.tabControl.TabPages.Clear();

        this.AddPage(new Editors.ProfileEditors.CopyModeEditor());
        this.AddPage(new Editors.ProfileEditors.SourceEditor());
        this.AddPage(new Editors.ProfileEditors.DestinationEditor());
        this.AddPage(new Editors.ProfileEditors.SourceFilesEditor());
        this.AddPage(new Editors.ProfileEditors.AdvancedCopyModeEditor());
        this.AddPage(new Editors.ProfileEditors.ScheduleEditor());
        this.AddPage(new Editors.ProfileEditors.GeneralProfileEditor());

        this.UpdateDestinationPageVisibility();

        // Calls the Selected handler directly so the first page is activated and the buttons are
        // set up for index 0.
        this.tabControl_Selected(this.tabControl,
          new System.Windows.Forms.TabControlEventArgs(
            this.tabControl.TabPages[0],
            0,
            System.Windows.Forms.TabControlAction.Selected));
      }

      base.OnShown(e);
    }


    /// <summary>
    /// Validation runs against the working copy whatever args is; the first invalid page is
    /// selected and nothing is applied. An unsafe status only shows a warning and returns false.
    /// Otherwise each page still in the tab control writes into args while updates are locked.
    /// </summary>
    private bool ApplyChanges(Profile args)
    {
      bool result = false;
      bool valid = true;

      for (int i = 0; i < this.tabControl.TabPages.Count; i++)
      {
        if (!this.Validate(i))
        {
          valid = false;
          this.tabControl.SelectedIndex = i;
          break;
        }
      }

      if (valid)
      {
        if (Profile.UnsafeStatus(args.Status))
        {
          MessageWindow.Show(
            "Danger: This profile contains potentially unsafe actions. Please review all advanced options before saving",
            "Unsafe profile detected",
            System.Windows.Forms.Application.ProductName,
            System.Windows.Forms.MessageBoxButtons.OK,
            System.Windows.Forms.MessageBoxIcon.Warning);
        }
        else
        {
          base.BeginAction();

          using (IDeferredObservable observer = args.LockUpdates())
          {
            args.Status = ProfileStatus.None;

            foreach (System.Windows.Forms.TabPage tabPage in this.tabControl.TabPages)
            {
              ((IProfileEditorControl)tabPage.Controls[0]).OnApply(args);
            }
          }

          base.EndAction();
          result = true;
        }
      }

      return result;
    }


    private void btnGoBack_Click(object sender, System.EventArgs e)
    {
      // Same single-pass loop as MoveNext, selecting the previous tab unless already on the first.
      for (int i = this.tabControl.SelectedIndex - 1; i >= 0; i--)
      {
        this.tabControl.SelectedIndex = i;
        break;
      }
    }


    private void btnCancel_Click(object sender, System.EventArgs e)
    {
      this.DialogResult = System.Windows.Forms.DialogResult.Cancel;
      this.Close();
    }


    private void btnGoForward_Click(object sender, System.EventArgs e)
    {
      // With seven tabs, indexes 0 to 5 step forward; on index 6 the dialog closes with OK only if
      // ApplyChanges succeeds.
      if (this.tabControl.SelectedIndex + 1 < this.tabControl.TabPages.Count)
      {
        this.tabControl.SelectedIndex = this.tabControl.SelectedIndex + 1;
      }
      else
      {
        if (this.ApplyChanges(_sourceProfile))
        {
          this.DialogResult = System.Windows.Forms.DialogResult.OK;
          this.Close();
        }
      }
    }


    private void btnPreview_Click(object sender, System.EventArgs e)
    {
      // The pages' changes go into this fresh clone, so previewing alters neither the source nor
      // the working copy.
      Profile clone = _sourceProfile.Clone();
      clone.Status = ProfileStatus.None;

      if (this.ApplyChanges(clone))
      {
        using (var dialog = new Editors.PreviewProfileForm(clone))
        {
          dialog.Run();
        }
      }
    }


    private void helpButton_Click(object sender, System.EventArgs e)
    {
      this.helpButton.HelpTopic = ((IProfileEditorControl)this.tabControl.SelectedTab.Controls[0]).HelpTopic;
    }


    /// <summary>
    /// When active and missing from the tab control, the page is inserted at its cache index; the
    /// destination page, third in _pages, goes back at index 2.
    /// </summary>
    private void CheckCachedPages<T0>(bool active)
      where T0 : IProfileEditorControl
    {
      System.Windows.Forms.TabPage page = this.RetrieveProfilePage<T0>(out int index);
      System.Windows.Forms.TabControl.TabPageCollection test = this.tabControl.TabPages;
      if (!active)
      {
        this.tabControl.HideTabPage(page);
      }
      else
      {
        if (!test.Contains(page))
        {
          this.tabControl.InsertTabPage(index, page);
        }
      }
    }


    /// <summary>
    /// Searches _pages rather than the tab control so hidden pages are found; returns null and
    /// index -1 if no editor is a T0.
    /// </summary>
    private System.Windows.Forms.TabPage RetrieveProfilePage<T0>(out int pageIndex)
      where T0 : IProfileEditorControl
    {
      System.Windows.Forms.TabPage result = null;

      pageIndex = -1;

      for (int i = 0; i < _pages.Count; i++)
      {
        System.Windows.Forms.TabPage page = _pages[i];

        if (page.Controls[0] is T0)
        {
          pageIndex = i;
          result = page;
          break;
        }
      }

      return result;
    }


    private void AddPage(IProfileEditorControl editor)
    {
      System.Windows.Forms.TabPage page;
      System.Windows.Forms.Control control;

      // Each page hosts one control, the editor; every cast of Controls[0] to
      // IProfileEditorControl here relies on that.
      page = new System.Windows.Forms.TabPage
      {
        Text = editor.DisplayName,
        UseVisualStyleBackColor = true,
        Padding = new System.Windows.Forms.Padding(9)
      };

      control = (System.Windows.Forms.Control)editor;
      page.Controls.Add(control);
      this.tabControl.TabPages.Add(page);

      control.Bounds = page.ClientRectangle;
      control.Dock = System.Windows.Forms.DockStyle.Fill;

      // Loads from the working copy, so _profile must be set before any AddPage call.
      editor.OnLoad(_profile);

      _pages.Add(page);
    }


    /// <summary>
    /// Updates the visibility of destination page.
    /// </summary>
    private void UpdateDestinationPageVisibility()
    {
      CopyMode mode = _profile.CopyMode;

      // The destination page is shown for every copy mode except Move.
      this.CheckCachedPages<Editors.ProfileEditors.DestinationEditor>(mode != CopyMode.Move);
    }


    private void tabControl_Selected(object sender, System.Windows.Forms.TabControlEventArgs e)
    {
      IProfileEditorControl editor = (IProfileEditorControl)e.TabPage.Controls[0];
      Profile temp = _profile;

      editor.OnActivate(temp);

      this.btnGoBack.Enabled = this.tabControl.SelectedIndex > 0;
      // On the last tab the forward button becomes the save button, matching btnGoForward_Click.
      this.btnGoForward.Text = this.tabControl.SelectedIndex == (this.tabControl.TabPages.Count - 1)
        ? "Save profile"
        : "Go forward";
    }


    private void tabControl_Selecting(object sender, System.Windows.Forms.TabControlCancelEventArgs e)
    {
      int indexTo = e.TabPageIndex;
      int indexFrom = this.tabControl.PreviousTabPageIndex;

      // -1: no page is being left (the first page is being added)
      if (indexFrom != -1 && indexTo > indexFrom)
      {
        // Only forward moves require the page being left to be valid; moving back is always
        // allowed.
        e.Cancel = !this.Validate(this.tabControl.PreviousTabPageIndex);
      }

      // The page being left writes into the working copy on every allowed change, so the next
      // page's OnActivate sees its values.
      if (!e.Cancel && indexFrom != -1)
      {
        ((IProfileEditorControl)this.tabControl.PreviousTabPage.Controls[0]).OnApply(_profile);
      }
    }


    private bool Validate(int tabPageIndex)
    {
      return ((IProfileEditorControl)this.tabControl.TabPages[tabPageIndex].Controls[0]).Validate(_profile);
    }


    private void ProfilePropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
    {
      bool destination = e.PropertyName == Profile.CopyModePropertyName;

      if (destination)
      {
        this.UpdateDestinationPageVisibility();

        // After a copy mode change the second tab, the source page in OnShown's order, is
        // selected.
        this.tabControl.SelectedIndex = 1;
      }
    }


    /// <summary>
    /// Releases the unmanaged resources used by the System.Windows.Forms.Form and optionally releases the managed resources.
    /// </summary>
    /// <param name="disposing">
    /// true to release both managed and unmanaged resources; false to release only unmanaged resources.
    /// </param>
    protected override void Dispose(bool disposing)
    {
      if (disposing && (this.components != null))
      {
        this.components.Dispose();
      }
      base.Dispose(disposing);
    }

    #endregion

    #region Windows Form Designer generated code

    private System.ComponentModel.IContainer components;

    /// <summary>
    /// Its Selecting and Selected events are wired to the handlers above in InitializeComponent.
    /// </summary>
    private Cyotek.Windows.Forms.TabControl tabControl;

    private Cyotek.Windows.Forms.HelpButton helpButton;

    private System.Windows.Forms.Button btnGoBack;

    private System.Windows.Forms.Button btnGoForward;

    private System.Windows.Forms.Button btnCancel;

    /// <summary>
    /// A link label rather than a button; its Click opens the preview.
    /// </summary>
    private Cyotek.Windows.Forms.LinkLabel btnPreview;


    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      this.tabControl = new Cyotek.Windows.Forms.TabControl();
      this.helpButton = new Cyotek.Windows.Forms.HelpButton();
      this.btnGoBack = new System.Windows.Forms.Button();
      this.btnGoForward = new System.Windows.Forms.Button();
      this.btnCancel = new System.Windows.Forms.Button();
      this.btnPreview = new Cyotek.Windows.Forms.LinkLabel();
      this.SuspendLayout();
      //
      // tabControl
      //
      this.tabControl.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom |
        System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
      this.tabControl.Location = new System.Drawing.Point(12, 13);
      this.tabControl.Name = "tabControl";
      this.tabControl.SelectedIndex = 0;
      this.tabControl.Size = new System.Drawing.Size(637, 401);
      this.tabControl.TabIndex = 0;
      this.tabControl.Selecting += new System.Windows.Forms.TabControlCancelEventHandler(this.tabControl_Selecting);
      this.tabControl.Selected += new System.Windows.Forms.TabControlEventHandler(this.tabControl_Selected);
      //
      // helpButton
      //
      this.helpButton.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
      this.helpButton.HelpTopic = null;
      this.helpButton.Location = new System.Drawing.Point(331, 419);
      this.helpButton.Name = "helpButton";
      this.helpButton.Size = new System.Drawing.Size(75, 23);
      this.helpButton.TabIndex = 2;
      this.helpButton.Text = "Help";
      this.helpButton.UseVisualStyleBackColor = true;
      this.helpButton.Click += new System.EventHandler(this.helpButton_Click);
      //
      // btnGoBack
      //
      this.btnGoBack.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
      this.btnGoBack.Location = new System.Drawing.Point(412, 419);
      this.btnGoBack.Name = "btnGoBack";
      this.btnGoBack.Size = new System.Drawing.Size(75, 23);
      this.btnGoBack.TabIndex = 3;
      this.btnGoBack.Text = "Go &back";
      this.btnGoBack.UseVisualStyleBackColor = true;
      this.btnGoBack.Click += new System.EventHandler(this.btnGoBack_Click);
      //
      // btnGoForward
      //
      this.btnGoForward.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
      this.btnGoForward.Location = new System.Drawing.Point(493, 419);
      this.btnGoForward.Name = "btnGoForward";
      this.btnGoForward.Size = new System.Drawing.Size(75, 23);
      this.btnGoForward.TabIndex = 4;
      this.btnGoForward.Text = "&Go forward";
      this.btnGoForward.UseVisualStyleBackColor = true;
      this.btnGoForward.Click += new System.EventHandler(this.btnGoForward_Click);
      //
      // btnCancel
      //
      this.btnCancel.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
      this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
      this.btnCancel.Location = new System.Drawing.Point(574, 419);
      this.btnCancel.Name = "btnCancel";
      this.btnCancel.Size = new System.Drawing.Size(75, 23);
      this.btnCancel.TabIndex = 5;
      this.btnCancel.Text = "&Cancel";
      this.btnCancel.UseVisualStyleBackColor = true;
      this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
      //
      // btnPreview
      //
      this.btnPreview.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
      this.btnPreview.Location = new System.Drawing.Point(12, 428);
      this.btnPreview.Name = "btnPreview";
      this.btnPreview.Size = new System.Drawing.Size(89, 14);
      this.btnPreview.TabIndex = 1;
      this.btnPreview.Text = "Preview";
      this.btnPreview.Click += new System.EventHandler(this.btnPreview_Click);
      //
      // ProfileEditorDialog
      //
      this.AcceptButton = this.btnGoForward;
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.CancelButton = this.btnCancel;
      this.ClientSize = new System.Drawing.Size(661, 454);
      this.Controls.Add(this.btnPreview);
      this.Controls.Add(this.btnCancel);
      this.Controls.Add(this.btnGoForward);
      this.Controls.Add(this.btnGoBack);
      this.Controls.Add(this.helpButton);
      this.Controls.Add(this.tabControl);
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Sizable;
      this.HelpButton = true;
      this.Name = "ProfileEditorForm";
      this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Show;
      this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
      this.Text = "Profile Editor";
      this.ResumeLayout(false);
      this.PerformLayout();
    }

    #endregion
  }
}
