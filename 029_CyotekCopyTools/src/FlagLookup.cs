/*
 * Combines each data byte with a key byte chosen through the IV using XOR, exposed through the
 * SymmetricAlgorithm and ICryptoTransform interfaces. The same object serves as algorithm,
 * encryptor and decryptor, and because XOR undoes itself, applying it twice with the same key and
 * IV restores the input.
 */
using System;
using System.Security.Cryptography;
using System.Text;

// simple xor symmetric algorithm
internal sealed class FlagLookup : SymmetricAlgorithm, ICryptoTransform
{
    #region Fields

    private readonly RandomNumberGenerator _random;

    #endregion

    #region Constructors

    public FlagLookup()
    {
        _random = RandomNumberGenerator.Create();

        // Key and block sizes are fixed at 128 bits, matching the 16-byte arrays made by
        // GenerateKey and GenerateIV.
        this.LegalKeySizesValue = new KeySizes[1] { new KeySizes(128, 128, 0) };
        this.KeySize = 128;
        this.LegalBlockSizesValue = new KeySizes[1] { new KeySizes(128, 128, 0) };
        this.BlockSize = 128;
    }

    #endregion

    #region Overridden Methods

    public override ICryptoTransform CreateEncryptor(byte[] key, byte[] iv)
    {
        byte[] keyValue;
        byte[] ivValue;

        keyValue = this.Key;
        ivValue = this.IV;

        // The supplied bytes overwrite the start of the current arrays. A longer array makes
        // CopyTo throw, and a shorter one keeps the rest of the old bytes.
        key.CopyTo(keyValue, 0);
        iv.CopyTo(ivValue, 0);

        this.Key = keyValue;
        this.IV = ivValue;

        return this;
    }

    public override ICryptoTransform CreateDecryptor(byte[] key, byte[] iv)
    {
        byte[] keyValue;
        byte[] ivValue;

        keyValue = this.Key;
        ivValue = this.IV;

        key.CopyTo(keyValue, 0);
        iv.CopyTo(ivValue, 0);

        this.Key = keyValue;
        this.IV = ivValue;

        return this;
    }

    public override void GenerateIV()
    {
        byte[] b;

        b = new byte[16];
        _random.GetBytes(b);

        this.IV = b;
    }

    public override void GenerateKey()
    {
        byte[] b;

        b = new byte[16];
        _random.GetBytes(b);

        this.Key = b;
    }

    #endregion

    #region ICryptoTransform Methods

    public int TransformBlock(byte[] input, int inputOffset, int length, byte[] output, int outputOffset)
    {
        int keyLength;
        int ivLength;

        keyLength = this.Key.Length;
        ivLength = this.IV.Length;

        for (int i = 0; i < length; i++)
        {
            int j;

            // The IV byte picks the key index. With IV[0] = 33 and a 16-byte key, byte 0 is XORed
            // with Key[1], and the pattern repeats every IV length.
            j = this.IV[i % ivLength];

            output[i + outputOffset] = (byte)(input[i + inputOffset] ^ this.Key[j % keyLength]);
        }

        return length;
    }

    public byte[] TransformFinalBlock(byte[] inputBuffer, int inputOffset, int length)
    {
        byte[] result;

        // Output is exactly as long as the input, with no padding, and a zero length yields an
        // empty array.
        result = new byte[length];

        this.TransformBlock(inputBuffer, inputOffset, length, result, 0);

        return result;
    }

    #endregion

    #region ICryptoTransform Properties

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
