/*
 * Authenticated encryption of bytes or strings: AES-256 in CBC mode with PKCS7 padding, then an
 * HMAC-SHA256 tag, using separate 32-byte encryption and authentication keys. The output is the
 * optional non-secret bytes, a fresh 16-byte IV, the ciphertext, and a 32-byte tag over all of
 * those. Decryption verifies the tag before decrypting anything. The string overloads only convert
 * between UTF-8 text and Base64 around the byte overloads, and NewKey supplies keys of the
 * required size.
 */
using System;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using Cyotek.Collections;

namespace Cyotek.Security.Encryption
{
  public static class HmacAes
  {
    #region Constants

    /// <summary>
    /// In bits, so 128 / 8 gives the 16-byte IV length used by both directions.
    /// </summary>
    private const int _aesBlockSize = 128;

    private const int _aesKeySize = 256;

    #endregion

    #region Fields

    /// <summary>
    /// Created on the first NewKey call and reused afterwards.
    /// </summary>
    private static RandomNumberGenerator _rngp;

    #endregion

    #region Public Methods

    public static byte[] NewKey()
    {
      byte[] data;

      data = new byte[HmacAes._aesKeySize / 8];

      if (HmacAes._rngp == null)
      {
        HmacAes._rngp = RandomNumberGenerator.Create();
      }

      HmacAes._rngp.GetBytes(data);

      return data;
    }

    public static string SimpleDecrypt(string encryptedMessage, byte[] cryptKey, byte[] authKey)
    {
      return HmacAes.SimpleDecrypt(encryptedMessage, cryptKey, authKey, 0);
    }

    public static string SimpleDecrypt(string encryptedMessage, byte[] cryptKey, byte[] authKey, int nonSecretPayloadLength)
    {
      string result;

      if (string.IsNullOrEmpty(encryptedMessage))
      {
        throw new ArgumentException(Cyotek.StringResources.EncryptedMessageNullOrEmpty, "encryptedMessage");
      }

      {
        byte[] data;
        // FromBase64String throws FormatException on invalid text. If the byte overload returns
        // null, UTF8.GetString throws ArgumentNullException rather than returning null.
        data = HmacAes.SimpleDecrypt(Convert.FromBase64String(encryptedMessage), cryptKey, authKey, nonSecretPayloadLength);

        result = Encoding.UTF8.GetString(data);
      }

      return result;
    }

    public static byte[] SimpleDecrypt(byte[] encryptedMessage, byte[] cryptKey, byte[] authKey)
    {
      return HmacAes.SimpleDecrypt(encryptedMessage, cryptKey, authKey, 0);
    }

    /// <summary>
    /// nonSecretPayloadLength is not stored in the message, so it must equal the prefix length used
    /// when encrypting; it locates the IV.
    /// </summary>
    public static byte[] SimpleDecrypt(byte[] encryptedMessage, byte[] cryptKey, byte[] authKey, int nonSecretPayloadLength)
    {
      byte[] result;

      if ((cryptKey == null) || (cryptKey.Length != HmacAes._aesKeySize / 8))
      {
        throw new ArgumentException(String.Format("Key needs to be {0} bit!", _aesKeySize), "cryptKey");
      }

      if ((authKey == null) || (authKey.Length != HmacAes._aesKeySize / 8))
      {
        throw new ArgumentException(String.Format("Key needs to be {0} bit!", _aesKeySize), "authKey");
      }

      if (encryptedMessage == null || encryptedMessage.Length == 0)
      {
        throw new ArgumentException("Encrypted Message Required!", "encryptedMessage");
      }

      using (HMACSHA256 hmac = new HMACSHA256(authKey))
      {
        byte[] sentTag;
        byte[] calcTag;
        int diff;
        int ivLength;

        // HashSize is in bits, so 256 / 8 gives 32 tag bytes, read from the end of the message.
        sentTag = new byte[hmac.HashSize / 8];
        ivLength = (HmacAes._aesBlockSize / 8);

        {
          // The shortest acceptable message is tag plus prefix plus IV; with no prefix, anything
          // under 48 bytes returns null.
          if (encryptedMessage.Length < sentTag.Length + nonSecretPayloadLength + ivLength)
          {
            return null;
          }
        }

        // The tag covers every byte before it, including the prefix and the IV, so a change to any
        // of them fails the check.
        calcTag = hmac.ComputeHash(encryptedMessage, 0, encryptedMessage.Length - sentTag.Length);

        Array.Copy(encryptedMessage, encryptedMessage.Length - sentTag.Length, sentTag, 0, sentTag.Length);

        // Compare Tag with constant time comparison
        diff = 0;
        // Every byte pair is ORed into diff instead of stopping at the first mismatch, so the
        // loop's duration does not depend on where the tags differ.
        for (int i = 0; i < sentTag.Length; i++)
        {
          diff |= sentTag[i] ^ calcTag[i];
        }

        if (diff != 0)
        {
          return null;
        }

        using (AesManaged aes = new AesManaged { KeySize = _aesKeySize, BlockSize = _aesBlockSize, Mode = System.Security.Cryptography.CipherMode.CBC, Padding = PaddingMode.PKCS7 })
        {
          byte[] iv;
          iv = new byte[ivLength];
          Array.Copy(encryptedMessage, nonSecretPayloadLength, iv, 0, iv.Length);

          using (ICryptoTransform decryptor = aes.CreateDecryptor(cryptKey, iv))
          {
            using (MemoryStream plainTextStream = new MemoryStream())
            {
              using (CryptoStream decrypt = new CryptoStream(plainTextStream, decryptor, CryptoStreamMode.Write))
              {
                using (BinaryWriter bw = new BinaryWriter(decrypt))
                {
                  // The ciphertext spans total minus prefix, IV and tag, e.g. 69 - 5 - 16 - 32 =
                  // 16 bytes. Disposing the CryptoStream strips the padding, so result is read
                  // only after that.
                  bw.Write(encryptedMessage, nonSecretPayloadLength + iv.Length, encryptedMessage.Length - nonSecretPayloadLength - iv.Length - sentTag.Length);
                }
              }

              result = plainTextStream.ToArray();
            }
          }
        }
      }

      return result;
    }

