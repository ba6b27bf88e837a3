/*
 * Helpers that tidy form text and parse Guid strings without throwing.
 */
using System;
using System.Text.RegularExpressions;

namespace SB_Common
{
    /// <summary>
    /// 页面输入数据验证
    /// </summary>
    public static class PageValidate
    {
        /// <summary>
        /// 清理输入文本：去掉首尾空白和HTML标签，并截取到最大长度（-1表示不限长度）
        /// </summary>
        public static string InputText(string text, int maxLength)
        {
            if (string.IsNullOrEmpty(text))
            {
                return string.Empty;
            }
            // Trimming happens before tags are removed, so "  <b> x" ends as " x". The pattern
            // deletes everything from < up to the next >.
            text = Regex.Replace(text.Trim(), "<[^>]*>", string.Empty);
            // A maxLength of 0 or below means no limit; e.g. "Hello" with 3 gives "Hel".
            if (maxLength > 0 && text.Length > maxLength)
            {
                text = text.Substring(0, maxLength);
            }
            return text;
        }

        /// <summary>
        /// 转换为Guid，无效时返回Guid.Empty
        /// </summary>
        public static Guid isGuid(string text)
        {
            Guid value;
            // Null, empty and malformed text all give Guid.Empty.
            return Guid.TryParse(text, out value) ? value : Guid.Empty;
        }
    }
}
