<%@ Page Language="C#" AutoEventWireup="true" CodeFile="restoreDatabase.aspx.cs" Inherits="SB_admin_index_restoreDatabase" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta charset="utf-8" />
    <title>上传备份文件</title>
</head>
<body>
    <form id="form1" runat="server">
        <p>备份文件（.bak）：<asp:FileUpload ID="InputFile" runat="server" /></p>
        <p><asp:Button ID="Button1" runat="server" Text="上传" OnClick="Button1_Click" /></p>
    </form>
</body>
</html>
