<%@ Page Language="C#" AutoEventWireup="true" Src="N47_Program_Edit.aspx.cs" Inherits="SB_admin_N47_Program_N47_Program_Edit" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <meta charset="utf-8" />
    <title>编辑程序单</title>
</head>
<body>
    <form id="form1" runat="server">
        <p>日期（yyyy-MM-dd HH）：<asp:TextBox ID="txtpm_date" runat="server" /></p>
        <p>备注：<asp:TextBox ID="txtpm_note" runat="server" TextMode="MultiLine" Rows="6" Columns="60" /></p>
        <p><asp:Button ID="btnSubmit" runat="server" Text="保存" OnClick="btnSubmit_Click" /></p>
    </form>
</body>
</html>
