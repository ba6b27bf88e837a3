<%@ Page Language="C#" AutoEventWireup="true" CodeFile="N47_PrintForm_Print.aspx.cs" Inherits="SB_admin_N47_PrintForm_N47_PrintForm_Print" %>
<!DOCTYPE html>
<html>
<head>
    <meta charset="utf-8" />
    <title>印刷单 <%= Server.HtmlEncode(name) %></title>
    <style>@media print { .noprint { display: none } }</style>
</head>
<body>
    <h2>印刷单</h2>
    <table border="1" cellspacing="0" cellpadding="4">
        <tr><th>编号</th><td><asp:Literal ID="litpf_number" runat="server" /></td><th>制作名称</th><td><asp:Literal ID="litpf_name" runat="server" /></td></tr>
        <tr><th>规格尺寸</th><td><asp:Literal ID="litpf_size" runat="server" /></td><th>数量</th><td><asp:Literal ID="litpf_amount" runat="server" /></td></tr>
        <tr><th>印刷总页数</th><td><asp:Literal ID="litpf_sumAmout" runat="server" /></td><th>封面用纸</th><td><asp:Literal ID="litpf_cover" runat="server" /></td></tr>
        <tr><th>内页用纸</th><td><asp:Literal ID="litpf_insidePages" runat="server" /></td><th>其他工艺</th><td><asp:Literal ID="litpf_other" runat="server" /></td></tr>
        <tr><th>装订方式</th><td><asp:Literal ID="litpf_bindingStyle" runat="server" /></td><th>交货时间</th><td><asp:Literal ID="litpf_delivery" runat="server" /></td></tr>
        <tr><th>交货方式</th><td colspan="3"><asp:Literal ID="litpf_deliveryMode" runat="server" /></td></tr>
        <tr><th>备注</th><td colspan="3"><asp:Literal ID="litpf_note" runat="server" /></td></tr>
    </table>
    <p class="noprint"><button type="button" onclick="window.print()">打印</button></p>
</body>
</html>
