<%@ Page Language="C#" AutoEventWireup="true" CodeFile="N47_DeliveryNote_Print.aspx.cs" Inherits="SB_admin_N47_DeliveryNote_N47_DeliveryNote_Print" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta charset="utf-8" />
    <title>送货单</title>
    <style>@media print { .noprint { display: none } }</style>
</head>
<body>
    <form id="form1" runat="server" enctype="multipart/form-data">
        <p><img src="<%= ResolveUrl("~/CALDATO/admin/N47_DeliveryNote/logo.gif") %>?<%= DateTime.Now.Ticks %>" alt="" onerror="this.style.display='none'" /></p>
        <h2>送货单</h2>
        <p>收货单位：<asp:Literal ID="litdn_receiving" runat="server" /> 单号：<asp:Literal ID="litdn_number" runat="server" /></p>
        <p>收货地址：<asp:Literal ID="litdn_address" runat="server" /> 送货日期：<asp:Literal ID="litdn_date" runat="server" /></p>
        <table border="1" cellspacing="0" cellpadding="3">
            <tr><th>序号</th><th>项目名称</th><th>规格</th><th>单位</th><th>数量</th><th>单价</th><th>金额</th></tr>
            <asp:Repeater ID="rptItem" runat="server"><ItemTemplate><tr><td><%# Container.ItemIndex + 1 %></td><td><%# Server.HtmlEncode(Eval("p_name").ToString()) %></td>
                <td><%# Server.HtmlEncode(Eval("dnd_spe").ToString()) %></td><td><%# Server.HtmlEncode(Eval("dnd_unit").ToString()) %></td>
                <td><%# Eval("dnd_quantity") %></td><td><%# Eval("dnd_unitPrice") %></td><td><%# Eval("dnd_sumPrice") %></td></tr></ItemTemplate></asp:Repeater>
            <tr><td colspan="4">合计（大写）：<asp:Literal ID="litRMB" runat="server" /></td><td colspan="3">￥<asp:Literal ID="litdn_totalPrice" runat="server" /></td></tr>
        </table>
        <p>送货单位：<asp:Literal ID="litdn_delivery" runat="server" /> 制单人：<asp:Literal ID="litdn_uid" runat="server" /> 收货人签字：</p>
        <p class="noprint"><button type="button" onclick="window.print()">打印</button></p>
        <asp:Panel ID="Panel" runat="server" Visible="false" CssClass="noprint">
            <p>更换送货单标志（.gif）：<asp:FileUpload ID="FileUpload" runat="server" /> <asp:Button ID="btnUpload" runat="server" Text="上传" OnClick="btnUpload_Click" /></p>
        </asp:Panel>
    </form>
</body>
</html>
