/*
 * A settable description of one kind of document, keyed by Guid: name, title, description, icon,
 * whether users may create it, and the designer type to use for new documents. It only stores
 * values and checks none.
 */
using System;
using System.Drawing;

namespace Cyotek.ApplicationServices
{
  public class DocumentDefinition : ComponentDefinition<Guid>, IDocumentDefinition
  {
    #region Fields

    private string _description;

    private Icon _icon;

    private string _name;

    /// <summary>
    /// Kept as a type name string; nothing here resolves it to a type.
    /// </summary>
    private string _newDocumentDesignerTypeName;

    private string _title;

    private bool _userCreatable;

    #endregion

    #region Properties

    public string Description
    {
      get => _description;
      set => _description = value;
    }

    public Icon Icon
    {
      get => _icon;
      set => _icon = value;
    }

    public string Name
    {
      get => _name;
      set => _name = value;
    }

    public string NewDocumentDesignerTypeName
    {
      get => _newDocumentDesignerTypeName;
      set => _newDocumentDesignerTypeName = value;
    }

    public string Title
    {
      get => _title;
      set => _title = value;
    }

    public bool UserCreatable
    {
      get => _userCreatable;
      set => _userCreatable = value;
    }

    #endregion
  }
}
