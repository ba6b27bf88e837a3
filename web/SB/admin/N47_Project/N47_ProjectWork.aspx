<%@ Page Language="C#" AutoEventWireup="true" CodeFile="N47_ProjectWork.aspx.cs" Inherits="SB_admin_N47_Project_N47_ProjectWork" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta charset="utf-8" />
    <title>接单</title>
</head>
<body>
    <form id="form1" runat="server">
        <p>承接：<asp:CheckBox ID="tuwen" runat="server" Text="图文" /> <asp:CheckBox ID="sheji" runat="server" Text="设计" />
            <asp:CheckBox ID="sheying" runat="server" Text="摄影" /> <asp:CheckBox ID="yewu" runat="server" Text="业务" /></p>
        <p><asp:Button ID="btnSubmit" runat="server" Text="接单" OnClick="btnSubmit_Click" /></p>
    </form>
</body>
</html>
