/*
 * Provides a 128-bit symmetric algorithm that acts as its own transform: each byte is XORed with a
 * key byte chosen by the IV byte at the same position, taken modulo the key length. Because XOR
 * undoes itself, encryptor and decryptor do the same work, and both return this instance, so they
 * share its current Key and IV.
 */
using System;
using System.Security.Cryptography;

internal sealed class FlagSource : SymmetricAlgorithm, ICryptoTransform, IDisposable
{
  #region Fields

  private RandomNumberGenerator _random;

  #endregion

  #region Public Constructors

  public FlagSource()
  {
    this._random = RandomNumberGenerator.Create();
    this.LegalKeySizesValue = new KeySizes[] { new KeySizes(128, 128, 0) };
    this.KeySize = 128;
    this.LegalBlockSizesValue = new KeySizes[] { new KeySizes(128, 128, 0) };
    this.BlockSize = 128;
  }

  #endregion

  #region  Methods

  public override ICryptoTransform CreateEncryptor(byte[] key, byte[] iv)
  {
    byte[] keyBytes = this.Key;
    byte[] ivBytes = this.IV;

    // A key or IV longer than 16 bytes makes CopyTo throw; a shorter one overwrites only the
    // leading bytes and keeps the rest of the current value.
    key.CopyTo(keyBytes, 0);
    iv.CopyTo(ivBytes, 0);
    this.Key = keyBytes;
    this.IV = ivBytes;
    return this;
  }

  public override ICryptoTransform CreateDecryptor(byte[] key, byte[] iv)
  {
    byte[] keyBytes = this.Key;
    byte[] ivBytes = this.IV;

    key.CopyTo(keyBytes, 0);
    iv.CopyTo(ivBytes, 0);
    this.Key = keyBytes;
    this.IV = ivBytes;
    return this;
  }

  public override void GenerateIV()
  {
    byte[] bytes = new byte[16];

    this._random.GetBytes(bytes);
    this.IV = bytes;
  }

  public override void GenerateKey()
  {
    byte[] bytes = new byte[16];

    this._random.GetBytes(bytes);
    this.Key = bytes;
  }

  public int TransformBlock(byte[] inputBuffer, int inputOffset, int inputCount, byte[] outputBuffer, int outputOffset)
  {
    int keyLength = this.Key.Length;
    int ivLength = this.IV.Length;

    for (int i = 0; i < inputCount; i++)
    {
      // For example, with IV[0] of 33 and a 16-byte key, byte 0 is XORed with Key[33 % 16], which
      // is Key[1].
      byte ivNoise = this.IV[i % ivLength];

      outputBuffer[i + outputOffset] = (byte)(inputBuffer[i + inputOffset] ^
                                              (this.Key[ivNoise % keyLength]));
    }

    return inputCount;
  }
  
  public byte[] TransformFinalBlock(byte[] inputBuffer, int inputOffset, int inputCount)
  {
    byte[] bytes = new byte[inputCount];

    // The output length always equals inputCount, with no padding.
    this.TransformBlock(inputBuffer, inputOffset, inputCount, bytes, 0);

    return bytes;
  }

  #endregion
  #region  Properties

  public bool CanReuseTransform
  {
    get { return true; }
  }

  public bool CanTransformMultipleBlocks
  {
    get { return true; }
  }

  public int InputBlockSize
  {
    get { return 16; }
  }

  public int OutputBlockSize
  {
    get { return 16; }
  }

  #endregion
}
