/// <summary>
/// Implements a symmetric cipher whose encryptor and decryptor are this same object, since XORing
/// twice with the same byte stream restores the input. Key and IV are both fixed at 16 bytes, and
/// GenerateKey and GenerateIV fill them from the shared random generator. TransformBlock picks each
/// key byte by way of the IV, and TransformFinalBlock runs it into a fresh array.
/// </summary>
internal sealed class XorCipher : System.Security.Cryptography.SymmetricAlgorithm, System.Security.Cryptography.ICryptoTransform {
    private System.Security.Cryptography.RandomNumberGenerator random;

    public XorCipher() {
        random = System.Security.Cryptography.RandomNumberGenerator.Create();
        // Only 128-bit keys and blocks are legal, so the Key setter rejects any other length.
        LegalKeySizesValue = new System.Security.Cryptography.KeySizes[] {
            new System.Security.Cryptography.KeySizes(128, 128, 0)
        };
        KeySize = 128;
        LegalBlockSizesValue = new System.Security.Cryptography.KeySizes[] {
            new System.Security.Cryptography.KeySizes(128, 128, 0)
        };
        BlockSize = 128;
    }

    public override System.Security.Cryptography.ICryptoTransform CreateEncryptor( byte[] key, byte[] iv) {
        byte[] currentKey = Key;
        // The supplied key is copied over the start of the current 16-byte key, so a shorter key
        // leaves the trailing old bytes in place, and a longer one makes CopyTo throw.
        key.CopyTo(currentKey, 0);
        Key = currentKey;
        byte[] currentIV = IV;
        iv.CopyTo(currentIV, 0);
        IV = currentIV;
        return this;
    }

    public override System.Security.Cryptography.ICryptoTransform CreateDecryptor( byte[] key, byte[] iv) {
        byte[] currentKey = Key;
        key.CopyTo(currentKey, 0);
        Key = currentKey;
        byte[] currentIV = IV;
        iv.CopyTo(currentIV, 0);
        IV = currentIV;
        return this;
    }

    public override void GenerateIV() {
        byte[] bytes = new byte[16];
        random.GetBytes(bytes);
        IV = bytes;
    }

    public override void GenerateKey() {
        byte[] bytes = new byte[16];
        random.GetBytes(bytes);
        Key = bytes;
    }

    public int TransformBlock( byte[] inputBuffer,  int inputOffset,  int inputCount,  byte[] outputBuffer,  int outputOffset) {
        int keyLength = Key.Length;
        int ivLength = IV.Length;

        for (int index = 0; index < inputCount; index++) {
            // The position restarts at 0 on every call. For example, at index 17 with a 16-byte
            // IV, IV[1] is read; if it is 200, Key[200 % 16], which is Key[8], is XORed.
            int ivByte = IV[index % ivLength];
            outputBuffer[index + outputOffset] = unchecked((byte)(inputBuffer[index + inputOffset] ^ Key[ivByte % keyLength]));
        }

        // The whole input is handled in one pass, whatever its length, and is never split into
        // 16-byte blocks.
        return inputCount;
    }

    public byte[] TransformFinalBlock( byte[] inputBuffer,  int inputOffset,  int inputCount) {
        byte[] outputBuffer = new byte[inputCount];
        TransformBlock(inputBuffer, inputOffset, inputCount, outputBuffer, 0);
        return outputBuffer;
    }

    public bool CanReuseTransform {
        get { return true; }
    }

    public bool CanTransformMultipleBlocks {
        get { return true; }
    }

    public int InputBlockSize {
        get { return 16; }
    }

    public int OutputBlockSize {
        get { return 16; }
    }
}
