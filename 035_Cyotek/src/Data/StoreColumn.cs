/*
 * Describes one store column as a lowercase name paired with a CLR type. The public constructor
 * rejects an empty name and a null type, and the setters are protected, so outside code cannot
 * change a column after it is built.
 */
using System;

namespace Cyotek.Data
{
  public class StoreColumn
  {
    #region Fields

    private string _name;

    private Type _type;

    #endregion

    #region Constructors

    public StoreColumn(string name, Type type)
      : this()
    {
      if (string.IsNullOrEmpty(name))
        throw new ArgumentNullException(nameof(name));
      if (type == null)
        throw new ArgumentNullException(nameof(type));

      // Lowercased so that comparisons in StoreSchema.GetOrdinal, which also lowercases its input,
      // ignore case.
      this.Name = name.ToLowerInvariant();
      this.Type = type;
    }

    protected StoreColumn()
    {
    }

    #endregion

    #region Properties

    public string Name
    {
      get
      {
        return this._name;
      }
      protected set
      {
        this._name = value;
      }
    }

    public Type Type
    {
      get
      {
        return this._type;
      }
      protected set
      {
        this._type = value;
      }
    }

    #endregion
  }
}
