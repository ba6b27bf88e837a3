<%@ Page Language="C#" AutoEventWireup="true" CodeFile="N47_Customer.aspx.cs" Inherits="SB_admin_N47_Customer" %>
<!DOCTYPE html>
<html>
<head>
    <meta charset="utf-8" />
    <title>客户管理</title>
    <script src="js/grid.js"></script>
</head>
<body>
    <p>客户名称：<input id="c_name" /> 联系人：<input id="c_linkman" />
        <button type="button" onclick="grid.load(1)">查询</button>
        <button type="button" onclick="SB.open('N47_Customer/N47_Customer_Insert.aspx')">添加</button>
        <% if (isDelete == "true") { %><button type="button" onclick="SB.removeChecked('N47_Customer/N47_Customer_Delete.aspx', grid)">删除所选</button><% } %>
    </p>
    <div id="grid"></div>
    <script>
        var isEdit = <%= isEdit %>, isDelete = <%= isDelete %>;
        var grid = SB.grid({
            el: 'grid', url: 'N47_Customer/N47_Customer_Dataview.aspx', check: isDelete,
            columns: [['c_name', '客户名称'], ['c_linkman', '联系人'], ['c_tel', '联系电话'], ['c_qq', 'QQ'], ['c_contact', '联系方式'],
                ['c_address', '客户地址'], ['c_note', '备注'], ['c_udate', '最近更新时间']],
            params: function () { return { c_name: document.getElementById('c_name').value, c_linkman: document.getElementById('c_linkman').value }; },
            actions: function (row) {
                return '<span style="display:inline-block;width:<%= operWidth %>px">'
                    + (isEdit ? SB.link('编辑', "SB.open('N47_Customer/N47_Customer_Edit.aspx?id=" + row.id + "')") : '')
                    + (isDelete ? SB.link('删除', "SB.remove('N47_Customer/N47_Customer_Delete.aspx', ['" + row.id + "'], grid)") : '') + '</span>';
            }
        });
        function reload(page) { grid.reload(page); }
        grid.load(1);
    </script>
</body>
</html>
