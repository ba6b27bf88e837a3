<%@ Page Language="C#" AutoEventWireup="true" CodeFile="N47_PrintForm_Insert.aspx.cs" Inherits="SB_admin_N47_PrintForm_N47_PrintForm_Insert" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta charset="utf-8" />
    <title>添加印刷单</title>
    <script src="../js/grid.js"></script>
</head>
<body>
    <form id="form1" runat="server">
        <p>项目：<asp:TextBox ID="txtProject" runat="server" /><asp:HiddenField ID="hfProject" runat="server" />
            <button type="button" onclick="SB.open('../N47_Project/N47_Project_Select_Single.aspx')">选择项目</button></p>
        <p>编号：<asp:TextBox ID="txtpf_number" runat="server" /></p>
        <p>制作名称：<asp:TextBox ID="txtpf_name" runat="server" /></p>
        <p>规格尺寸：<asp:TextBox ID="txtpf_size" runat="server" /></p>
        <p>数量：<asp:TextBox ID="txtpf_amount" runat="server" /></p>
        <p>印刷总页数：<asp:TextBox ID="txtpf_sumAmout" runat="server" /></p>
        <p>封面用纸：<asp:TextBox ID="txtpf_cover" runat="server" /></p>
        <p>内页用纸：<asp:TextBox ID="txtpf_insidePages" runat="server" /></p>
        <p>其他工艺：<asp:TextBox ID="txtpf_other" runat="server" /></p>
        <p>装订方式：<asp:TextBox ID="txtpf_bindingStyle" runat="server" /></p>
        <p>交货时间：<asp:TextBox ID="txtpf_delivery" runat="server" /></p>
        <p>交货方式：<asp:DropDownList ID="ddlAddress" runat="server"><asp:ListItem>送货上门</asp:ListItem><asp:ListItem>客户自提</asp:ListItem><asp:ListItem>快递</asp:ListItem><asp:ListItem>物流</asp:ListItem></asp:DropDownList><asp:TextBox ID="txtpf_deliveryMode" runat="server" /></p>
        <p>成品价：<asp:TextBox ID="txtpf_money" runat="server" /></p>
        <p>印前价：<asp:TextBox ID="txtpf_moneyP" runat="server" /></p>
        <p>加工单位：<asp:TextBox ID="txtpf_ProcessingCompany" runat="server" /></p>
        <p>备注：<asp:TextBox ID="txtpf_note" runat="server" TextMode="MultiLine" /></p>
        <p><asp:Button ID="btnSubmit" runat="server" Text="保存" OnClick="btnSubmit_Click" /> <asp:Button ID="btnClose" runat="server" Text="保存并关闭" OnClick="btnClose_Click" /></p>
    </form>
    <script>
        // the project picker N47_Project_Select_Single hands the chosen project back here
        function selectProject(row) {
            document.getElementById('hfProject').value = row.id;
            document.getElementById('txtProject').value = row.p_name;
        }
    </script>
</body>
</html>