    public static string SimpleEncrypt(string payload, byte[] cryptKey, byte[] authKey)
    {
      return HmacAes.SimpleEncrypt(payload, cryptKey, authKey, null);
    }

    public static string SimpleEncrypt(string payload, byte[] cryptKey, byte[] authKey, byte[] nonSecretPayload)
    {
      if (string.IsNullOrEmpty(payload))
      {
        // Thrown for an empty string as well as for null.
        throw new ArgumentNullException("payload", "Payload must not be empty.");
      }
      return Convert.ToBase64String(HmacAes.SimpleEncrypt(Encoding.UTF8.GetBytes(payload), cryptKey, authKey, nonSecretPayload));
    }

    public static byte[] SimpleEncrypt(byte[] payload, byte[] cryptKey, byte[] authKey)
    {
      return HmacAes.SimpleEncrypt(payload, cryptKey, authKey, null);
    }

    public static byte[] SimpleEncrypt(byte[] payload, byte[] cryptKey, byte[] authKey, byte[] nonSecretPayload)
    {
      byte[] encryptedBytes;
      byte[] iv;

      if ((cryptKey == null) || (cryptKey.Length != HmacAes._aesKeySize / 8))
      {
        throw new ArgumentException(String.Format("Key needs to be {0} bit!", _aesKeySize), "cryptKey");
      }

      if ((authKey == null) || (authKey.Length != HmacAes._aesKeySize / 8))
      {
        throw new ArgumentException(String.Format("Key needs to be {0} bit!", _aesKeySize), "authKey");
      }

      if (payload == null || payload.Length < 1)
      {
        throw new ArgumentNullException("payload", "Payload must not be empty.");
      }

      // A null prefix becomes an empty array and adds no bytes.
      nonSecretPayload = nonSecretPayload ?? EmptyArray<byte>.Empty;

      using (AesManaged aes = new AesManaged { KeySize = HmacAes._aesKeySize, BlockSize = HmacAes._aesBlockSize, Mode = System.Security.Cryptography.CipherMode.CBC, Padding = PaddingMode.PKCS7 })
      {
        // A new random IV on every call, so the same payload encrypted twice gives different
        // output.
        aes.GenerateIV();
        iv = aes.IV;

        using (ICryptoTransform encryptor = aes.CreateEncryptor(cryptKey, iv))
        {
          using (MemoryStream cipherStream = new MemoryStream())
          {
            using (CryptoStream cryptoStream = new CryptoStream(cipherStream, encryptor, CryptoStreamMode.Write))
            {
              using (BinaryWriter bw = new BinaryWriter(cryptoStream))
              {
                // Writes the raw bytes with no length prefix; a 10-byte payload pads to one
                // 16-byte block.
                bw.Write(payload);
              }
            }

            // Read only after the CryptoStream is disposed, because disposing writes the final
            // padded block.
            encryptedBytes = cipherStream.ToArray();
          }
        }
      }

      using (HMACSHA256 hmac = new HMACSHA256(authKey))
      {
        using (MemoryStream encryptedStream = new MemoryStream())
        {
          using (BinaryWriter bw = new BinaryWriter(encryptedStream))
          {
            bw.Write(nonSecretPayload);
            bw.Write(iv);
            bw.Write(encryptedBytes);
            // Flushed so that the stream holds the prefix, IV and ciphertext before the tag is
            // computed over them.
            bw.Flush();
            byte[] tag = hmac.ComputeHash(encryptedStream.ToArray());
            bw.Write(tag);
          }

          // ToArray still works after the writer closes the stream: a 5-byte prefix plus 16 + 16 +
          // 32 gives 69 bytes.
          return encryptedStream.ToArray();
        }
      }
    }

    #endregion
  }
}
