// Collection contracts of the property system (003 names them; their definitions were not kept).
namespace Cyotek.ApplicationServices
{
  public interface IPropertyCollection : IKeyedCollection<string, IProperty>
  {
  }

  public interface IPropertyGroupCollection : IKeyedCollection<string, IPropertyGroup>
  {
  }

  public interface IPropertyCategoryCollection : IKeyedCollection<string, IPropertyCategory>
  {
  }
}
