/// <summary>
/// A pair of integers; Inflater stores each symbol's code length in su.
/// </summary>
internal struct an {
  public int st;
  public int su;
}
