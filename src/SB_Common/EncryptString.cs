using System;
using System.Security.Cryptography;
using System.Text;

namespace SB_Common
{
    /// <summary>
    /// 字符串加密解密（DES，相同输入得到相同结果；结果为十六进制字符串，可直接放在地址参数中）。
    /// </summary>
    public static class EncryptString
    {
        /// <summary>
        /// 系统默认密钥
        /// </summary>
        public static string passKey = "SB_N47@Key";

        /// <summary>
        /// 用默认密钥加密
        /// </summary>
        public static string Encrypt(string value)
        {
            return Encrypt(value, passKey);
        }

        /// <summary>
        /// 用指定密钥加密
        /// </summary>
        public static string Encrypt(string value, string key)
        {
            using (ICryptoTransform transform = CreateProvider(key).CreateEncryptor())
            {
                byte[] data = Encoding.UTF8.GetBytes(value ?? string.Empty);
                byte[] result = transform.TransformFinalBlock(data, 0, data.Length);
                StringBuilder sb = new StringBuilder();
                foreach (byte b in result)
                {
                    sb.Append(b.ToString("X2"));
                }
                return sb.ToString();
            }
        }

        /// <summary>
        /// 用默认密钥解密
        /// </summary>
        public static string Decrypt(string value)
        {
            byte[] data = new byte[value.Length / 2];
            for (int i = 0; i < data.Length; i++)
            {
                data[i] = Convert.ToByte(value.Substring(i * 2, 2), 16);
            }
            using (ICryptoTransform transform = CreateProvider(passKey).CreateDecryptor())
            {
                return Encoding.UTF8.GetString(transform.TransformFinalBlock(data, 0, data.Length));
            }
        }

        private static DES CreateProvider(string key)
        {
            byte[] hash;
            using (MD5 md5 = MD5.Create())
            {
                hash = md5.ComputeHash(Encoding.UTF8.GetBytes(key));
            }
            DES des = DES.Create();
            des.Key = new byte[] { hash[0], hash[1], hash[2], hash[3], hash[4], hash[5], hash[6], hash[7] };
            des.IV = new byte[] { hash[8], hash[9], hash[10], hash[11], hash[12], hash[13], hash[14], hash[15] };
            return des;
        }
    }
}
