/*
 * Describes a disposable item's display data: accelerator, name, caption, description, tooltip and
 * small and large images, all settable.
 */
namespace Cyotek.ApplicationServices
{
  using System;
  using System.Drawing;

  public interface IItem : IDisposable
  {
    #region Properties

    char Accelerator { get; set; }

    string Description { get; set; }

    Image LargeImage { get; set; }

    string Name { get; set; }

    Image SmallImage { get; set; }

    string Text { get; set; }

    string ToolTipText { get; set; }

    #endregion Properties
  }
}
