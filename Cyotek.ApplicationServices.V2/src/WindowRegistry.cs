/*
 * Registers tool window types under the Guid in their WindowTypeAttribute and keeps their
 * definitions in a cache as NBT tag compounds. A registration is built from a type and its key and
 * then passed to WindowComponentExtensions.ApplyMetaData. StoreCacheItem writes six named entries
 * and RestoreCacheItem reads the same names back, so both must change together.
 */
using System;
using System.Drawing;
using Cyotek.Data.Nbt;

namespace Cyotek.ApplicationServices
{
  public interface IWindowDefinition : IVisualComponentDefinition<Guid>
  {
  }

  public interface IWindowRegistry : IComponentRegistry<Guid, IWindowDefinition>
  {
  }

  public class WindowDefinition : ComponentDefinition<Guid>, IWindowDefinition
  {
    #region Properties

    public string Description { get; set; }

    public Icon Icon { get; set; }

    public string Name { get; set; }

    public string Title { get; set; }

    #endregion
  }

  /// <summary>
  /// Registry of the tool window types, keyed by the Guid of their <see cref="WindowTypeAttribute"/>.
  /// </summary>
  public class WindowRegistry : ComponentRegistry<IWindow, Guid, IWindowDefinition>, IWindowRegistry
  {
    #region Constructors

    public WindowRegistry(IApplication application)
      : base(application, "Windows")
    {
    }

    #endregion

    #region Methods

    protected override IWindowDefinition CreateRegistration(Type type, Guid key)
    {
      WindowDefinition definition;

      definition = new WindowDefinition
      {
        Type = type,
        TypeId = key
      };

      WindowComponentExtensions.ApplyMetaData(definition);

      return definition;
    }

    protected override Guid GetTypeIdentifier(Type type)
    {
      object[] attributes;

      // Only an attribute declared on the type itself counts, since inherit is false. A type
      // without one gets an ArgumentException, and a Value that is not Guid text makes the Guid
      // constructor throw.
      attributes = type.GetCustomAttributes(typeof(WindowTypeAttribute), false);

      if (attributes.Length == 0)
      {
        throw new ArgumentException("Type does not have a WindowType attribute.", nameof(type));
      }

      return new Guid(((WindowTypeAttribute)attributes[0]).Value);
    }

    protected override IWindowDefinition RestoreCacheItem(object tag)
    {
      TagCompound tagCompound;

      // The tag must be the compound that StoreCacheItem filled; any other object fails this cast.
      tagCompound = (TagCompound)tag;

      return new WindowDefinition
      {
        TypeId = tagCompound.GetGuidValue("TypeId"),
        Type = Type.GetType(tagCompound.GetStringValue("TypeName")),
        Name = tagCompound.GetStringValue("Name"),
        Title = tagCompound.GetStringValue("Title"),
        Description = tagCompound.GetStringValue("Description"),
        Icon = ServiceHelpers.GetIcon(tagCompound.GetByteArrayValue("Icon"))
      };
    }

    protected override void StoreCacheItem(IWindowDefinition item, object tag)
    {
      TagCompound tagCompound;

      tagCompound = (TagCompound)tag;
      tagCompound.Value.Add("TypeId", item.TypeId);
      // The assembly-qualified name lets Type.GetType resolve the type outside this assembly; when
      // it cannot be resolved, Type is restored as null rather than throwing.
      tagCompound.Value.Add("TypeName", item.Type.AssemblyQualifiedName);
      tagCompound.Value.Add("Name", item.Name);
      tagCompound.Value.Add("Title", item.Title);
      tagCompound.Value.Add("Description", item.Description);
      // No icon gives null bytes, and GetIcon turns null or empty bytes back into no icon.
      tagCompound.Value.Add("Icon", ServiceHelpers.GetIconData(item.Icon));
    }

    #endregion
  }
}
