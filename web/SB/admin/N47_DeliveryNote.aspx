<%@ Page Language="C#" AutoEventWireup="true" CodeFile="N47_DeliveryNote.aspx.cs" Inherits="SB_admin_N47_DeliveryNote" %>
<!DOCTYPE html>
<html>
<head>
    <meta charset="utf-8" />
    <title>送货单</title>
    <script src="js/grid.js"></script>
</head>
<body>
    <p>单号：<input id="dn_number" /> 客户：<input id="dn_customer" />
        <button type="button" onclick="grid.load(1)">查询</button>
        <button type="button" onclick="SB.open('N47_DeliveryNote/N47_DeliveryNote_Insert.aspx', 900)">添加</button>
        <button type="button" onclick="SB.removeChecked('N47_DeliveryNote/N47_DeliveryNote_Delete.aspx', grid)">删除所选</button>
    </p>
    <div id="grid"></div>
    <script>
        var pid = '<%= pid %>';
        SB.picker('dn_customer', 'N47_Customer/N47_Customer_ComboData.aspx', function (r) { return r.c_name; });
        var grid = SB.grid({
            el: 'grid', url: 'N47_DeliveryNote/N47_DeliveryNote_Dataview.aspx', check: true,
            columns: [['dn_number', '单号'], ['dn_customer', '收货单位'], ['dn_address', '收货地址'], ['dn_delivery', '送货单位'],
                ['dn_date', '送货日期'], ['dn_uid', '制单人'], ['dn_note', '备注']],
            params: function () { return { dn_number: document.getElementById('dn_number').value, dn_customer: document.getElementById('dn_customer').value, pid: pid }; },
            actions: function (row) {
                return SB.link('编辑', "SB.open('N47_DeliveryNote/N47_DeliveryNote_Edit.aspx?id=" + row.id + "', 900)")
                    + SB.link('打印', "SB.open('N47_DeliveryNote/N47_DeliveryNote_Print.aspx?id=" + row.id + "', 900)")
                    + SB.link('删除', "SB.remove('N47_DeliveryNote/N47_DeliveryNote_Delete.aspx', ['" + row.id + "'], grid)");
            }
        });
        function reload(page) { grid.reload(page); }
        grid.load(1);
    </script>
</body>
</html>
