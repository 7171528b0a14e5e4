/*
 * A node in the options tree, identified by a Guid. It has properties, groups and subcategories
 * beneath it, a settable parent above it, and help links from IHelpLink.
 */
using System;

namespace Cyotek.ApplicationServices
{
  public interface IPropertyCategory : IHelpLink
  {
    #region  Properties

    Guid Id { get; }

    System.Drawing.Image LargeImage { get; }

    string Name { get; }

    IPropertyCategory Parent { get; set; }

    IPropertyCollection Properties { get; }

    IPropertyGroupCollection PropertyGroups { get; }

    IPropertyCategoryCollection SubCategories { get; }

    string Text { get; set; }
    #endregion
  }
}
