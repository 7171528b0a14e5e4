/*
 * Applies a byte-wise XOR transform through the standard SymmetricAlgorithm and ICryptoTransform
 * interfaces, so one instance is both the algorithm and the transform it hands out. Key and IV are
 * each 16 bytes. Both factory methods load the given bytes and return this same object. Because
 * XOR undoes itself, encrypting and decrypting run the same TransformBlock.
 */
using System;
using System.IO;
using System.Security.Cryptography;

internal sealed class XorCipher : SymmetricAlgorithm, ICryptoTransform, IDisposable
{
    #region Fields

    private RandomNumberGenerator random;

    #endregion

    #region Constructors

    public XorCipher()
    {
      this.random = RandomNumberGenerator.Create();
      this.LegalKeySizesValue = new System.Security.Cryptography.KeySizes[1]
      {
        new System.Security.Cryptography.KeySizes(128, 128, 0)
      };
      this.KeySize = 128;
      this.LegalBlockSizesValue = new System.Security.Cryptography.KeySizes[1]
      {
        new System.Security.Cryptography.KeySizes(128, 128, 0)
      };
      this.BlockSize = 128;
    }

    #endregion

    #region Methods

    public override System.Security.Cryptography.ICryptoTransform
      CreateEncryptor(byte[] rgbKey, byte[] rgbIV)
    {
      // The Key getter returns a copy, so the bytes are copied in and then set back. A longer
      // rgbKey makes CopyTo throw, and a shorter one leaves the trailing bytes of the earlier key
      // in place.
      byte[] key = this.Key;
      rgbKey.CopyTo((Array)key, 0);
      this.Key = key;
      byte[] iv = this.IV;
      rgbIV.CopyTo((Array)iv, 0);
      this.IV = iv;
      return (System.Security.Cryptography.ICryptoTransform)this;
    }

    public override System.Security.Cryptography.ICryptoTransform
      CreateDecryptor(byte[] rgbKey, byte[] rgbIV)
    {
      byte[] key = this.Key;
      rgbKey.CopyTo((Array)key, 0);
      this.Key = key;
      byte[] iv = this.IV;
      rgbIV.CopyTo((Array)iv, 0);
      this.IV = iv;
      return (System.Security.Cryptography.ICryptoTransform)this;
    }

    public override void GenerateIV()
    {
      byte[] numArray = new byte[16];
      this.random.GetBytes(numArray);
      this.IV = numArray;
    }

    public override void GenerateKey()
    {
      byte[] numArray = new byte[16];
      this.random.GetBytes(numArray);
      this.Key = numArray;
    }

    public int TransformBlock(
      byte[] inputBuffer,
      int inputOffset,
      int inputCount,
      byte[] outputBuffer,
      int outputOffset)
    {
      int length = this.Key.Length;
      int num = this.IV.Length;
      // The position restarts at zero on each call, so calls split into chunks match a single call
      // only when each chunk length is a multiple of the IV length.
      for (int index = 0; index < inputCount; ++index)
      {
        // The IV byte picks which key byte is used. With a 16-byte IV, index 17 reads IV[1]; if
        // that byte is 200, key index 200 % 16 = 8 is XORed with the input.
        int iv = (int) this.IV[index % num];
        outputBuffer[index + outputOffset] = (byte) ((int) inputBuffer[index + inputOffset] ^ (int) this.Key[iv % length]);
      }
      return inputCount;
    }

    public byte[] TransformFinalBlock(byte[] inputBuffer, int inputOffset, int inputCount)
    {
      // The output is sized to inputCount, so no padding is added or stripped, and empty input
      // yields an empty array.
      byte[] outputBuffer = new byte[inputCount];
      this.TransformBlock(inputBuffer, inputOffset, inputCount, outputBuffer, 0);
      return outputBuffer;
    }

    /// <summary>
    /// Maps ten listed inputs to fixed results and any other value to -1.
    /// </summary>
    internal static int SelectConstant(int value)
    {
      switch (value)
      {
        case 91:
          return -58;
        case 93:
          return -57;
        case 94:
          return 61;
        case 99:
          return -62;
        case 100:
          return 4;
        case 101:
          return 11;
        case 102:
          return -11;
        case 103:
          return -60;
        case 106:
          return -16;
        case 110:
          return -10;
        default:
          return -1;
      }
    }

    #endregion

    #region Properties

    /// <summary>
    /// No state changes between calls, which allows the transform to be reused.
    /// </summary>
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
