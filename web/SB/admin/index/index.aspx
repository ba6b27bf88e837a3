<%@ Page Language="C#" AutoEventWireup="true" CodeFile="index.aspx.cs" Inherits="SB_admin_index_index" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta charset="utf-8" />
    <title>项目管理系统</title>
    <style>body{margin:0;display:flex;height:100vh} #menu{width:170px;padding:8px;border-right:1px solid #ccc} #menu a{display:block;margin:6px 0} iframe{flex:1;border:0}</style>
</head>
<body>
    <form id="form1" runat="server">
    <div id="menu">
        <asp:Literal ID="litProject" runat="server" Visible="false"><a href="../N47_Project.aspx" target="main">项目管理</a></asp:Literal>
        <asp:Literal ID="litJD" runat="server" Visible="false"><a href="../N47_WorkProjects.aspx" target="main">接单</a></asp:Literal>
        <asp:Literal ID="litCustomer" runat="server" Visible="false"><a href="../N47_Customer.aspx" target="main">客户管理</a></asp:Literal>
        <asp:Literal ID="litDeliveryNote" runat="server" Visible="false"><a href="../N47_DeliveryNote.aspx" target="main">送货单</a></asp:Literal>
        <asp:Literal ID="litPrintForm" runat="server" Visible="false"><a href="../N47_PrintForm.aspx" target="main">印刷单</a></asp:Literal>
        <asp:Literal ID="litMonthStatistics" runat="server" Visible="false"><a href="../N47_Project/N47_Project_MonthStatistics.aspx" target="main">项目月统计</a></asp:Literal>
        <asp:Literal ID="litProjectPrice" runat="server" Visible="false"><a href="../N47_Project/N47_ProjectAmountStatistics.aspx" target="main">项目金额统计</a></asp:Literal>
        <asp:Literal ID="litUserWorkStatistics" runat="server" Visible="false"><a href="../N47_UserTaskCompleteStatistics.aspx" target="main">员工任务统计</a></asp:Literal>
        <asp:Literal ID="litUser" runat="server" Visible="false"><a href="../N47_User.aspx" target="main">用户管理</a></asp:Literal>
        <asp:Literal ID="litBackup" runat="server" Visible="false"><a href="backup.aspx" target="main">数据库备份</a></asp:Literal>
        <a href="UpdatePassword.aspx" target="main">修改密码</a>
        <a href="Exit.aspx">退出</a>
    </div>
    </form>
    <iframe name="main"></iframe>
</body>
</html>
