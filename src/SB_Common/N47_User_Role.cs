namespace SB_Common
{
    /// <summary>
    /// 用户角色（N47_User_Model.u_role）
    /// </summary>
    public enum N47_User_Role
    {
        /// <summary>
        /// 业务角色：可新增项目、查看自己创建项目的价格，使用印刷单、送货单和客户菜单
        /// </summary>
        SYS = 1
    }
}
