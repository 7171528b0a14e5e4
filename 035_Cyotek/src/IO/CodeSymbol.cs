namespace Cyotek.IO
{
  /// <summary>
  /// The values run contiguously from 0 to 22 and are stored as bytes, so a cast from a byte in
  /// that range always maps to a member.
  /// </summary>
  internal enum CodeSymbol : byte
  {
    Symbol0 = 0,

    Symbol1 = 1,

    Symbol2 = 2,

    Symbol3 = 3,

    Symbol4 = 4,

    Symbol5 = 5,

    Symbol6 = 6,

    Symbol7 = 7,

    Symbol8 = 8,

    Symbol9 = 9,

    Symbol10 = 10,

    Symbol11 = 11,

    Symbol12 = 12,

    Symbol13 = 13,

    Symbol14 = 14,

    Symbol15 = 15,

    Symbol16 = 16,

    Symbol17 = 17,

    Symbol18 = 18,

    Symbol19 = 19,

    Symbol20 = 20,

    Symbol21 = 21,

    Symbol22 = 22
  }
}
