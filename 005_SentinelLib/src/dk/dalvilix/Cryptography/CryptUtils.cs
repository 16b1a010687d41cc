using System;
using System.Security.Cryptography;
using System.Text;

namespace dk.dalvilix.Cryptography
{
    /// <summary>
    /// Encryption of messages and of stored values. The format, shared by every client and server:
    /// <list type="bullet">
    /// <item>cipher: AES-256, CBC, PKCS7 padding, over the UTF-8 bytes of the text;</item>
    /// <item>key: PBKDF2 (Rfc2898DeriveBytes, HMAC-SHA1, 1000 rounds, salt = UTF-8 of
    /// "dk.dalvilix.Cryptography") of the UTF-8 passphrase, 32 bytes;</item>
    /// <item>Encrypt/Decrypt (messages): Base64(IV[16] + ciphertext), always on the built-in
    /// passphrase, so both ends agree without InitCryptUtils;</item>
    /// <item>MagicEncrypt/MagicDecrypt (stored values): "{AES}" + Base64(IV[16] + ciphertext), on the
    /// passphrase of InitCryptUtils (the built-in one until then). A value without the prefix was
    /// never encrypted and MagicDecrypt returns it unchanged.</item>
    /// </list>
    /// The IV is random for every call.
    /// </summary>
    public static class CryptUtils
    {
        private const string builtInPassphrase = "dk.dalvilix.Sentinel";
        private const string magicPrefix = "{AES}";
        private static readonly byte[] messageKey = DeriveKey(builtInPassphrase);
        private static byte[] magicKey = messageKey;

        public static void InitCryptUtils(string passphrase)
        {
            magicKey = DeriveKey(passphrase);
        }

        public static string Encrypt(string text)
        {
            return Seal(messageKey, text);
        }

        public static string Decrypt(string text)
        {
            return Open(messageKey, text);
        }

        public static string MagicEncrypt(string text)
        {
            return magicPrefix + Seal(magicKey, text);
        }

        public static string MagicDecrypt(string text)
        {
            if (!text.StartsWith(magicPrefix, StringComparison.Ordinal))
            {
                return text;
            }
            return Open(magicKey, text.Substring(magicPrefix.Length));
        }

        private static byte[] DeriveKey(string passphrase)
        {
            using (Rfc2898DeriveBytes kdf = new Rfc2898DeriveBytes(Encoding.UTF8.GetBytes(passphrase),
                Encoding.UTF8.GetBytes("dk.dalvilix.Cryptography"), 1000))
            {
                return kdf.GetBytes(32);
            }
        }

        private static string Seal(byte[] key, string text)
        {
            using (Aes aes = Aes.Create())
            using (ICryptoTransform t = aes.CreateEncryptor(key, aes.IV))
            {
                byte[] plain = Encoding.UTF8.GetBytes(text);
                byte[] c = t.TransformFinalBlock(plain, 0, plain.Length);
                byte[] data = new byte[16 + c.Length];
                aes.IV.CopyTo(data, 0);
                c.CopyTo(data, 16);
                return Convert.ToBase64String(data);
            }
        }

        private static string Open(byte[] key, string text)
        {
            byte[] data = Convert.FromBase64String(text);
            byte[] iv = new byte[16];
            Array.Copy(data, iv, 16);
            using (Aes aes = Aes.Create())
            using (ICryptoTransform t = aes.CreateDecryptor(key, iv))
            {
                return Encoding.UTF8.GetString(t.TransformFinalBlock(data, 16, data.Length - 16));
            }
        }
    }
}
