<%@ Page Language="C#" AutoEventWireup="true" CodeFile="N47_Customer_Edit.aspx.cs" Inherits="SB_admin_N47_Customer_N47_Customer_Edit" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta charset="utf-8" />
    <title>编辑客户</title>
</head>
<body>
    <form id="form1" runat="server">
        <p>客户名称：<asp:TextBox ID="txtc_name" runat="server" /></p>
        <p>联系人：<asp:TextBox ID="txtc_linkman" runat="server" /></p>
        <p>联系电话：<asp:TextBox ID="txtc_tel" runat="server" /></p>
        <p>联系QQ：<asp:TextBox ID="txtc_qq" runat="server" /></p>
        <p>联系方式：<asp:TextBox ID="txtc_contact" runat="server" /></p>
        <p>客户地址：<asp:TextBox ID="txtc_address" runat="server" /></p>
        <p>备注：<asp:TextBox ID="txtc_note" runat="server" /></p>
        <p><asp:Button ID="btnSubmit" runat="server" Text="保存" OnClick="btnSubmit_Click" /></p>
    </form>
</body>
</html>
