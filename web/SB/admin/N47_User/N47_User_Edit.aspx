<%@ Page Language="C#" AutoEventWireup="true" CodeFile="N47_User_Edit.aspx.cs" Inherits="SB_admin_N47_User_N47_User_Edit" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta charset="utf-8" />
    <title>编辑用户</title>
</head>
<body>
    <form id="form1" runat="server">
        <p>姓名：<asp:TextBox ID="txtu_name" runat="server" /></p>
        <p>性别：<asp:DropDownList ID="ddlu_sex" runat="server"><asp:ListItem Value="男">男</asp:ListItem><asp:ListItem Value="女">女</asp:ListItem></asp:DropDownList></p>
        <p>登录名：<asp:TextBox ID="txtu_user" runat="server" /></p>
        <p><asp:CheckBox ID="cbu_isLogin" runat="server" Text="允许登录后台" Checked="true" /> <asp:CheckBox ID="cbu_isAdmin" runat="server" Text="管理员" /></p>
        <p>角色：<asp:DropDownList ID="ddlu_role" runat="server"><asp:ListItem Value="0">员工</asp:ListItem><asp:ListItem Value="1">业务</asp:ListItem></asp:DropDownList></p>
        <p>备注：<asp:TextBox ID="txtu_note" runat="server" TextMode="MultiLine" /></p>
        <p><asp:Button ID="btnSubmit" runat="server" Text="保存" OnClick="btnSubmit_Click" /></p>
    </form>
</body>
</html>
