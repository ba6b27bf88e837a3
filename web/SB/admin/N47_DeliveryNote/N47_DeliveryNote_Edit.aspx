<%@ Page Language="C#" AutoEventWireup="true" CodeFile="N47_DeliveryNote_Edit.aspx.cs" Inherits="SB_admin_N47_DeliveryNote_N47_DeliveryNote_Edit" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta charset="utf-8" />
    <title>编辑送货单</title>
    <script src="../js/grid.js"></script>
    <script src="lines.js"></script>
</head>
<body>
    <form id="form1" runat="server">
        <p>单号：<asp:TextBox ID="txtdn_number" runat="server" /></p>
        <p>收货单位：<asp:TextBox ID="ddldn_customer" runat="server" /></p>
        <p>收货地址：<asp:TextBox ID="txtdn_address" runat="server" /></p>
        <p>送货单位：<asp:TextBox ID="txtdn_delivery" runat="server" /></p>
        <p>送货日期：<asp:TextBox ID="txtdn_date" runat="server" /></p>
        <p>备注：<asp:TextBox ID="txtdn_note" runat="server" /></p>
        <table id="lines" border="1" cellspacing="0" cellpadding="3"><tr><th>项目名称</th><th>规格</th><th>单位</th><th>数量</th><th>单价</th><th>操作</th></tr>
            <asp:Repeater ID="rptList" runat="server"><ItemTemplate><tr data-id="<%# Eval("dnd_pid") %>"><td><%# Server.HtmlEncode(Eval("p_name").ToString()) %></td>
                <td><input value="<%# Server.HtmlEncode(Eval("dnd_spe").ToString()) %>" /></td><td><input value="<%# Server.HtmlEncode(Eval("dnd_unit").ToString()) %>" /></td>
                <td><input value="<%# Eval("dnd_quantity") %>" /></td><td><input value="<%# Eval("dnd_unitPrice") %>" /></td>
                <td><a href="javascript:void(0)" onclick="Lines.remove(this)">删除</a></td></tr></ItemTemplate></asp:Repeater>
        </table>
        <p><button type="button" id="project">添加项目</button></p>
        <asp:HiddenField ID="hfoption" runat="server" Value="[]" />
        <p><asp:Button ID="btnSubmit" runat="server" Text="保存" OnClick="btnSubmit_Click" /></p>
    </form>
    <script>
        SB.picker('ddldn_customer', '../N47_Customer/N47_Customer_ComboData.aspx', function (r) { return r.c_name; });
        Lines.init('hfoption', 'ddldn_customer');
    </script>
</body>
</html>
