/*
 * Reads connection strings by name from the application's connectionStrings configuration, with
 * SB_ConnectionString as the default.
 */
using System.Configuration;

namespace SB_DBUtility
{
    /// <summary>
    /// 数据库链接字符串，读取web.config的connectionStrings节。
    /// </summary>
    public static class WebConnection
    {
        /// <summary>
        /// 系统数据库的链接字符串
        /// </summary>
        public static string ConnectionString
        {
            get { return GetConnectionString("SB_ConnectionString"); }
        }

        /// <summary>
        /// 按名称获取链接字符串
        /// </summary>
        public static string GetConnectionString(string name)
        {
            ConnectionStringSettings settings = ConfigurationManager.ConnectionStrings[name];
            // A name that is not configured gives null here rather than an exception.
            return settings == null ? null : settings.ConnectionString;
        }
    }
}
