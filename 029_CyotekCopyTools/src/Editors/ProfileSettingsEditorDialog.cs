/*
 * Edits settings shared by a group of profiles at once: copy flags, copy mode and whether to run
 * at startup or shut down. Flags are shown as list items whose state image is 0 (unchecked), 1
 * (checked) or 2 (mixed). Assigning Profiles sets each item's starting state, and clicks or the
 * space key cycle those states. On OK, each profile receives only the settings the user set: flags
 * only if any were cycled, the mode only if one was picked, and each schedule option only if its
 * checkbox is not indeterminate.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;
using Cyotek.Collections;
using Cyotek.CopyTools.Editors.Schedule;
using Cyotek.Windows.Forms;

namespace Cyotek.CopyTools.Editors
{
  public class ProfileSettingsEditorDialog : Dialog
  {
    #region Member

    /// <summary>
    /// Never null once Profiles has been assigned, because a null value is replaced with an empty
    /// array.
    /// </summary>
    private Profile[] _profiles;

    /// <summary>
    /// Flags held by at least one profile; CycleFlagState offers the mixed state only for these.
    /// </summary>
    private List<CopyFlags> _selectedFlags;

    private Button _cancelButton;

    private IContainer _components;

    private CopyFlagsListView _flagsListView;

    private Cyotek.Windows.Forms.TabControl _tabControl1;

    private TabPage _tabPage1;

    private TabPage _tabPage2;

    private CopyModeComboBox _copyModeComboBox;

    private Label _label1;

    private Label _label2;

    private TabPage _scheduledExecutionTabPage;

    private Cyotek.Windows.Forms.GroupBox _groupBox1;

    private CheckBox _runAtShutDownCheckBox;

    private CheckBox _runAtStartupCheckBox;

    private Button _okButton;

    /// <summary>
    /// Set by CycleFlagState; while false, OK leaves every profile's CopyFlags untouched.
    /// </summary>
    private bool _flagsModified;

    #endregion

    #region Constructors

    public ProfileSettingsEditorDialog()
    {
      this.InitializeComponent();
    }

    public ProfileSettingsEditorDialog(Profile[] profiles)
      : this()
    {
      // Built-in checkboxes are turned off so the custom three-image list can show the mixed
      // state.
      _flagsListView.CheckBoxes = false;
      _flagsListView.StateImageList = this.CreateCheckBoxImageList();
      this.Profiles = profiles;
    }

    #endregion

    #region Instance Methods

    private ImageList CreateCheckBoxImageList()
    {
      Size size = SystemInformation.MenuCheckSize;

      // The order of the images fixes the indices 0 unchecked, 1 checked and 2 mixed, which the
      // rest of the dialog relies on.
      return new ImageList
      {
        ColorDepth = ColorDepth.Depth32Bit,
        ImageSize = size,
        Images =
        {
          this.CreateCheckBoxImage(size, CheckBoxState.UncheckedNormal),
          this.CreateCheckBoxImage(size, CheckBoxState.CheckedNormal),
          this.CreateCheckBoxImage(size, CheckBoxState.MixedNormal)
        }
      };
    }

    private Bitmap CreateCheckBoxImage(Size size,
                                       CheckBoxState clickBoxState)
    {
      Bitmap result;

      result = new Bitmap(size.Width, size.Height, PixelFormat.Format32bppArgb);

      using (Graphics g = Graphics.FromImage(result))
      {
        // Fills the bitmap with the window colour before drawing, so the checkbox is drawn over
        // the list's background.
        g.Clear(SystemColors.Window);
        CheckBoxRenderer.DrawCheckBox(g, Point.Empty, clickBoxState);
      }

      return result;
    }

    #endregion

    #region Properties

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public Profile[] Profiles
    {
      get
      {
        return _profiles;
      }
      set
      {
        _profiles = value ?? EmptyArray<Profile>.Empty;

        _selectedFlags = new List<CopyFlags>();

        foreach (ListViewItem item in _flagsListView.Items)
        {
          CopyFlags flag;
          int index;

          flag = (CopyFlags)item.Tag;
          index = 0;

          // An item becomes mixed if any profile has the flag, otherwise unchecked; with profiles
          // holding A and A|B, A and B start at 2 and any other flag at 0.
          for (int i = 0; i < _profiles.Length; i++)
          {
            if ((_profiles[i].CopyFlags & flag) == flag)
            {
              _selectedFlags.Add(flag);
              index = 2;
              break;
            }
          }

          item.StateImageIndex = index;
        }
      }
    }

    #endregion

    #region Event Handlers

    private void CancelButtonClickHandler(object sender,
                                          EventArgs e)
    {
      this.DialogResult = DialogResult.Cancel;
      this.Close();
    }

    private void OkButtonClickHandler(object sender,
                                      EventArgs e)
    {
      this.BeginAction();

      for (int i = 0; i < _profiles.Length; i++)
      {
        Profile profile;

        profile = _profiles[i];

        // Each profile's changes are made inside its own LockUpdates scope, which is disposed
        // before the next profile is handled.
        using (IDeferredObservable observable = profile.LockUpdates())
        {
          if (_flagsModified)
          {
            CopyFlags newFlags;

            newFlags = profile.CopyFlags;

            foreach (ListViewItem item in _flagsListView.Items)
            {
              CopyFlags currentFlag;

              currentFlag = (CopyFlags)item.Tag;

              // State 2 leaves each profile's own bit as it was; for example, a profile with A
              // keeps A when A is mixed and loses it when A is unchecked.
              if (item.StateImageIndex == 0 && (newFlags & currentFlag) != 0)
              {
                newFlags &= ~currentFlag;
              }
              else if (item.StateImageIndex == 1 && (newFlags & currentFlag) == 0)
              {
                newFlags |= currentFlag;
              }
            }

            profile.CopyFlags = newFlags;
          }

          // An index of -1 means no mode was chosen, so each profile keeps its own mode.
          if (_copyModeComboBox.SelectedIndex != -1)
          {
            profile.CopyMode = _copyModeComboBox.CopyMode;
          }

          // Both checkboxes start indeterminate, which means "leave each profile as it is".
          if (_runAtStartupCheckBox.CheckState != CheckState.Indeterminate)
          {
            profile.Schedule.RunAtStartup = _runAtStartupCheckBox.Checked;
          }

          if (_runAtShutDownCheckBox.CheckState != CheckState.Indeterminate)
          {
            profile.Schedule.RunAtShutDown = _runAtShutDownCheckBox.Checked;
          }
        }
      }

      this.EndAction();

      this.DialogResult = DialogResult.OK;
      this.Close();
    }

    private void FlagsListViewKeyPressHandler(object sender,
                                              KeyPressEventArgs e)
    {
      if (e.KeyChar == ' ')
      {
        // The space key cycles every selected item, each one advancing from its own current state.
        foreach (ListViewItem item in _flagsListView.SelectedItems)
        {
          this.CycleFlagState(item);
        }
      }
    }

    private void CycleFlagState(ListViewItem item)
    {
      CopyFlags flag;
      int newState;

      flag = (CopyFlags)item.Tag;
      newState = item.StateImageIndex + 1;

      // Cycles 0→1→2→0, but skips mixed for flags no profile had: such a flag goes 0→1→0.
      if ((newState > 1 && !_selectedFlags.Contains(flag)) || newState > 2)
      {
        newState = 0;
      }

      item.StateImageIndex = newState;
      _flagsModified = true;
    }

    private void FlagsListViewMouseClickHandler(object sender,
                                                MouseEventArgs e)
    {
      ListViewHitTestInfo info;

      info = _flagsListView.HitTest(e.Location);

      // Only clicks on the state image change the state; clicks on the item text just select it.
      if (info.Location.Equals(ListViewHitTestLocations.StateImage))
      {
        this.CycleFlagState(info.Item);
      }
    }

    #endregion

    #region Overridden Methods

    protected override void Dispose(bool disposing)
    {
      if (disposing && (_components != null))
      {
        _components.Dispose();
      }

      base.Dispose(disposing);
    }

    private void InitializeComponent()
    {
      ComponentResourceManager resources = new ComponentResourceManager(typeof(ProfileSettingsEditorDialog));

      _label1 = new Label();
      _cancelButton = new Button();
      _okButton = new Button();
      _flagsListView = new CopyFlagsListView();
      _tabControl1 = new Cyotek.Windows.Forms.TabControl();
      _tabPage1 = new TabPage();
      _tabPage2 = new TabPage();
      _copyModeComboBox = new CopyModeComboBox();
      _label2 = new Label();
      _scheduledExecutionTabPage = new TabPage();
      _groupBox1 = new Cyotek.Windows.Forms.GroupBox();
      _runAtShutDownCheckBox = new CheckBox();
      _runAtStartupCheckBox = new CheckBox();
      _tabControl1.SuspendLayout();
      _tabPage1.SuspendLayout();
      _tabPage2.SuspendLayout();
      _scheduledExecutionTabPage.SuspendLayout();
      _groupBox1.SuspendLayout();
      this.SuspendLayout();
      // 
      // _label1
      // 
      _label1.AutoSize = true;
      _label1.Location = new Point(9, 9);
      _label1.Name = "_label2";
      _label1.Size = new Size(238, 13);
      _label1.TabIndex = 0;
      _label1.Text = "Copy behaviours. Click the state image to change.";
      // 
      // _cancelButton
      // 
      _cancelButton.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Right)));
      _cancelButton.DialogResult = DialogResult.Cancel;
      _cancelButton.Location = new Point(377, 435);
      _cancelButton.Name = "_cancelButton";
      _cancelButton.Size = new Size(75, 23);
      _cancelButton.TabIndex = 2;
      _cancelButton.Text = "Cancel";
      _cancelButton.UseVisualStyleBackColor = true;
      _cancelButton.Click += this.CancelButtonClickHandler;
      // 
      // _okButton
      // 
      _okButton.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Right)));
      _okButton.Location = new Point(296, 435);
      _okButton.Name = "_okButton";
      _okButton.Size = new Size(75, 23);
      _okButton.TabIndex = 1;
      _okButton.Text = "OK";
      _okButton.UseVisualStyleBackColor = true;
      _okButton.Click += this.OkButtonClickHandler;
      // 
      // _flagsListView
      // 
      _flagsListView.Anchor = ((AnchorStyles)((((AnchorStyles.Top | AnchorStyles.Bottom)
                  | AnchorStyles.Left)
                  | AnchorStyles.Right)));
      _flagsListView.CheckBoxes = true;
      _flagsListView.HeaderStyle = ColumnHeaderStyle.None;
      _flagsListView.HideSelection = false;
      _flagsListView.Location = new Point(12, 25);
      _flagsListView.Name = "_flagsListView";
      _flagsListView.Size = new Size(408, 354);
      _flagsListView.TabIndex = 1;
      _flagsListView.UseCompatibleStateImageBehavior = false;
      _flagsListView.View = View.Details;
      _flagsListView.KeyPress += this.FlagsListViewKeyPressHandler;
      _flagsListView.MouseClick += this.FlagsListViewMouseClickHandler;
      // 
      // _tabControl1
      // 
      _tabControl1.Controls.Add(_tabPage1);
      _tabControl1.Controls.Add(_tabPage2);
      _tabControl1.Controls.Add(_scheduledExecutionTabPage);
      _tabControl1.Location = new Point(12, 12);
      _tabControl1.Name = "_tabControl1";
      _tabControl1.SelectedIndex = 0;
      _tabControl1.Size = new Size(440, 417);
      _tabControl1.TabIndex = 0;
      // 
      // _tabPage1
      // 
      _tabPage1.Controls.Add(_flagsListView);
      _tabPage1.Controls.Add(_label1);
      _tabPage1.Location = new Point(4, 22);
      _tabPage1.Name = "_tabPage1";
      _tabPage1.Padding = new Padding(9);
      _tabPage1.Size = new Size(432, 391);
      _tabPage1.TabIndex = 0;
      _tabPage1.Text = "Copy behaviours";
      _tabPage1.UseVisualStyleBackColor = true;
      // 
      // _tabPage2
      // 
      _tabPage2.Controls.Add(_copyModeComboBox);
      _tabPage2.Controls.Add(_label2);
      _tabPage2.Location = new Point(4, 22);
      _tabPage2.Name = "_tabPage2";
      _tabPage2.Padding = new Padding(9);
      _tabPage2.Size = new Size(432, 391);
      _tabPage2.TabIndex = 1;
      _tabPage2.Text = "Copy mode";
      _tabPage2.UseVisualStyleBackColor = true;
      // 
      // _copyModeComboBox
      // 
      _copyModeComboBox.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left)
                  | AnchorStyles.Right)));
      _copyModeComboBox.FormattingEnabled = true;
      _copyModeComboBox.Location = new Point(12, 25);
      _copyModeComboBox.Name = "_copyModeComboBox";
      _copyModeComboBox.Size = new Size(408, 42);
      _copyModeComboBox.TabIndex = 1;
      // 
      // _label2
      // 
      _label2.AutoSize = true;
      _label2.Location = new Point(12, 9);
      _label2.Name = "_label2";
      _label2.Size = new Size(234, 13);
      _label2.TabIndex = 0;
      _label2.Text = "Changes the mode all selected profiles use.";
      // 
      // _scheduledExecutionTabPage
      // 
      _scheduledExecutionTabPage.Controls.Add(_groupBox1);
      _scheduledExecutionTabPage.Location = new Point(4, 22);
      _scheduledExecutionTabPage.Name = "_scheduledExecutionTabPage";
      _scheduledExecutionTabPage.Padding = new Padding(9);
      _scheduledExecutionTabPage.Size = new Size(432, 391);
      _scheduledExecutionTabPage.TabIndex = 2;
      _scheduledExecutionTabPage.Text = "Scheduled execution";
      _scheduledExecutionTabPage.UseVisualStyleBackColor = true;
      // 
      // _groupBox1
      // 
      _groupBox1.Controls.Add(_runAtShutDownCheckBox);
      _groupBox1.Controls.Add(_runAtStartupCheckBox);
      _groupBox1.Image = ((Image)(resources.GetObject("_groupBox1.Image")));
      _groupBox1.Location = new Point(12, 12);
      _groupBox1.Name = "_groupBox1";
      _groupBox1.Size = new Size(408, 71);
      _groupBox1.TabIndex = 0;
      _groupBox1.TabStop = false;
      _groupBox1.Text = "Schedules";
      // 
      // _runAtShutDownCheckBox
      // 
      _runAtShutDownCheckBox.AutoSize = true;
      _runAtShutDownCheckBox.Checked = true;
      _runAtShutDownCheckBox.CheckState = CheckState.Indeterminate;
      _runAtShutDownCheckBox.Location = new Point(41, 42);
      _runAtShutDownCheckBox.Name = "_runAtShutDownCheckBox";
      _runAtShutDownCheckBox.Size = new Size(114, 17);
      _runAtShutDownCheckBox.TabIndex = 1;
      _runAtShutDownCheckBox.Text = "Run at shut down";
      _runAtShutDownCheckBox.UseVisualStyleBackColor = true;
      // 
      // _runAtStartupCheckBox
      // 
      _runAtStartupCheckBox.AutoSize = true;
      _runAtStartupCheckBox.Checked = true;
      _runAtStartupCheckBox.CheckState = CheckState.Indeterminate;
      _runAtStartupCheckBox.Location = new Point(41, 19);
      _runAtStartupCheckBox.Name = "_runAtStartupCheckBox";
      _runAtStartupCheckBox.Size = new Size(100, 17);
      _runAtStartupCheckBox.TabIndex = 0;
      _runAtStartupCheckBox.Text = "Run at startup";
      _runAtStartupCheckBox.UseVisualStyleBackColor = true;
      // 
      // ProfileSettingsEditorDialog
      // 
      this.AcceptButton = (IButtonControl)_okButton;
      this.AutoScaleDimensions = new SizeF(6F, 13F);
      this.CancelButton = (IButtonControl)_cancelButton;
      this.ClientSize = new Size(464, 470);
      this.Controls.Add(_tabControl1);
      this.Controls.Add(_cancelButton);
      this.Controls.Add(_okButton);
      this.Name = "ProfileSettingsEditorDialog";
      this.Text = "Edit selected profiles";
      _tabControl1.ResumeLayout(false);
      _tabPage1.ResumeLayout(false);
      _tabPage1.PerformLayout();
      _tabPage2.ResumeLayout(false);
      _tabPage2.PerformLayout();
      _scheduledExecutionTabPage.ResumeLayout(false);
      _groupBox1.ResumeLayout(false);
      _groupBox1.PerformLayout();
      this.ResumeLayout(false);
    }

    #endregion
  }
}
