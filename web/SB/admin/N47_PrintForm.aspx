<%@ Page Language="C#" AutoEventWireup="true" CodeFile="N47_PrintForm.aspx.cs" Inherits="SB_admin_N47_PrintForm" %>
<!DOCTYPE html>
<html>
<head>
    <meta charset="utf-8" />
    <title>印刷单</title>
    <script src="js/grid.js"></script>
</head>
<body>
    <p>编号：<input id="pf_number" /> 制作名称：<input id="pf_name" />
        <button type="button" onclick="grid.load(1)">查询</button>
        <button type="button" onclick="SB.open('N47_PrintForm/N47_PrintForm_Insert.aspx' + (pid ? '?pid=' + pid : ''))">添加</button>
        <button type="button" onclick="SB.removeChecked('N47_PrintForm/N47_PrintForm_Delete.aspx', grid)">删除所选</button>
    </p>
    <div id="grid"></div>
    <script>
        var pid = '<%= pid %>';
        var grid = SB.grid({
            el: 'grid', url: 'N47_PrintForm/N47_PrintForm_Dataview.aspx', check: true,
            columns: [['pf_number', '编号'], ['pf_pid', '项目'], ['pf_name', '制作名称'], ['pf_size', '规格尺寸'], ['pf_amount', '数量'],
                ['pf_sumAmout', '印刷总页数'], ['pf_cover', '封面用纸'], ['pf_insidePages', '内页用纸'], ['pf_other', '其他工艺'],
                ['pf_bindingStyle', '装订方式'], ['pf_delivery', '交货时间'], ['pf_deliveryMode', '交货方式'], ['pf_ProcessingCompany', '加工单位'],
                ['pf_money', '成品价'], ['pf_moneyP', '印前价'], ['pf_note', '备注'], ['pf_cdate', '创建时间']],
            params: function () { return { pf_number: document.getElementById('pf_number').value, pf_name: document.getElementById('pf_name').value, pf_pid: pid }; },
            actions: function (row) {
                return SB.link('编辑', "SB.open('N47_PrintForm/N47_PrintForm_Edit.aspx?id=" + row.id + "')")
                    + SB.link('打印', "SB.open('N47_PrintForm/N47_PrintForm_Print.aspx?id=" + row.id + "', 900)")
                    + SB.link('删除', "SB.remove('N47_PrintForm/N47_PrintForm_Delete.aspx', ['" + row.id + "'], grid)");
            }
        });
        function reload(page) { grid.reload(page); }
        grid.load(1);
    </script>
</body>
</html>
