using System;
using System.Linq;
using Cyotek.Drawing;
using Cyotek.GifAnimator.Windows.Forms;

namespace Cyotek.GifAnimator.ApplicationServices
{
  /// <summary>
  /// The frame strip of an animation document: the frames selected in the reel are the document's
  /// selected frames, and the focused one its selected frame.
  /// </summary>
  public class ServicesImageReel : ImageReel
  {
    #region Fields

    private IAnimationDocument _document;

    #endregion

    #region Properties

    public AnimatorApplication Application { get; set; }

    public IAnimationDocument Document
    {
      get { return _document; }
      set
      {
        _document = value;
        this.UpdateDocument();
      }
    }

    #endregion

    #region Methods

    protected override void OnSelectedFrameChanged(EventArgs e)
    {
      this.UpdateDocument();

      base.OnSelectedFrameChanged(e);
    }

    private void UpdateDocument()
    {
      if (_document != null)
      {
        if (!_document.SelectedFrames.SequenceEqual(this.SelectedFrames))
        {
          _document.SelectedFrames.Clear();

          foreach (IAnimationFrame frame in this.SelectedFrames)
          {
            _document.SelectedFrames.Add(frame);
          }
        }

        if (_document is AnimationDocument document)
        {
          document.SelectedFrame = this.SelectedFrame;
        }
      }
    }

    #endregion
  }
}
