/*
 * Shows packages as a list of image items sorted by display name, each keyed by its package name
 * and tagged with its package object. SetPackages creates the image list on first use, then
 * rebuilds all items between BeginUpdate and EndUpdate and selects the first one. AddPackage and
 * RemovePackage find items by that key, so adding a package that is already listed updates its
 * text and image instead of adding a second item. HostApplication must be set before any package
 * is added, because each package's enabled state comes from its package manager.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Cyotek.ApplicationServices.Windows.Forms.Properties;
using Cyotek.Drawing;
using Cyotek.Windows.Forms;

namespace Cyotek.ApplicationServices.Windows.Forms
{
  internal class PackageListBox : Cyotek.Windows.Forms.ListBox
  {
    #region Instance Fields

    /// <summary>
    /// Set only when CreateImageList builds the image list, so Dispose frees only an image list
    /// this control created; a list assigned from outside is left alone.
    /// </summary>
    private bool _mustDisposeImageList;

    private IApplication _application;

    #endregion

    #region Constructors

    public PackageListBox()
    {
      this.FullRowSelect = true;
      this.HideSelection = false;
    }

    #endregion

    #region  Properties

    [Browsable(false)]
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    public IApplication HostApplication
    {
      get { return _application; }
      set { _application = value; }
    }

    public IPackageInfo SelectedPackage
    {
      // Relies on every item being an ImageComboItem whose Tag holds the package, as AddPackage
      // creates them; gives null when nothing is selected.
      get { return this.SelectedIndex == -1 ? null : (IPackageInfo)((ImageComboItem)this.SelectedItem).Tag; }
    }

    [DefaultValue(true)]
    public override bool FullRowSelect
    {
      get { return base.FullRowSelect; }
      set { base.FullRowSelect = value; }
    }

    [DefaultValue(false)]
    public override bool HideSelection
    {
      get { return base.HideSelection; }
      set { base.HideSelection = value; }
    }

    protected override IListControlRenderer DefaultRenderer
    {
      // Each read of this property returns a new renderer instance.
      get { return new HeadedListControlRenderer(); }
    }

    #endregion

    #region Methods

    public void SetPackages(IEnumerable<IPackageInfo> packages)
    {
      // Must run before any AddPackage call, since AddPackage reads this.ImageList.Images.
      this.CreateImageList();

      this.BeginUpdate();

      this.Items.Clear();

      // Sorting fixes the order only here; later AddPackage calls append new items at the end.
      foreach (IPackageInfo item in packages.OrderBy((i) => i.DisplayName))
      {
        this.AddPackage(item);
      }

      // Guarded because setting SelectedIndex to 0 on an empty list would fail.
      if (this.Items.Count != 0)
      {
        this.SelectedIndex = 0;
      }

      this.EndUpdate();
    }

    public void RemovePackage(IPackageInfo package)
    {
      string key;
      ImageComboItem item;

      // Uses the same key that AddPackage gives items; a package that was never added is ignored.
      key = package.PackageName;
      item = this.FindItemByKey(key);

      if (item != null)
      {
        this.Items.Remove(item);
      }
    }

    public void AddPackage(IPackageInfo package)
    {
      ImageComboItem item;
      string key;
      string itemText;
      bool enabled;
      string packageIdentifier;

      packageIdentifier = package.PackageName;
      enabled = this.HostApplication.PackageManager.IsPackageEnabled(packageIdentifier);
      itemText = enabled ? package.DisplayName : string.Format("{0} (Disabled)", package.DisplayName);

      if (package.Image != null)
      {
        // Enabled and disabled copies get separate keys, e.g. a disabled package "Foo" uses
        // "Foo_disabled", which holds a grayscale image. Packages without an image share the
        // built-in "Plugin" and "PluginDisabled" images.
        key = enabled ? packageIdentifier : packageIdentifier + "_disabled";
      }
      else
      {
        key = enabled ? "Plugin" : "PluginDisabled";
      }

      // The lookup uses the package name rather than the image key, so re-adding a package updates
      // its existing item.
      item = this.FindItemByKey(packageIdentifier);
      if (item == null)
      {
        item = new ImageComboItem
        {
          Key = packageIdentifier,
          Tag = package
        };
        this.Items.Add(item);
      }

      // Each key is added only once, so an image already stored under a key is not replaced, even
      // if package.Image has changed.
      if (!this.ImageList.Images.ContainsKey(key) && package.Image != null)
      {
        if (enabled)
        {
          this.ImageList.Images.Add(key, package.Image);
        }
        else
        {
          this.ImageList.Images.Add(key, package.Image.Grayscale());
        }
      }

      // The display name, with any "(Disabled)" suffix, and the description appear on separate
      // lines.
      item.Text = itemText + Environment.NewLine + package.Description;
      item.ImageKey = key;
    }

    protected override void Dispose(bool disposing)
    {
      if (disposing && this.ImageList != null)
      {
        if (_mustDisposeImageList)
        {
          ImageList list;

          list = this.ImageList;
          // The list is detached from the control before its images and the list itself are
          // disposed.
          this.ImageList = null;

          foreach (Image image in list.Images)
          {
            image.Dispose();
          }

          list.Dispose();
        }
      }

      base.Dispose(disposing);
    }

    protected override int GetDefaultItemHeight()
    {
      // Rows are at least 32 pixels tall; e.g. a base height of 17 becomes 32.
      return Math.Max(base.GetDefaultItemHeight(), 32);
    }

    private void CreateImageList()
    {
      if (this.ImageList == null)
      {
        _mustDisposeImageList = true;

        this.ImageList = new ImageList
        {
          ColorDepth = ColorDepth.Depth32Bit,
          ImageSize = SystemInformation.SmallIconSize,
          Images =
          {
            {
              "Plugin", Resources.ImageResource4
            },
            {
              "PluginDisabled", Resources.ImageResource3
            }
          }
        };
      }
    }

    #endregion
  }
}
