/*
 * Adds an alert or any script to a Web Forms page as startup script, which runs when the rendered
 * page loads.
 */
using System.Web;
using System.Web.UI;

namespace SB_Common
{
    /// <summary>
    /// 页面提示框及脚本输出（不结束当前页面的输出）
    /// </summary>
    public static class MessageBox
    {
        /// <summary>
        /// 显示提示框
        /// </summary>
        public static void Show(Page page, string message)
        {
            // JavaScriptStringEncode escapes quotes and line breaks so the message stays inside
            // the single-quoted literal.
            ResponseScript(page, string.Format("alert('{0}');", HttpUtility.JavaScriptStringEncode(message)));
        }

        /// <summary>
        /// 输出脚本
        /// </summary>
        public static void ResponseScript(Page page, string script)
        {
            ClientScriptManager cs = page.ClientScript;
            // The key comes from the script's hash, so the same text registered twice in one
            // request runs once.
            cs.RegisterStartupScript(page.GetType(), "SB_Script" + script.GetHashCode(), script, true);
        }
    }
}
