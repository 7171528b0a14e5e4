/*
 * A Random subclass whose Next, NextBytes and NextDouble overrides draw from a 624-word generator
 * state. The state is refilled all at once when it is used up, and each output is then scrambled
 * by a fixed tempering step. Sample scales one 32-bit output into [0, 1) for the ranged and
 * floating methods.
 */
using System;

namespace Cyotek.Security.Cryptography
{
  /// <summary>
  /// Random numbers from the MT19937 Mersenne Twister generator, seeded from the clock by default.
  /// </summary>
  public class MersenneTwister : Random
  {
    #region Constants

    private const int N = 624;

    private const int M = 397;

    #endregion

    #region Fields

    private readonly uint[] _state = new uint[N];

    private int _index;

    #endregion

    #region Constructors

    /// <summary>
    /// Mixing the tick count with a new GUID's hash makes it unlikely that two instances created in
    /// the same tick share a seed.
    /// </summary>
    public MersenneTwister()
      : this(Environment.TickCount ^ Guid.NewGuid().GetHashCode())
    {
    }

    public MersenneTwister(int seed)
    {
      _state[0] = (uint)seed;

      for (int i = 1; i < N; i++)
      {
        _state[i] = (uint)(1812433253 * (_state[i - 1] ^ (_state[i - 1] >> 30)) + i);
      }

      // Setting the index to N makes the first NextUInt32 refill the state before giving any
      // output.
      _index = N;
    }

    #endregion

    #region Methods

    public override int Next()
    {
      // Drops the lowest bit so the result is never negative.
      return (int)(this.NextUInt32() >> 1);
    }

    public override int Next(int maxValue)
    {
      if (maxValue < 0)
      {
        throw new ArgumentOutOfRangeException(nameof(maxValue));
      }

      // Example: a raw output of 2^31 gives a Sample of 0.5, so Next(10) returns 5.
      return (int)(this.Sample() * maxValue);
    }

    public override int Next(int minValue, int maxValue)
    {
      if (minValue > maxValue)
      {
        throw new ArgumentOutOfRangeException(nameof(minValue));
      }

      // The width is taken as long so that wide ranges, such as int.MinValue to int.MaxValue, do
      // not overflow.
      return minValue + (int)(this.Sample() * ((long)maxValue - minValue));
    }

    public override void NextBytes(byte[] buffer)
    {
      for (int i = 0; i < buffer.Length; i++)
      {
        // Only the low byte of each 32-bit output is kept, using one output per byte.
        buffer[i] = (byte)this.NextUInt32();
      }
    }

    public override double NextDouble()
    {
      return this.Sample();
    }

    protected override double Sample()
    {
      // Dividing by 2^32 keeps the result below 1.0, since the largest output is 2^32 - 1.
      return this.NextUInt32() * (1.0 / 4294967296.0);
    }

    private uint NextUInt32()
    {
      uint y;

      if (_index >= N)
      {
        for (int i = 0; i < N; i++)
        {
          // Wrapping the indices with % N lets the refill work in place; once i + 1 or i + M
          // passes the end, it reads entries that were already refreshed.
          y = (_state[i] & 0x80000000) | (_state[(i + 1) % N] & 0x7fffffff);
          _state[i] = _state[(i + M) % N] ^ (y >> 1) ^ ((y & 1) != 0 ? 0x9908b0df : 0);
        }

        _index = 0;
      }

      y = _state[_index++];
      y ^= y >> 11;
      y ^= (y << 7) & 0x9d2c5680;
      y ^= (y << 15) & 0xefc60000;
      y ^= y >> 18;

      return y;
    }

    #endregion
  }
}
