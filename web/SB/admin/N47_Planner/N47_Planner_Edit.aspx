<%@ Page Language="C#" AutoEventWireup="true" CodeFile="N47_Planner_Edit.aspx.cs" Inherits="SB_admin_N47_Planner_N47_Planner_Edit" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <meta charset="utf-8" />
    <title>编辑策划单</title>
</head>
<body>
    <form id="form1" runat="server">
        <p>工作日期（yyyy-MM-dd HH）：<asp:TextBox ID="txtpl_date" runat="server" /></p>
        <p>备注：<asp:TextBox ID="txtpl_note" runat="server" TextMode="MultiLine" Rows="6" Columns="60" /></p>
        <p><asp:Button ID="btnSubmit" runat="server" Text="保存" OnClick="btnSubmpl_Click" /></p>
    </form>
</body>
</html>
