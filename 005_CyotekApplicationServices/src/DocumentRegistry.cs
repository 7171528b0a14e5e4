/*
 * Keeps the document types an application knows about, keyed by Guid, by overriding hooks of a
 * generic component registry. A type's Guid comes from its DocumentTypeAttribute, and its
 * definition is built from that attribute, an optional designer attribute and the metadata applied
 * by WindowComponentExtensions. Definitions are written to and read back from NBT TagCompound tags
 * field by field, so the store and restore methods must use the same resource keys. The extra
 * Register overload sets a description and icon on top of the base registration.
 */
namespace Cyotek.ApplicationServices
{
  #region Using Directives

  using System;
  using System.ComponentModel;
  using System.Drawing;

  using static Cyotek.CustomAttributeProviderExtensions;
  using Cyotek.Data.Nbt;

  #endregion

  /// <summary>
  /// Stores registration information for available Document types
  /// </summary>
  public class DocumentRegistry : ComponentRegistry<IDocument, Guid, IDocumentDefinition>, IDocumentRegistry
  {
    #region Constructors

    /// <summary>
    /// Initializes a new instance of the <see cref="DocumentRegistry"/> class.
    /// </summary>
    /// <param name="application">The application.</param>
    public DocumentRegistry(IApplication application)
      : base(application, Resources.FileNameRegistry)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="DocumentRegistry"/> class.
    /// </summary>
    protected DocumentRegistry()
    {
    }

    #endregion

    #region Methods

    /// <summary>
    /// Registers the specified document type.
    /// </summary>
    /// <param name="type">The document type.</param>
    /// <param name="typeId">The document type identifier.</param>
    /// <param name="description">The description.</param>
    /// <param name="icon">The icon.</param>
    public IDocumentDefinition Register(Type type, Guid typeId, string description, Icon icon)
    {
      IDocumentDefinition definition;

      // The base Register returns the definition, which is then given the caller's description and
      // icon.
      definition = this.Register(type, typeId);
      definition.Description = description;
      definition.Icon = icon;

      return definition;
    }

    #endregion

    protected override IDocumentDefinition CreateRegistration(Type type, Guid key)
    {
      DocumentDefinition definition;
      DocumentTypeAttribute documentTypeAttribute;
      NewDocumentDesignerAttribute newDocumentDesignerAttribute;

      // The designer attribute may be absent and then yields a null type name, but the document
      // type attribute is read with no null check, so the type is expected to carry it.
      documentTypeAttribute = type.GetAttribute<DocumentTypeAttribute>();
      newDocumentDesignerAttribute = type.GetAttribute<NewDocumentDesignerAttribute>();

      definition = new DocumentDefinition
      {
        Type = type,
        TypeId = key,
        UserCreatable = documentTypeAttribute.UserCreatable,
        NewDocumentDesignerTypeName = newDocumentDesignerAttribute != null ? newDocumentDesignerAttribute.TypeName : null
      };

      WindowComponentExtensions.ApplyMetaData(definition);

      return definition;
    }

    protected override Guid GetTypeIdentifier(Type type)
    {
      object[] attributes;

      // Passing false means only an attribute declared on the type itself counts, not one
      // inherited from a base class.
      attributes = type.GetCustomAttributes(typeof(DocumentTypeAttribute), false);

      if (attributes.Length == 0)
      {
        throw new ArgumentException(Resources.MissingDocumentTypeException, nameof(type));
      }

      // The attribute's string value is parsed as a Guid; a value that is not a valid Guid makes
      // the Guid constructor throw a FormatException.
      return new Guid(((DocumentTypeAttribute)attributes[0]).Value);
    }

    protected override IDocumentDefinition RestoreCacheItem(object tag)
    {
      TagCompound tagCompound;

      // The tag must be a TagCompound; any other object makes this cast throw.
      tagCompound = (TagCompound)tag;

      // Type.GetType returns null when the stored assembly-qualified name can't be resolved, and
      // DocumentCollection.Create checks for that null Type and throws KeyNotFoundException.
      return new DocumentDefinition
      {
        TypeId = tagCompound.GetGuidValue(Resources.NbtTypeID),
        Type = Type.GetType(tagCompound.GetStringValue(Resources.NbtTypeName)),
        Name = tagCompound.GetStringValue(Resources.NbtName),
        Title = tagCompound.GetStringValue(Resources.NbtTitle),
        Description = tagCompound.GetStringValue(Resources.NbtDescription),
        Icon = ServiceHelpers.GetIcon(tagCompound.GetByteArrayValue(Resources.NbtIcon)),
        UserCreatable = tagCompound.GetBooleanValue(Resources.NbtUserCreatable),
        NewDocumentDesignerTypeName = tagCompound.GetStringValue(Resources.NbtNewDocumentDesignerTypeName)
      };
    }

    protected override void StoreCacheItem(IDocumentDefinition item, object tag)
    {
      TagCompound tagCompound;

      tagCompound = (TagCompound)tag;

      tagCompound.Value.Add(Resources.NbtTypeID, item.TypeId);
      // Stores the assembly-qualified name so Type.GetType can load the type again on restore.
      tagCompound.Value.Add(Resources.NbtTypeName, item.Type.AssemblyQualifiedName);
      tagCompound.Value.Add(Resources.NbtName, item.Name);
      tagCompound.Value.Add(Resources.NbtTitle, item.Title);
      tagCompound.Value.Add(Resources.NbtDescription, item.Description);
      // The icon is saved as a byte array and turned back into an Icon by ServiceHelpers.GetIcon
      // when restored.
      tagCompound.Value.Add(Resources.NbtIcon, ServiceHelpers.GetIconData(item.Icon));
      tagCompound.Value.Add(Resources.NbtUserCreatable, item.UserCreatable);
      tagCompound.Value.Add(Resources.NbtNewDocumentDesignerTypeName, item.NewDocumentDesignerTypeName);
    }

    #region IDocumentRegistry Interface

    /// <summary>
    /// The interface indexer forwards to the class's own indexer.
    /// </summary>
    IDocumentDefinition IComponentRegistry<Guid, IDocumentDefinition>.this[Guid key] => this[key];

    #endregion
  }
}
