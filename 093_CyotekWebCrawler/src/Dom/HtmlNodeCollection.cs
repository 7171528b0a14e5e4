/*
 * An ordered list of HtmlNode children that keeps each item's Parent and Index in step with its
 * place in the list. Inserts and removals renumber every item from the changed position to the
 * end. GetElementById searches this list and then its descendants.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Cyotek.Web.Crawler.Dom
{
  public class HtmlNodeCollection : Collection<HtmlNode>
  {
    #region Fields

    private readonly HtmlNode _parent;

    #endregion

    #region Constructors

    public HtmlNodeCollection()
    {
    }

    public HtmlNodeCollection(HtmlNode parent)
      : this()
    {
      _parent = parent;
    }

    #endregion

    #region Properties

    public HtmlNode Parent => _parent;

    #endregion

    /// <summary>
    /// Checks direct items first, then searches each item's subtree in order, so a deep match under
    /// item 0 beats a direct child of item 1. The Id comparison is ordinal and case-sensitive.
    /// </summary>
    public HtmlNode GetElementById(string id)
    {
      HtmlNode result;

      result = null;

      IList<HtmlNode> nodes = this.Items;

      for (int i = 0; i < nodes.Count; i++)
      {
        HtmlNode node;

        node = nodes[i];
        if (node != null && string.Equals(node.Id, id))
        {
          result = node;
          break;
        }
      }

      if (result == null)
      {
        for (int i1 = 0; i1 < nodes.Count; i1++)
        {
          HtmlNode node;

          node = nodes[i1];
          if (node != null)
          {
            if (node.HasChildNodes)
            {
              node = node.ChildNodes.GetElementById(id);
              if (node != null)
              {
                result = node;
                break;
              }
            }
          }
        }
      }

      return result;
    }

    #region Overrides

    protected override void InsertItem(int index, HtmlNode item)
    {
      if (item == null)
      {
        throw new ArgumentNullException(nameof(item));
      }

      // Gives the child the node that owns this collection as its parent; a collection built
      // without a parent leaves it null.
      item.Parent = this.Parent;
      base.InsertItem(index, item);
      // Inserting shifts every later item along by one, so their indexes are renumbered from the
      // insert point onward.
      this.UpdateIndexes(index);
    }

    protected override void RemoveItem(int index)
    {
      base.RemoveItem(index);
      this.UpdateIndexes(index);
    }

    protected override void SetItem(int index, HtmlNode item)
    {
      if (item == null)
      {
        throw new ArgumentNullException(nameof(item));
      }

      // A replacement shifts nothing else, so only the new item's Index needs setting.
      item.Index = index;
      base.SetItem(index, item);
    }

    #endregion

    #region Methods

    private void UpdateIndexes(int start)
    {
      IList<HtmlNode> nodes = this.Items;

      for (int i1 = start; i1 < nodes.Count; i1++)
      {
        nodes[i1].Index = i1;
      }
    }

    #endregion
  }
}
