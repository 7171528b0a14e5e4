/*
 * Provides a SymmetricAlgorithm that is also its own ICryptoTransform, so CreateEncryptor and
 * CreateDecryptor both store the given key and vector and return this same instance. Each input
 * byte is XORed with a key byte selected by the vector byte at the same position, which makes
 * encrypting and decrypting the same operation.
 */
using System.Security.Cryptography;

internal sealed class NumberSource : SymmetricAlgorithm, ICryptoTransform
{
  #region Fields

  private readonly RandomNumberGenerator random;

  #endregion

  #region Constructors

  public NumberSource()
  {
    this.random = RandomNumberGenerator.Create();
    // Only 128-bit keys and blocks are legal, so the 128 assignments that follow pass the base
    // class size checks.
    this.LegalKeySizesValue = new KeySizes[] {new KeySizes(128, 128, 0) };
    this.KeySize = 128;
    this.LegalBlockSizesValue = new KeySizes[] {new KeySizes(128, 128, 0) };
    this.BlockSize = 128;
  }

  #endregion

  #region Methods

  public override ICryptoTransform CreateEncryptor(byte[] rgbKey, byte[] rgbIV)
  {
    // Empty arrays leave the current key or vector in place.
    this.SetKeyAndVector(rgbKey, rgbIV);

    return this;
  }

  public override ICryptoTransform CreateDecryptor(byte[] rgbKey, byte[] rgbIV)
  {
    this.SetKeyAndVector(rgbKey, rgbIV);

    return this;
  }

  public override void GenerateIV()
  {
    byte[] bytes;

    bytes = new byte[16];
    this.random.GetBytes(bytes);
    this.IV = bytes;
  }

  public override void GenerateKey()
  {
    byte[] bytes;

    bytes = new byte[16];
    this.random.GetBytes(bytes);
    this.Key = bytes;
  }

  public int TransformBlock(byte[] inputBuffer, int inputOffset, int inputCount, byte[] outputBuffer, int outputOffset)
  {
    int length;
    int vectorLength;

    length = Key.Length;
    vectorLength = IV.Length;

    for (int i = 0; i < inputCount; i++)
    {
      int c;

      // The vector repeats every vectorLength bytes, so with a 16-byte vector, byte 17 uses IV[1];
      // a vector byte of 200 with a 16-byte key picks Key[200 % 16], which is Key[8].
      c = IV[i % vectorLength];
      outputBuffer[i + outputOffset] = (byte)(inputBuffer[i + inputOffset] ^ Key[c % length]);
    }

    return inputCount;
  }

  public byte[] TransformFinalBlock(byte[] inputBuffer, int inputOffset, int inputCount)
  {
    byte[] outputBuffer;

    // The output is exactly inputCount bytes long, so a zero count gives an empty array.
    outputBuffer = new byte[inputCount];
    this.TransformBlock(inputBuffer, inputOffset, inputCount, outputBuffer, 0);

    return outputBuffer;
  }

  private void SetKeyAndVector(byte[] rgbKey, byte[] rgbIV)
  {
    if (rgbKey.Length != 0)
    {
      // Copies are stored, so later changes to the caller's arrays do not alter the transform.
      this.KeyValue = (byte[])rgbKey.Clone();
    }

    if (rgbIV.Length != 0)
    {
      this.IVValue = (byte[])rgbIV.Clone();
    }
  }

  #endregion

  #region ICryptoTransform properties

  public bool CanReuseTransform
  {
    get
    {
      return true;
    }
  }

  public bool CanTransformMultipleBlocks
  {
    get
    {
      return true;
    }
  }

  public int InputBlockSize
  {
    get
    {
      return 16;
    }
  }

  public int OutputBlockSize
  {
    get
    {
      return 16;
    }
  }

  #endregion
}
