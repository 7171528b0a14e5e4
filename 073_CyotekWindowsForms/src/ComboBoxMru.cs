/*
 * Keeps a ComboBox's items in step with a MostRecentlyUsed list: each override runs the base list
 * operation first, then applies the same change to the box. The constructor hooks DropDown and
 * LostFocus to one handler that, while AutoAdd is on, records non-empty typed text through Add,
 * then loads the stored list into the box.
 */
namespace Cyotek.Windows.Forms
{
  using System;
  using System.ComponentModel;
  using System.Windows.Forms;

  public class ComboBoxMru : MostRecentlyUsed
  {
    private bool _autoAdd;

    private ComboBox _comboBox;

    #region Public Constructors

    public ComboBoxMru(string name, ComboBox comboBox)
      : base(name)
    {
      if (comboBox == null)
      {
        throw new ArgumentException(Properties.Resources.COMBOBOX_NULL);
      }
      this._autoAdd = true;
      this._comboBox = comboBox;

      this._comboBox.LostFocus += this.ComboBox_DropDown;
      this._comboBox.DropDown += this.ComboBox_DropDown;

      this.Load();
    }

    #endregion

    #region Public Properties

    [Category("Behavior"), DefaultValue(true)]
    public bool AutoAdd
    {
      get { return _autoAdd; }
      set { _autoAdd = value; }
    }

    #endregion

    #region Public Methods

    public override bool Add(string file)
    {
      var handled = base.Add(file);

      if (handled)
      {
        // Removing an existing copy before inserting at index 0 moves a reused entry to the top
        // instead of listing it twice.
        if (_comboBox.Items.Contains(file))
        {
          _comboBox.Items.Remove(file);
        }

        _comboBox.Items.Insert(0, file);

        _comboBox.SelectedIndex = 0;
      }

      return handled;
    }

    public override void Clear()
    {
      base.Clear();

      _comboBox.Items.Clear();
    }

    public override void Load()
    {
      base.Load();

      _comboBox.BeginUpdate();
      _comboBox.Items.Clear();

      // Copies entries in index order, so list index 0 becomes the first item.
      for (var i = 0; i < this.Count; i++)
      {
        _comboBox.Items.Add(this[i]);
      }

      _comboBox.EndUpdate();
    }

    public override void Remove(string fileName)
    {
      base.Remove(fileName);

      _comboBox.Items.Remove(fileName);
    }

    #endregion

    #region Protected Methods

    protected override void Dispose(bool disposing)
    {
      // The null check lets a second Dispose skip unhooking; removing both handlers stops the box
      // calling into this object.
      if (_comboBox != null)
      {
        _comboBox.DropDown -= this.ComboBox_DropDown;

        _comboBox.LostFocus -= this.ComboBox_DropDown;

        _comboBox = null;
      }

      base.Dispose(disposing);
    }

    #endregion

    #region Event Handlers

    private void ComboBox_DropDown(object sender, EventArgs e)
    {
      if (this.AutoAdd)
      {
        var text = _comboBox.Text;

        if (!String.IsNullOrEmpty(text))
        {
          this.Add(text);
        }
      }
    }

    #endregion
  }
}
