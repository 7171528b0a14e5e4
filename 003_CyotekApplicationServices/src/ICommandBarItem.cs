/*
 * One entry on a command bar. Because it is also an ICommandBarItemsHost, entries can hold entries
 * of their own and nest like submenus.
 */
using System;

namespace Cyotek.ApplicationServices
{
  public interface ICommandBarItem : IApplicationComponent, IVisualComponent, ICommandBarItemsHost
  {
    #region  Events

    event EventHandler Click;

    #endregion

    #region  Properties

    ICommand Command { get; set; }

    string Description { get; set; }

    CommandBarItemDisplayStyle DisplayStyle { get; set; }

    string GroupName { get; set; }

    string Name { get; set; }

    /// <summary>
    /// Owner uses the same type as the entry itself, which lets an entry refer to the entry above
    /// it in that nesting.
    /// </summary>
    ICommandBarItem Owner { get; set; }

    /// <summary>
    /// Type has no setter in this interface, so callers cannot change an entry's kind through it.
    /// </summary>
    CommandBarItemType Type { get; }
    #endregion
  }
}
