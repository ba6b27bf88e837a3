<%@ Page Language="C#" AutoEventWireup="true" CodeFile="N47_UserTaskCompleteStatistics.aspx.cs" Inherits="SB_admin_N47_UserTaskCompleteStatistics" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta charset="utf-8" />
    <title>员工任务统计</title>
    <script src="js/grid.js"></script>
</head>
<body>
    <form id="form1" runat="server">
        <p>月份：<asp:TextBox ID="txtDate" runat="server" /> 员工：<asp:TextBox ID="txtUser" runat="server" />
            <asp:Button ID="btnSumbit" runat="server" Text="统计" OnClick="btnSumbit_Click" /></p>
        <table border="1" cellspacing="0" cellpadding="3">
            <tr><th>项目编号</th><th>工作类型</th><th>员工</th><th>项目名称</th><th>项目创建时间</th><th>完成日期</th></tr>
            <asp:Repeater ID="rptProject" runat="server"><ItemTemplate>
            <tr><td><%# Eval("p_index") %></td><td><%# Eval("type") %></td><td><%# Server.HtmlEncode(Eval("u_name") + "") %></td><td><%# Server.HtmlEncode(Eval("p_name") + "") %></td>
                <td><%# Eval("p_cdate", "{0:yyyy-MM-dd}") %></td><td><%# Eval("cdate", "{0:yyyy-MM-dd}") %></td></tr>
            </ItemTemplate></asp:Repeater>
        </table>
    </form>
    <script>SB.picker('txtUser', 'N47_User/N47_User_ComboData.aspx', function (r) { return r.u_name; });</script>
</body>
</html>
