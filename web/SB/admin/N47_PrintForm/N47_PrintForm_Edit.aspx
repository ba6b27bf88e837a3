<%@ Page Language="C#" AutoEventWireup="true" Src="N47_PrintForm_Edit.aspx.cs" Inherits="SB_admin_N47_PrintForm_N47_PrintForm_Edit" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <meta charset="utf-8" />
    <title>编辑印刷单</title>
</head>
<body>
    <form id="form1" runat="server">
        <p>项目：<asp:Literal ID="litProject" runat="server" /></p>
        <p>编号：<asp:TextBox ID="txtpf_number" runat="server" /><asp:RequiredFieldValidator ID="rfvpf_number" runat="server" ControlToValidate="txtpf_number" ErrorMessage="请填写编号" /></p>
        <p>制作名称：<asp:TextBox ID="txtpf_name" runat="server" /><asp:RequiredFieldValidator ID="rfvpf_name" runat="server" ControlToValidate="txtpf_name" ErrorMessage="请填写制作名称" /></p>
        <p>规格尺寸：<asp:TextBox ID="txtpf_size" runat="server" /></p>
        <p>数量：<asp:TextBox ID="txtpf_amount" runat="server" /></p>
        <p>印刷总页数：<asp:TextBox ID="txtpf_sumAmout" runat="server" /></p>
        <p>封面用纸：<asp:TextBox ID="txtpf_cover" runat="server" /></p>
        <p>内页用纸：<asp:TextBox ID="txtpf_insidePages" runat="server" /></p>
        <p>其他工艺：<asp:TextBox ID="txtpf_other" runat="server" /></p>
        <p>装订方式：<asp:TextBox ID="txtpf_bindingStyle" runat="server" /></p>
        <p>交货时间：<asp:TextBox ID="txtpf_delivery" runat="server" /></p>
        <p>交货方式：<asp:TextBox ID="txtpf_deliveryMode" runat="server" /></p>
        <p>成品价：<asp:TextBox ID="txtpf_money" runat="server" /><asp:RegularExpressionValidator ID="revpf_money" runat="server" ControlToValidate="txtpf_money" ValidationExpression="\d+(\.\d{1,2})?" ErrorMessage="请填写金额" /></p>
        <p>印前价：<asp:TextBox ID="txtpf_moneyP" runat="server" /><asp:RegularExpressionValidator ID="revpf_moneyP" runat="server" ControlToValidate="txtpf_moneyP" ValidationExpression="\d+(\.\d{1,2})?" ErrorMessage="请填写金额" /></p>
        <p>加工单位：<asp:TextBox ID="txtpf_ProcessingCompany" runat="server" /></p>
        <p>备注：<asp:TextBox ID="txtpf_note" runat="server" TextMode="MultiLine" /></p>
        <p><asp:Button ID="btnSubmit" runat="server" Text="保存" OnClick="btnSubmit_Click" /></p>
    </form>
</body>
</html>
