<%@ Page Language="C#" AutoEventWireup="true" CodeFile="N47_Materiel_Edit.aspx.cs" Inherits="SB_admin_N47_Materiel_N47_Materiel_Edit" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <meta charset="utf-8" />
    <title>编辑物料接收单</title>
</head>
<body>
    <form id="form1" runat="server">
        <p>进料时间（yyyy-MM-dd HH）：<asp:TextBox ID="txtm_date" runat="server" /></p>
        <p>备注：<asp:TextBox ID="txtm_note" runat="server" TextMode="MultiLine" Rows="6" Columns="60" /></p>
        <p><asp:Button ID="btnSubmit" runat="server" Text="保存" OnClick="btnSubmit_Click" /></p>
    </form>
</body>
</html>
