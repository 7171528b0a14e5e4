/*
 * A user control for editing an ordered list of quality values. The Values collection is shown as
 * strings in a list box, and the add, remove, move up and move down buttons change the collection
 * and the list box together so that their indices stay aligned. Each successful edit raises
 * CollectionChanged. Add takes either an entry picked from the combo box, which LoadComboBox
 * fills, or free text parsed by QualityValueCollection.TryParse. Setting Text shows a label above
 * the list and repositions the other controls.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Cyotek.Web.Crawler.Ui
{
  [DefaultEvent(nameof(CollectionChanged))]
  public partial class QualityValueListEditor : UserControl
  {
    #region Constants

    /// <summary>
    /// Key object for the component's Events list; the add and remove accessors and
    /// OnCollectionChanged must use this same instance to store and find handlers.
    /// </summary>
    private static readonly object EventCollectionChanged = new object();

    #endregion Constants

    #region Fields

    private QualityValueCollection _values;

    #endregion Fields

    #region Constructors

    public QualityValueListEditor()
    {
      this.InitializeComponent();
    }

    #endregion Constructors

    #region Events

    [Category("Property Changed")]
    public event EventHandler CollectionChanged
    {
      add => this.Events.AddHandler(EventCollectionChanged, value);
      remove => this.Events.RemoveHandler(EventCollectionChanged, value);
    }

    #endregion Events

    #region Properties

    [Browsable(true)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
    [EditorBrowsable(EditorBrowsableState.Always)]
    public override string Text
    {
      get => base.Text;
      set => base.Text = value;
    }

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public QualityValueCollection Values
    {
      get => _values;
      set
      {
        // Assigning a collection rebuilds the list box from it, so both start in the same order;
        // null leaves the list box empty.
        _values = value;

        this.RefreshListBox();
      }
    }

    #endregion Properties

    #region Methods

    /// <summary>
    /// The combo box is Sorted, so entries appear ordered by their ToString text (the item's Text),
    /// not by array order.
    /// </summary>
    public void LoadComboBox(QualityValueListItem[] items)
    {
      this._comboBox.BeginUpdate();
      this._comboBox.Items.Clear();
      this._comboBox.Items.AddRange(items);
      this._comboBox.EndUpdate();
    }

    protected virtual void OnCollectionChanged(EventArgs e)
    {
      EventHandler handler;

      handler = (EventHandler)this.Events[EventCollectionChanged];
      handler?.Invoke(this, e);
    }

    protected override void OnResize(System.EventArgs e)
    {
      base.OnResize(e);

      this.LayoutControls();
    }

    protected override void OnTextChanged(EventArgs e)
    {
      base.OnTextChanged(e);

      // _label is null until InitializeComponent has run, so a text change before then only
      // updates the base Text.
      if (this._label != null)
      {
        this._label.Visible = !string.IsNullOrEmpty(this.Text);
        this._label.Text = this.Text;

        this.LayoutControls();
      }
    }

    private void _addButton_Click(object sender, EventArgs e)
    {
      // A picked entry adds its Value string; otherwise the typed text is parsed and every parsed
      // value is appended.
      QualityValueListItem item = this._comboBox.SelectedItem as QualityValueListItem;

      if (item != null)
      {
        this.Values.Add(item.Value);
        this._listBox.Items.Add(item.Value);

        // Selecting the new last row raises SelectedIndexChanged, which refreshes the button
        // states.
        this._listBox.SelectedIndex = this._listBox.Items.Count - 1;
      }
      else if (QualityValueCollection.TryParse(this._comboBox.Text, out QualityValueCollection values))
      {
        foreach (QualityValue value in values)
        {
          this.Values.Add(value);
          this._listBox.Items.Add(value.ToString());
        }

        this._listBox.SelectedIndex = this._listBox.Items.Count - 1;
      }
      else
      {
        // Nothing could be added, so beep and return without raising CollectionChanged.
        System.Media.SystemSounds.Beep.Play();
        return;
      }

      this.OnCollectionChanged(EventArgs.Empty);
    }

    private void _removeButton_Click(object sender, EventArgs e)
    {
      int index;

      index = this._listBox.SelectedIndex;

      if (index != -1)
      {
        // Values and the list box are removed at the same index, since rows mirror the collection
        // one to one.
        this.Values.RemoveAt(index);
        this._listBox.Items.RemoveAt(index);

        this.OnCollectionChanged(EventArgs.Empty);
      }

      this.UpdateButtonStates();
    }

    private void _listBox_SelectedIndexChanged(object sender, EventArgs e)
    {
      this.UpdateButtonStates();
    }

    private void _moveDownButton_Click(object sender, EventArgs e)
    {
      this.MoveItem(this._listBox.SelectedIndex, 1);
    }

    private void _moveUpButton_Click(object sender, EventArgs e)
    {
      this.MoveItem(this._listBox.SelectedIndex, -1);
    }

    private void RefreshListBox()
    {
      this._listBox.BeginUpdate();
      this._listBox.Items.Clear();

      if (this.Values != null)
      {
        for (int i = 0; i < this.Values.Count; i++)
        {
          this._listBox.Items.Add(this.Values[i].ToString());
        }
      }

      this._listBox.EndUpdate();
    }

    private void LayoutControls()
    {
      try
      {
        Size p;

        p = this.ClientSize;

        // The list box starts at 0 when Text is empty; otherwise it starts below the label, plus
        // the label's bottom margin and the list box's top margin.
        int labelHeight = string.IsNullOrEmpty(this.Text) ? 0 : this._label.Bottom + this._label.Margin.Bottom + this._listBox.Margin.Top;

        this._listBox.Top = labelHeight;
        // The list box stretches down to the row holding the add button and the combo box, leaving
        // room for their margins.
        this._listBox.Height = p.Height - (labelHeight + this._addButton.Height + this._listBox.Margin.Bottom + this._addButton.Margin.Top);

        this._removeButton.Top = labelHeight;

        // The up and down buttons are stacked below the remove button, each spaced by its own
        // margins.
        this._upButton.Top = this._removeButton.Bottom + this._upButton.Margin.Bottom + this._upButton.Margin.Top;
        this._downButton.Top = this._upButton.Bottom + this._downButton.Margin.Bottom + this._downButton.Margin.Top;
      }
      catch
      {
        ;
      }
    }

    private void MoveItem(int index, int direction)
    {
      QualityValue t = default;
      // Direction is -1 or +1; for example, index 2 with direction -1 swaps items 2 and 1 and then
      // selects row 1. The move buttons are only enabled when that neighbour exists.
      int newIndex = index + direction;

      if (index != -1)
      {
        t = this.Values[index];
        this.Values[index] = this.Values[newIndex];
        this.Values[newIndex] = t;

        // Both rows are rewritten from the swapped values so that the list box text matches the
        // collection.
        this._listBox.Items[index] = this.Values[index].ToString();
        this._listBox.Items[newIndex] = this.Values[newIndex].ToString();

        this._listBox.SelectedIndex = newIndex;

        this.OnCollectionChanged(EventArgs.Empty);
      }
      else
      {
        this.UpdateButtonStates();
      }
    }

    private void UpdateButtonStates()
    {
      int index = this._listBox.SelectedIndex;
      bool isValid = index != -1;

      this._removeButton.Enabled = isValid;
      this._upButton.Enabled = isValid && index > 0;
      // With 3 items, index 0 enables remove and down only, index 2 enables remove and up only,
      // and no selection disables all three.
      this._downButton.Enabled = isValid && index < this.Values.Count - 1;
    }

    protected override void Dispose(bool disposing)
    {
      if (disposing && (this.components != null))
      {
        this.components.Dispose();
      }

      base.Dispose(disposing);
    }

    #endregion Methods

    #region Classes

    public class QualityValueListItem
    {
      #region Constructors

      public QualityValueListItem()
      {
      }

      public QualityValueListItem(string text, string value)
      {
        this._text = text;
        this._value = value;
      }

      #endregion Constructors

      #region Properties

      public string Text
      {
        get => this._text;
        set => this._text = value;
      }

      public string Value
      {
        get => this._value;
        set => this._value = value;
      }

      #endregion Properties

      #region Methods

      /// <summary>
      /// The combo box shows ToString, so the user sees Text, while Value is what gets added to the
      /// collection.
      /// </summary>
      public override string ToString()
      {
        return this._text;
      }

      #endregion Methods

      #region Fields

      private string _text;

      private string _value;

      #endregion Fields
    }

    #endregion Classes
  }
}
