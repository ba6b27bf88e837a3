<%@ Page Language="C#" AutoEventWireup="true" CodeFile="N47_WorkSchedule_Insert.aspx.cs" Inherits="SB_admin_N47_WorkSchedule_N47_WorkSchedule_Insert" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta charset="utf-8" />
    <title>添加工作日志</title>
    <script src="../js/grid.js"></script>
</head>
<body>
    <form id="form1" runat="server">
        <asp:Panel ID="SelectUserPanel" runat="server" Visible="false"><p>操作员：<asp:TextBox ID="ddlws_uid" runat="server" /></p></asp:Panel>
        <p>日期：<asp:TextBox ID="txtws_date" runat="server" /></p>
        <p>完成状况：<asp:TextBox ID="txtws_content" runat="server" TextMode="MultiLine" /></p>
        <p>备注：<asp:TextBox ID="txtws_note" runat="server" TextMode="MultiLine" /></p>
        <p><asp:Button ID="btnSubmit" runat="server" Text="保存" OnClick="btnSubmit_Click" /> <asp:Button ID="btnClose" runat="server" Text="保存并关闭" OnClick="btnClose_Click" /></p>
    </form>
    <script>if (document.getElementById('ddlws_uid')) SB.picker('ddlws_uid', '../N47_User/N47_User_ComboData.aspx', function (r) { return r.u_name; });</script>
</body>
</html>
