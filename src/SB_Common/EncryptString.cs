/*
 * Protects strings with the ASP.NET MachineKey, writes them as uppercase hex text and reverses the
 * process, and also makes and checks salted PBKDF2 password hashes. Decrypt accepts only data
 * protected under defaultPurpose. VerifyPassword depends on HashPassword's salt size, iteration
 * count and byte layout.
 */
using System;
using System.Security.Cryptography;
using System.Text;
using System.Web.Security;

namespace SB_Common
{
    /// <summary>
    /// 字符串加密解密（ASP.NET机器密钥：加密并签名，密钥由系统生成、不在代码中，相同输入每次结果不同；
    /// 结果为十六进制字符串，可直接放在地址参数中）；密码只保存加盐哈希。
    /// </summary>
    public static class EncryptString
    {
        /// <summary>
        /// 系统默认用途（与机器密钥一起决定结果，本身不是密钥）
        /// </summary>
        public static string defaultPurpose = "SB_N47@Key";

        /// <summary>
        /// 用默认用途加密
        /// </summary>
        public static string Encrypt(string value)
        {
            return Encrypt(value, defaultPurpose);
        }

        /// <summary>
        /// 用指定用途加密
        /// </summary>
        public static string Encrypt(string value, string purpose)
        {
            // Null is protected as the empty string, so it decrypts to "" rather than null.
            byte[] data = Encoding.UTF8.GetBytes(value ?? string.Empty);
            byte[] result = MachineKey.Protect(data, purpose);
            StringBuilder sb = new StringBuilder();
            foreach (byte b in result)
            {
                // Each byte becomes two hex digits, e.g. 0x0A becomes "0A", so the text is twice
                // the byte length.
                sb.Append(b.ToString("X2"));
            }
            return sb.ToString();
        }

        /// <summary>
        /// 用默认用途解密
        /// </summary>
        public static string Decrypt(string value)
        {
            // Convert.ToByte throws FormatException on a non-hex pair, and Unprotect throws if the
            // data was altered or protected under another purpose.
            byte[] data = new byte[value.Length / 2];
            for (int i = 0; i < data.Length; i++)
            {
                data[i] = Convert.ToByte(value.Substring(i * 2, 2), 16);
            }
            return Encoding.UTF8.GetString(MachineKey.Unprotect(data, defaultPurpose));
        }

        /// <summary>
        /// 密码的加盐哈希（PBKDF2-SHA256，10000次，随机盐），结果为Base64字符串
        /// </summary>
        public static string HashPassword(string password)
        {
            // Passing a salt size of 16 makes Rfc2898DeriveBytes generate a random salt, so the
            // same password hashes differently on each call.
            using (Rfc2898DeriveBytes pbkdf2 = new Rfc2898DeriveBytes(password, 16, 10000, HashAlgorithmName.SHA256))
            {
                byte[] result = new byte[48];
                // Layout: bytes 0-15 hold the salt and bytes 16-47 the derived key; these 48 bytes
                // give 64 Base64 characters.
                Array.Copy(pbkdf2.Salt, result, 16);
                Array.Copy(pbkdf2.GetBytes(32), 0, result, 16, 32);
                return Convert.ToBase64String(result);
            }
        }

        /// <summary>
        /// 校验密码与HashPassword保存的哈希是否一致
        /// </summary>
        public static bool VerifyPassword(string password, string hash)
        {
            byte[] stored = Convert.FromBase64String(hash);
            if (stored.Length != 48)
            {
                return false;
            }
            byte[] salt = new byte[16];
            Array.Copy(stored, salt, 16);
            using (Rfc2898DeriveBytes pbkdf2 = new Rfc2898DeriveBytes(password, salt, 10000, HashAlgorithmName.SHA256))
            {
                byte[] computed = pbkdf2.GetBytes(32);
                int diff = 0;
                // All 32 bytes are compared with no early exit, so the time taken does not show
                // where a mismatch lies.
                for (int i = 0; i < 32; i++)
                {
                    diff |= computed[i] ^ stored[16 + i];
                }
                return diff == 0;
            }
        }
    }
}
