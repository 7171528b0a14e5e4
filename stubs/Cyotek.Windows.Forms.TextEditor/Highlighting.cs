// Stand-in for the outside text editor control's highlighting manager, written from its callers: it hands out
// one named strategy per language; the plain text box draws no colours.

using System;
using System.Collections.Generic;

namespace Cyotek.Windows.Forms.TextEditor.Highlighting
{
  public interface IHighlightingStrategy
  {
    #region Properties

    string Name { get; }

    #endregion
  }

  public class HighlightingManager
  {
    #region Fields

    private readonly Dictionary<string, IHighlightingStrategy> _strategies = new Dictionary<string, IHighlightingStrategy>(StringComparer.OrdinalIgnoreCase);

    #endregion

    #region Properties

    public static HighlightingManager Manager { get; } = new HighlightingManager();

    public IHighlightingStrategy DefaultHighlighting => this.FindHighlighter("Default");

    #endregion

    #region Methods

    public IHighlightingStrategy FindHighlighter(string name)
    {
      IHighlightingStrategy strategy;

      if (!_strategies.TryGetValue(name, out strategy))
      {
        strategy = new HighlightingStrategy(name);
        _strategies.Add(name, strategy);
      }

      return strategy;
    }

    #endregion

    #region Nested Types

    private sealed class HighlightingStrategy : IHighlightingStrategy
    {
      public HighlightingStrategy(string name)
      {
        this.Name = name;
      }

      public string Name { get; }
    }

    #endregion
  }
}
