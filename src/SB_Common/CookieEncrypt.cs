/*
 * Keeps a cookie's name plain and encrypts its value with EncryptString's default purpose. Reading
 * gives null when the cookie is missing, empty or fails to decrypt. Both methods need
 * HttpContext.Current, so they work only during a request.
 */
using System;
using System.Web;

namespace SB_Common
{
    /// <summary>
    /// 加密的Cookie：名称不变，值用EncryptString加密。
    /// </summary>
    public static class CookieEncrypt
    {
        /// <summary>
        /// 写入加密的Cookie值
        /// </summary>
        public static void SetEncryptedCookieValue(string key, string value)
        {
            // No Expires is set, so the browser keeps this cookie only for the session.
            HttpCookie cookie = new HttpCookie(key, EncryptString.Encrypt(value));
            HttpContext.Current.Response.Cookies.Set(cookie);
        }

        /// <summary>
        /// 读取解密后的Cookie值，没有或无效时返回null
        /// </summary>
        public static string GetEncryptedCookieValue(string key)
        {
            HttpCookie cookie = HttpContext.Current.Request.Cookies[key];
            if (cookie == null || string.IsNullOrEmpty(cookie.Value))
            {
                return null;
            }
            try
            {
                // Non-hex text and data that fails the MachineKey check both throw here, and the
                // catch turns either case into null.
                return EncryptString.Decrypt(cookie.Value);
            }
            catch (Exception)
            {
                return null;
            }
        }
    }
}
