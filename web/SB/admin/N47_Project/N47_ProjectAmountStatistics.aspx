<%@ Page Language="C#" AutoEventWireup="true" CodeFile="N47_ProjectAmountStatistics.aspx.cs" Inherits="SB_admin_N47_Project_N47_ProjectAmountStatistics" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta charset="utf-8" />
    <title>项目金额统计</title>
    <style>table{border-collapse:collapse} td,th{border:1px solid #000;padding:3px 6px}</style>
</head>
<body>
    <form id="form1" runat="server">
        <p>月份(yyyy-MM)：<asp:TextBox ID="txtDate" runat="server" /> <asp:Button ID="btnSumbit" runat="server" Text="查询" OnClick="btnSumbit_Click" /></p>
        <asp:Repeater ID="rptProject" runat="server">
            <HeaderTemplate><h3><asp:Literal ID="litDate" runat="server" />已完成项目金额</h3><table>
                <tr><th>编号</th><th>项目名称</th><th>客户</th><th>规格</th><th>单价</th><th>数量</th><th>金额</th><th>创建时间</th></tr></HeaderTemplate>
            <ItemTemplate><tr><td><%# Eval("p_index") %></td><td><%# Eval("p_name") %></td><td><%# Eval("c_name") %></td><td><%# Eval("p_spe") %></td>
                <td><%# Eval("p_unitPrice") %></td><td><%# Eval("p_quantity") %></td><td><%# Eval("p_sumPrice") %></td><td><%# Eval("p_cdate") %></td></tr></ItemTemplate>
            <FooterTemplate></table></FooterTemplate>
        </asp:Repeater>
    </form>
</body>
</html>
