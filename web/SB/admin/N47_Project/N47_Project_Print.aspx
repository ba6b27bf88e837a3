<%@ Page Language="C#" AutoEventWireup="true" CodeFile="N47_Project_Print.aspx.cs" Inherits="SB_admin_N47_Project_N47_Project_Print" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta charset="utf-8" />
    <title>工单</title>
    <style>table{border-collapse:collapse} td,th{border:1px solid #000;padding:3px 6px} @media print{.noprint{display:none}}</style>
</head>
<body>
    <form id="form1" runat="server" enctype="multipart/form-data">
        <p><img src="<%= ResolveUrl("~/CALDATO/admin/N47_Project/logo.gif") %>" alt="" onerror="this.style.display='none'" /></p>
        <h2>工单：<asp:Literal ID="litp_name" runat="server" /></h2>
        <table>
            <tr><th>客户</th><td><asp:Literal ID="litCustomer" runat="server" /></td><th>部门</th><td><asp:Literal ID="litDepart" runat="server" /></td><th>联系人</th><td><asp:Literal ID="litLinkMan" runat="server" /></td></tr>
            <tr><th>电话</th><td><asp:Literal ID="litTel" runat="server" /></td><th>QQ</th><td><asp:Literal ID="litQQ" runat="server" /></td><th>其他联系方式</th><td><asp:Literal ID="litContact" runat="server" /></td></tr>
            <tr><th>方案稿</th><td><asp:Literal ID="litFangAnGao" runat="server" /></td><th>制作稿</th><td><asp:Literal ID="litZhiZuoGao" runat="server" /></td><th>全完成</th><td><asp:Literal ID="litQuanWanCheng" runat="server" /></td></tr>
            <tr><th>规格</th><td><asp:Literal ID="litp_spe" runat="server" /></td><th>数量</th><td><asp:Literal ID="litp_quantity" runat="server" /></td><th>材料</th><td><asp:Literal ID="litp_material" runat="server" /></td></tr>
            <tr><th>其他工艺</th><td><asp:Literal ID="litp_technology" runat="server" /></td><th>备注</th><td colspan="3"><asp:Literal ID="litp_note" runat="server" /></td></tr>
            <tr><th>未完成</th><td colspan="5"><asp:CheckBox ID="cbTw" runat="server" Text="图文" Enabled="false" /> <asp:CheckBox ID="cbsy" runat="server" Text="摄影" Enabled="false" />
                <asp:CheckBox ID="cbsj" runat="server" Text="设计" Enabled="false" /> <asp:CheckBox ID="cbyw" runat="server" Text="业务" Enabled="false" /></td></tr>
        </table>
        <h3>工作日志</h3>
        <table>
            <tr><th>时间</th><th>内容</th><th>人员</th></tr>
            <asp:Repeater ID="rptItem" runat="server"><ItemTemplate>
                <tr><td><%# Eval("ws_date") %></td><td><%# Eval("ws_content") %></td><td><%# Eval("u_name") %></td></tr>
            </ItemTemplate></asp:Repeater>
        </table>
        <asp:Panel ID="Panel" runat="server" Visible="false" CssClass="noprint">
            <p>更换标志(.gif)：<asp:FileUpload ID="FileUpload" runat="server" /> <asp:Button ID="btnUpload" runat="server" Text="上传" OnClick="btnUpload_Click" /></p>
        </asp:Panel>
        <p class="noprint"><button type="button" onclick="window.print()">打印</button></p>
    </form>
</body>
</html>
