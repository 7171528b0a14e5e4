namespace Cyotek.CopyTools
{
  /// <summary>
  /// A read-only pairing of a name with its value. A default instance holds nulls for both, so
  /// ToString then returns just " -&gt; ".
  /// </summary>
  public readonly struct Token
  {
    private readonly string _name;

    private readonly string _value;

    public Token(string name, string value) : this()
    {
      _name = name;
      _value = value;
    }

    public string Name
    {
      get
      {
        return _name;
      }
    }

    public string Value
    {
      get
      {
        return _value;
      }
    }

    public override string ToString()
    {
      return _name + " -> " + _value;
    }
  }
}
