// Stand-in for the outside text editor control's folding types, written from their callers: the folds are
// worked out (XML elements over several lines) but the plain text box does not draw them.

using System.Collections.Generic;
using System.IO;
using System.Xml;
using Cyotek.Windows.Forms.TextEditor.Document;

namespace Cyotek.Windows.Forms.TextEditor.Folding
{
  public class FoldMarker
  {
    #region Constructors

    public FoldMarker(int startLine, int endLine)
    {
      this.StartLine = startLine;
      this.EndLine = endLine;
    }

    #endregion

    #region Properties

    public int EndLine { get; }

    public int StartLine { get; }

    #endregion
  }

  public interface IFoldingStrategy
  {
    #region Methods

    List<FoldMarker> GenerateFoldMarkers(DefaultDocument document);

    #endregion
  }

  public class FoldingManager
  {
    #region Fields

    private readonly DefaultDocument _document;

    #endregion

    #region Constructors

    public FoldingManager(DefaultDocument document)
    {
      _document = document;
      this.FoldMarker = new List<FoldMarker>();
    }

    #endregion

    #region Properties

    public List<FoldMarker> FoldMarker { get; private set; }

    public IFoldingStrategy FoldingStrategy { get; set; }

    #endregion

    #region Methods

    public void UpdateFolds()
    {
      this.FoldMarker = this.FoldingStrategy?.GenerateFoldMarkers(_document) ?? new List<FoldMarker>();
    }

    #endregion
  }

  /// <summary>
  /// Folds each XML element that spans more than one line; text that stops being well formed ends the search.
  /// </summary>
  public class XmlFoldingStrategy : IFoldingStrategy
  {
    #region Methods

    public List<FoldMarker> GenerateFoldMarkers(DefaultDocument document)
    {
      List<FoldMarker> folds;
      Stack<int> starts;

      folds = new List<FoldMarker>();
      starts = new Stack<int>();

      try
      {
        using (XmlReader reader = XmlReader.Create(new StringReader(document.TextContent), new XmlReaderSettings { DtdProcessing = DtdProcessing.Ignore }))
        {
          IXmlLineInfo info;

          info = (IXmlLineInfo)reader;

          while (reader.Read())
          {
            if (reader.NodeType == XmlNodeType.Element && !reader.IsEmptyElement)
            {
              starts.Push(info.LineNumber - 1);
            }
            else if (reader.NodeType == XmlNodeType.EndElement && starts.Count != 0)
            {
              int start;

              start = starts.Pop();

              if (info.LineNumber - 1 > start)
              {
                folds.Add(new FoldMarker(start, info.LineNumber - 1));
              }
            }
          }
        }
      }
      catch (XmlException)
      {
        // the folds found before the error stay
      }

      return folds;
    }

    #endregion
  }
}
