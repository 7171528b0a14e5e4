/*
 * Draws a one-line, non-focusable summary of pending file operations. For delete, move, copy and
 * create it shows an icon and a count, plus a total size where there is one. LoadOperations
 * tallies a collection into counts and sizes and turns the labels on, while Reset zeroes
 * everything and hides them. The setters and both methods invalidate the control. OnPaint then
 * lays the four items out from the right edge leftward through RenderItem, which passes a running
 * x position from call to call.
 */
using System.Drawing;
using System.Windows.Forms;
using Cyotek.Drawing;

namespace Cyotek.CopyTools.Editors
{
  internal sealed class OperationSummaryControl : Control
  {
    #region Fields

    private int _createCount;

    /// <summary>
    /// Sizes are kept as FileSize so painting can format them with automatic units; create has no
    /// size field.
    /// </summary>
    private FileSize _deleteSize;

    private int _deleteCount;

    private int _copyCount;

    private FileSize _copySize;

    private int _moveCount;
    private FileSize _moveSize;
    /// <summary>
    /// When false, every item is drawn with empty text, leaving only the icons.
    /// </summary>
    private bool _showLabel;

    #endregion Fields

    #region Constructors

    public OperationSummaryControl()
    {
      // Double buffering and redraw on resize keep the right-aligned layout repainted whenever the
      // width changes.
      this.DoubleBuffered = true;
      this.SetStyle(ControlStyles.ResizeRedraw, true);
      this.SetStyle(ControlStyles.Selectable, false);
      // The control only displays data, so it is non-selectable and left out of the tab order by
      // default.
      this.TabStopEnabled = false;
    }

    #endregion Constructors

    #region Public Properties

    [System.ComponentModel.Category("Data")]
    [System.ComponentModel.DefaultValue(0)]
    public int CopyCount
    {
      get => this._copyCount;
      set
      {
        this._copyCount = value;
        this.Invalidate();
      }
    }

    [System.ComponentModel.Category("Data")]
    [System.ComponentModel.DefaultValue(0)]
    public int CreateCount
    {
      get => this._createCount;
      set
      {
        this._createCount = value;
        this.Invalidate();
      }
    }

    [System.ComponentModel.Category("Data")]
    [System.ComponentModel.DefaultValue(0)]
    public int DeleteCount
    {
      get => this._deleteCount;
      set
      {
        this._deleteCount = value;
        this.Invalidate();
      }
    }

    [System.ComponentModel.Category("Data")]
    [System.ComponentModel.DefaultValue(0)]
    public int MoveCount
    {
      get => this._moveCount;
      set
      {
        this._moveCount = value;
        this.Invalidate();
      }
    }

    [System.ComponentModel.Category("Appearance")]
    [System.ComponentModel.DefaultValue(false)]
    public bool ShowLabel
    {
      get => this._showLabel;
      set
      {
        this._showLabel = value;
        this.Invalidate();
      }
    }

    /// <summary>
    /// Exposes TabStop under a name whose false default matches the constructor's setting.
    /// </summary>
    [System.ComponentModel.DefaultValue(false)]
    public bool TabStopEnabled
    {
      get => this.TabStop;
      set => this.TabStop = value;
    }

    #endregion Public Properties

    #region Public Methods

