<%@ Page Language="C#" AutoEventWireup="true" ValidateRequest="false" CodeFile="N47_Project_Insert.aspx.cs" Inherits="SB_admin_N47_Project_N47_Project_Insert" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta charset="utf-8" />
    <title>添加项目</title>
    <script src="../js/grid.js"></script>
</head>
<body>
    <form id="form1" runat="server">
        <p>项目名称：<asp:TextBox ID="txtp_name" runat="server" /> 客户：<asp:TextBox ID="txtp_customer" runat="server" /></p>
        <p>部门(客户)：<asp:TextBox ID="txtp_depart" runat="server" /> 联系人：<asp:TextBox ID="txtp_linkman" runat="server" /></p>
        <p>联系电话：<asp:TextBox ID="txtp_tel" runat="server" /> QQ：<asp:TextBox ID="txtp_qq" runat="server" /></p>
        <p>其他联系方式：<asp:TextBox ID="txtp_contact" runat="server" /> 送货地址：<asp:TextBox ID="txtp_address" runat="server" /></p>
        <p>规格：<asp:TextBox ID="txtp_spe" runat="server" /> 数量：<asp:TextBox ID="txtp_quantity" runat="server" /> 单位：<asp:TextBox ID="txtp_unit" runat="server" /> 单价：<asp:TextBox ID="txtp_unitPrice" runat="server" /></p>
        <p>材料：<asp:TextBox ID="txtp_material" runat="server" /> 内页用纸：<asp:TextBox ID="txtp_internalMaterial" runat="server" /> 外部用纸：<asp:TextBox ID="txtp_outMaterial" runat="server" /></p>
        <p>其他工艺：<asp:TextBox ID="txtp_technology" runat="server" /> 拆装工艺：<asp:TextBox ID="txtp_binding" runat="server" /></p>
        <p>时间(yyyy-MM-dd HH)：方案稿 <asp:TextBox ID="txt_Program" runat="server" /> 制作稿 <asp:TextBox ID="txt_Production" runat="server" />
            物料 <asp:TextBox ID="txt_Materiel" runat="server" /> 全完成 <asp:TextBox ID="txt_Dispatch" runat="server" /></p>
        <p>接单人：<asp:TextBox ID="ddlp_orderTakers" runat="server" /></p>
        <p><asp:CheckBox ID="cbP_needPlanner" runat="server" Text="设计" />：<asp:TextBox ID="list_Planner" runat="server" /></p>
        <p><asp:CheckBox ID="cbP_needImageText" runat="server" Text="图文" />：<asp:TextBox ID="list_ImageText" runat="server" /></p>
        <p><asp:CheckBox ID="cbP_needPhote" runat="server" Text="摄影" />：<asp:TextBox ID="list_Photographer" runat="server" /></p>
        <p><asp:CheckBox ID="cbP_needServicer" runat="server" Text="业务" />：<asp:TextBox ID="list_Servicer" runat="server" /></p>
        <p>设计要求：<asp:TextBox ID="txtp_design" runat="server" TextMode="MultiLine" Rows="6" Columns="80" /></p>
        <p>备注：<asp:TextBox ID="txtp_note" runat="server" TextMode="MultiLine" Columns="80" /></p>
        <p><asp:Button ID="btnSubmit" runat="server" Text="保存" OnClick="btnSubmit_Click" /> <asp:Button ID="btnClose" runat="server" Text="保存并关闭" OnClick="btnClose_Click" /></p>
    </form>
    <script>
        SB.picker('txtp_customer', '../N47_Customer/N47_Customer_ComboData.aspx', function (r) { return r.c_name; });
        SB.picker('ddlp_orderTakers', '../N47_User/N47_User_ComboData.aspx', function (r) { return r.u_name; });
        // each staff list: a check box per employee; the checked ids go comma-separated into the TextBox
        SB.post('../N47_User/N47_User_ComboData.aspx', {}, function (users) {
            ['list_Planner', 'list_ImageText', 'list_Photographer', 'list_Servicer'].forEach(function (id) {
                var input = document.getElementById(id), box = document.createElement('span'), have = input.value.toLowerCase().split(',');
                input.style.display = 'none';
                input.parentNode.insertBefore(box, input);
                users.forEach(function (u) {
                    box.innerHTML += '<label><input type="checkbox" value="' + u.id + '"' + (have.indexOf(u.id.toLowerCase()) >= 0 ? ' checked' : '') + '>' + SB.html(u.u_name) + '</label> ';
                });
                box.onchange = function () {
                    input.value = Array.prototype.map.call(box.querySelectorAll('input:checked'), function (c) { return c.value; }).join(',');
                };
            });
        });
    </script>
</body>
</html>
