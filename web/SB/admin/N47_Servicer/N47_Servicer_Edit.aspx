<%@ Page Language="C#" AutoEventWireup="true" CodeFile="N47_Servicer_Edit.aspx.cs" Inherits="SB_admin_N47_Servicer_N47_Servicer_Edit" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <meta charset="utf-8" />
    <title>编辑服务单</title>
</head>
<body>
    <form id="form1" runat="server">
        <p>工作日期（yyyy-MM-dd HH）：<asp:TextBox ID="txts_date" runat="server" /></p>
        <p>备注：<asp:TextBox ID="txts_note" runat="server" TextMode="MultiLine" Rows="6" Columns="60" /></p>
        <p><asp:Button ID="btnSubmit" runat="server" Text="保存" OnClick="btnSubms_Click" /></p>
    </form>
</body>
</html>