    /// <summary>
    /// Totals are written straight to the fields rather than through the property setters, so the
    /// single Invalidate at the end triggers one repaint.
    /// </summary>
    public void LoadOperations(FileOperationCollection operations)
    {
      int count;
      int moveCount;
      int createCount;
      int deleteCount;
      long copySize;
      long moveSize;
      long deleteSize;

      // totals

      count = 0;
      moveCount = 0;
      createCount = 0;
      deleteCount = 0;
      copySize = 0;
      moveSize = 0;
      deleteSize = 0;

      // process

      for (int i = 0; i < operations.Count; i++)
      {
        FileOperation operation;
        Operation type;

        operation = operations[i];
        type = operation.Operation;

        // Operation types other than the four listed are ignored and add to no total.
        switch (type)
        {
          case Operation.Copy:
            count++;
            // Sizes accumulate as long: for example, copies of 1,000 and 2,500 bytes give a copy
            // size of 3,500.
            copySize += (long)operation.Size;
            break;

          case Operation.Move:
            moveCount++;
            moveSize += (long)operation.Size;
            break;

          case Operation.Create:
            createCount++;
            break;

          case Operation.Delete:
            deleteCount++;
            deleteSize += (long)operation.Size;
            break;
        }
      }

      this._copyCount = count;
      this._moveCount = moveCount;
      this._createCount = createCount;
      this._deleteCount = deleteCount;

      // totals
      this._copySize = new FileSize(copySize);
      this._moveSize = new FileSize(moveSize);
      this._deleteSize = new FileSize(deleteSize);

      // Loading always turns the labels on, overriding any earlier ShowLabel value.
      this._showLabel = true;

      // render

      this.Invalidate();
    }

    public void Reset()
    {
      this._copyCount = 0;
      this._copySize = FileSize.Empty;
      this._deleteCount = 0;
      this._deleteSize = FileSize.Empty;
      this._moveCount = 0;
      this._moveSize = FileSize.Empty;
      this._createCount = 0;
      // Reset hides the labels again, so only icons are drawn until the next load.
      this._showLabel = false;

      this.Invalidate();
    }

    #endregion Public Methods

    #region Protected Methods

    protected override void OnPaint(PaintEventArgs pe)
    {
      int right;

      base.OnPaint(pe);

      Graphics g;

      g = pe.Graphics;
      // The running right edge starts at the full client width, and each RenderItem call moves it
      // left.
      right = this.ClientSize.Width;

      using (GdiContext context = new GdiContext(g))
      {
        // Because items are drawn in this order, delete ends up rightmost and create leftmost.
        this.RenderItem(context, Icons.OperationDelete, this._deleteCount, this._deleteSize, ref right);
        this.RenderItem(context, Icons.OperationMove, this._moveCount, this._moveSize, ref right);
        this.RenderItem(context, Icons.OperationCopy, this._copyCount, this._copySize, ref right);
        // Create passes an empty size, so its label is only ever the count.
        this.RenderItem(context, Icons.OperationCreate, this._createCount, FileSize.Empty, ref right);
      }
    }

    #endregion Protected Methods

    #region Private Methods

    private void RenderItem(GdiContext context, System.Drawing.Bitmap image, int count, FileSize size, ref int right)
    {
      Font f;

      f = this.Font;

      string text;
      bool value;

      value = this._showLabel;

      if (value)
      {
        long length = (long)size;

        // The size is shown only when it is positive: four items with a nonzero total read as "4 /
        // " followed by the formatted size, while a zero total shows just "4".
        text = length > 0 ? string.Concat(count.ToString(), " / ", size.ToString(ByteUnit.Auto)) : count.ToString();
      }
      else
      {
        text = string.Empty;
      }

      Size measured;

      measured = context.MeasureText(text, f);

      int height;
      int top;

      height = this.ClientSize.Height;

      // The text is placed first at the current right edge, then the icon, then a gap. With right
      // at 200, text 40 wide and a 16-pixel icon, the text starts at 160, the icon at 141, and the
      // next item's right edge becomes 129.
      right -= measured.Width;
      // Shifting right by one halves the spare height to centre the text vertically: a height of
      // 24 and a text height of 13 give a top of 5.
      top = (height - measured.Height) >> 1;

      context.DrawString(text, f, new Rectangle(right, top, measured.Width, measured.Height), this.ForeColor, this.BackColor);

      // Three pixels separate the icon from its text.
      right -= (image.Width + 3);
      top = (height - image.Height) >> 1;

      context.Graphics.DrawImage(image, right, top, image.Width, image.Height);

      // A 12-pixel gap separates this item from the next one to its left.
      right -= 12;
    }
    #endregion Private Methods
  }
}
