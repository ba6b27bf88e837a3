<%@ Page Language="C#" AutoEventWireup="true" CodeFile="SysLogin.aspx.cs" Inherits="SB_login_SysLogin" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta charset="utf-8" />
    <title>系统登录</title>
</head>
<body>
    <form id="form1" runat="server">
        <h2>系统登录</h2>
        <p>用户名：<asp:TextBox ID="txtUser" runat="server" MaxLength="50" /></p>
        <p>密　码：<asp:TextBox ID="txtPass" runat="server" TextMode="Password" MaxLength="50" /></p>
        <p><asp:Button ID="btnLogin" runat="server" Text="登录" OnClick="btnLogin_Click" /></p>
    </form>
</body>
</html>
