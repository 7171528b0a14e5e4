/*
 * Encrypts and decrypts by XORing each byte with a key byte picked by the matching IV byte, acting
 * as both algorithm and transform. Both factory methods load the key and IV and return this same
 * instance. XOR undoes itself, so a second pass with the same key and IV restores the input.
 */
using System.Security.Cryptography;

internal sealed class XorSymmetricAlgorithm : SymmetricAlgorithm, ICryptoTransform
{
    private RandomNumberGenerator random;
    public XorSymmetricAlgorithm()
    {
        random = RandomNumberGenerator.Create();
        LegalKeySizesValue = new KeySizes[] { new KeySizes(128, 128, 0) };
        KeySize = 128;
        LegalBlockSizesValue = new KeySizes[] { new KeySizes(128, 128, 0) };
        BlockSize = 128;
    }

    public override ICryptoTransform CreateEncryptor(byte[] rgbKey, byte[] rgbIV)
    {
        byte[] key = Key;
        byte[] iv = IV;
        // Copying into the current 16-byte array keeps its trailing bytes when the input is
        // shorter and throws when it is longer.
        rgbKey.CopyTo(key, 0);
        rgbIV.CopyTo(iv, 0);
        Key = key;
        IV = iv;
        return this;
    }

    public override ICryptoTransform CreateDecryptor(byte[] rgbKey, byte[] rgbIV)
    {
        byte[] key = Key;
        byte[] iv = IV;
        rgbKey.CopyTo(key, 0);
        rgbIV.CopyTo(iv, 0);
        Key = key;
        IV = iv;
        return this;
    }

    public override void GenerateIV()
    {
        byte[] iv = new byte[16];

        random.GetBytes(iv);
        IV = iv;
    }

    public override void GenerateKey()
    {
        byte[] key = new byte[16];

        random.GetBytes(key);
        Key = key;
    }

    public int TransformBlock(byte[] inputBuffer, int inputOffset, int inputCount, byte[] outputBuffer, int outputOffset)
    {
        int keyLength = Key.Length;
        int ivLength = IV.Length;

        // Position restarts at zero on each call; e.g. i=3 with IV[3]=37 uses Key[37 % 16] =
        // Key[5].
        for (int i = 0; i < inputCount; i++) {
            int ivValue = IV[i % ivLength];
            outputBuffer[i + outputOffset] = (byte)(inputBuffer[i + inputOffset] ^ Key[ivValue % keyLength]);
        }

        return inputCount;
    }

    public byte[] TransformFinalBlock(byte[] inputBuffer, int inputOffset, int inputCount)
    {
        // Output is exactly inputCount bytes with no padding, so empty input yields an empty
        // array.
        byte[] outputBuffer = new byte[inputCount];
        TransformBlock(inputBuffer, inputOffset, inputCount, outputBuffer, 0);
        return outputBuffer;
    }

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
}
