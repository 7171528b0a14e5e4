/*
 * Implements a SymmetricAlgorithm that is also its own ICryptoTransform, XORing each byte with a
 * key byte chosen by the IV byte at the same position, so encrypting and decrypting are the same
 * operation. CreateEncryptor and CreateDecryptor copy the given key and IV into the object's Key
 * and IV and return this instance, so every transform shares that state. A separate static lookup
 * maps a few integers to fixed constants.
 */
using System;
using System.Security.Cryptography;

namespace Cyotek.Core.Security
{
    internal sealed class Codes : SymmetricAlgorithm, ICryptoTransform
    {
        #region Fields

        /// <summary>
        /// Source of the random bytes used by GenerateKey and GenerateIV.
        /// </summary>
        private RandomNumberGenerator random;

        #endregion Fields

        #region Constructors

        public Codes()
        {
            random = RandomNumberGenerator.Create();
            // Only 128-bit keys and blocks are legal, so KeySize and BlockSize are set after these
            // tables to pass the base class checks.
            LegalKeySizesValue = new KeySizes[] { new KeySizes(128, 128, 0) };
            KeySize = 128;
            LegalBlockSizesValue = new KeySizes[] { new KeySizes(128, 128, 0) };
            BlockSize = 128;
        }

        #endregion Constructors

        #region Methods

        public override ICryptoTransform CreateEncryptor(byte[] rgbKey, byte[] rgbIV)
        {
            byte[] key = Key;
            byte[] iv = IV;

            // rgbKey overwrites the current 16-byte key from index 0, so a longer array makes
            // CopyTo throw and a shorter one keeps the rest of the current key.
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

            // Same copy as CreateEncryptor, since XOR undoes itself.
            rgbKey.CopyTo(key, 0);
            rgbIV.CopyTo(iv, 0);
            Key = key;
            IV = iv;
            return this;
        }

        public override void GenerateIV()
        {
            byte[] data = new byte[16];

            random.GetBytes(data);
            IV = data;
        }

        public override void GenerateKey()
        {
            byte[] data = new byte[16];

            random.GetBytes(data);
            Key = data;
        }

        public int TransformBlock(byte[] inputBuffer, int inputOffset, int inputCount, byte[] outputBuffer, int outputOffset)
        {
            int keylen = Key.Length;
            int ivlen = IV.Length;

            for (int i = 0; i < inputCount; i++)
            {
                // Example: with a 16-byte IV, i = 17 uses IV[1]; if IV[1] is 200, the key index is
                // 200 % 16 = 8, so the output byte is input ^ Key[8].
                int keyoff = IV[i % ivlen];

                outputBuffer[i + outputOffset] = (byte)(inputBuffer[i + inputOffset] ^ Key[keyoff % keylen]);
            }

            // No bytes are held back, so output always equals inputCount.
            return inputCount;
        }

        public byte[] TransformFinalBlock(byte[] inputBuffer, int inputOffset, int inputCount)
        {
            // The final block is transformed whole with no padding; zero input gives an empty
            // array.
            byte[] data = new byte[inputCount];

            TransformBlock(inputBuffer, inputOffset, inputCount, data, 0);

            return data;
        }

        #endregion Methods

        #region ICryptoTransform Interface

        public bool CanReuseTransform
        {
            get
            {
                // The transform keeps no state between calls, so it can be reused.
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

        #endregion ICryptoTransform Interface

        /// <summary>
        /// The listed values map to fixed constants; any other value returns -1.
        /// </summary>
        internal static int SelectConstant(int value)
        {
            switch (value)
            {
                case 60:
                    return -118;

                case 68:
                    return -4;

                case 67:
                    return -122;

                case 61:
                    return -125;

                case 66:
                    return -5;

                case 65:
                    return -116;

                case 72:
                    return -12;

                case 75:
                    return -117;

                case 78:
                    return -114;

                case 76:
                    return -11;

                case 73:
                    return 11;

                case 77:
                    return -8;

                default:
                    return -1;
            }
        }
    }
}
