/*
 * The display state shared by commands and command bar items: text, tooltip, accelerator, shortcut
 * keys, images, checked, enabled and visible flags, behavior options and a state value. Attach
 * receives a host object together with its CommandBarItemType. OnShow receives the host being
 * shown.
 */
using System;
using System.Drawing;

namespace Cyotek.ApplicationServices
{
  public interface IVisualComponent
  {
    #region  Events

    event EventHandler BehaviorOptionsChanged;

    event EventHandler CheckedChanged;

    event EventHandler EnabledChanged;

    event EventHandler StateChanged;

    event EventHandler VisibleChanged;
    #endregion

    #region  Properties

    char Accelerator { get; set; }

    VisualComponentBehavior BehaviorOptions { get; set; }

    bool Checked { get; set; }

    bool Enabled { get; set; }

    /// <summary>
    /// The large image is held only by name, while the small image has both an Image property and a
    /// name.
    /// </summary>
    string LargeImageName { get; set; }

    Keys ShortcutKeys { get; set; }

    Image SmallImage { get; set; }

    string SmallImageName { get; set; }

    VisualComponentState State { get; set; }

    object Tag { get; set; }

    string Text { get; set; }

    string ToolTipText { get; set; }

    bool Visible { get; set; }
    #endregion

    #region  Methods

    void Attach(CommandBarItemType hostType, object host);

    void OnShow(object host);
    #endregion
  }
}
