/*
 * Encrypts and decrypts strings with AES in CBC mode with PKCS7 padding. The key and IV are
 * instance fields that are turned into UTF-8 bytes on each call. The constructor checks their
 * lengths once, so Encrypt and Decrypt can build an Aes instance from them without further checks.
 * Encrypt returns the ciphertext as Base64, and Decrypt expects that same Base64 text. A value
 * round-trips between instances whose key and IV fields match.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace GarleVia.CBase
{

    public class AesEncryptionHelper
    {
        // 密钥和初始向量（生产环境建议从安全存储中获取，不要硬编码）
        private string key = "REPLACE_WITH_32_CHAR_SECRET_KEY_"; // 256位密钥（32字符）
        private string iv = "InitialVector123";                 // 128位初始向量（16字符）


        /// <summary>
        /// 构造函数：校验密钥和初始向量长度
        /// </summary>
        public AesEncryptionHelper()
        {
            // Lengths are counted in chars, but Aes takes the UTF-8 bytes. The check matches the
            // byte length when every char encodes to one byte, as ASCII does; 32 such chars give a
            // 256-bit key.
            if (key.Length != 16 && key.Length != 24 && key.Length != 32)
                throw new ArgumentException("密钥必须是 16/24/32 个字符（对应 128/192/256 位）");

            // An AES block is 16 bytes, so the CBC IV must be exactly 16 bytes.
            if (iv.Length != 16)
                throw new ArgumentException("初始向量（IV）必须是 16 个字符");
        }

        /// <summary>
        /// AES加密（返回Base64编码的密文）
        /// </summary>
        /// <param name="plainText">明文</param>
        /// <returns>Base64编码的密文</returns>
        public string Encrypt(string plainText)
        {
            // Both null and "" return "" without touching the cipher, so an empty result does not
            // signal a failed encryption.
            if (string.IsNullOrEmpty(plainText))
                return string.Empty;

            using (Aes aesAlg = Aes.Create())
            {
                // 配置AES参数
                aesAlg.Key = Encoding.UTF8.GetBytes(key);
                aesAlg.IV = Encoding.UTF8.GetBytes(iv);
                // The IV is the same on every call, so equal plaintexts under this key give equal
                // ciphertexts.
                aesAlg.Mode = CipherMode.CBC;          // 加密模式
                aesAlg.Padding = PaddingMode.PKCS7;    // 填充方式

                // 创建加密器
                ICryptoTransform encryptor = aesAlg.CreateEncryptor(aesAlg.Key, aesAlg.IV);

                // 执行加密
                using (MemoryStream msEncrypt = new MemoryStream())
                {
                    using (CryptoStream csEncrypt = new CryptoStream(msEncrypt, encryptor, CryptoStreamMode.Write))
                    {
                        byte[] plainBytes = Encoding.UTF8.GetBytes(plainText);
                        csEncrypt.Write(plainBytes, 0, plainBytes.Length);
                        // FlushFinalBlock writes the padded last block; reading the MemoryStream
                        // before it would miss that block. PKCS7 always pads, so 5 bytes of text
                        // become one 16-byte block and 16 bytes become 32.
                        csEncrypt.FlushFinalBlock();
                        return Convert.ToBase64String(msEncrypt.ToArray());
                    }
                }
            }
        }

        /// <summary>
        /// AES解密（输入Base64编码的密文）
        /// </summary>
        /// <param name="encryptedText">Base64编码的密文</param>
        /// <returns>明文</returns>
        public string Decrypt(string encryptedText)
        {
            if (string.IsNullOrEmpty(encryptedText))
                return string.Empty;

            using (Aes aesAlg = Aes.Create())
            {
                // 配置AES参数（需与加密时一致）
                aesAlg.Key = Encoding.UTF8.GetBytes(key);
                aesAlg.IV = Encoding.UTF8.GetBytes(iv);
                aesAlg.Mode = CipherMode.CBC;
                aesAlg.Padding = PaddingMode.PKCS7;

                // 创建解密器
                ICryptoTransform decryptor = aesAlg.CreateDecryptor(aesAlg.Key, aesAlg.IV);

                // 执行解密
                using (MemoryStream msDecrypt = new MemoryStream())
                {
                    using (CryptoStream csDecrypt = new CryptoStream(msDecrypt, decryptor, CryptoStreamMode.Write))
                    {
                        // Invalid Base64 throws FormatException here, and a wrong key or altered
                        // data makes FlushFinalBlock throw on bad padding; neither is caught in
                        // this method.
                        byte[] encryptedBytes = Convert.FromBase64String(encryptedText);
                        csDecrypt.Write(encryptedBytes, 0, encryptedBytes.Length);
                        csDecrypt.FlushFinalBlock();
                        return Encoding.UTF8.GetString(msDecrypt.ToArray());
                    }
                }
            }
        }
    }
}
