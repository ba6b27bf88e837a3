<%@ Page Language="C#" AutoEventWireup="true" CodeFile="N47_Project_Select.aspx.cs" Inherits="SB_admin_N47_Project_N47_Project_Select" %>
<!DOCTYPE html>
<html>
<head>
    <meta charset="utf-8" />
    <title>选择项目</title>
    <script src="../js/grid.js"></script>
</head>
<body>
    <p>项目名称：<input id="p_name" /> <button type="button" onclick="grid.load(1)">查询</button>
        <button type="button" onclick="choose()">确定</button></p>
    <div id="grid"></div>
    <script>
        var grid = SB.grid({
            el: 'grid', url: 'N47_Project_Dataview.aspx', check: true,
            columns: [['p_index', '编号'], ['p_name', '项目名称'], ['p_customer', '客户'], ['p_spe', '规格'], ['p_quantity', '数量'], ['p_unit', '单位'], ['p_unitPrice', '单价']],
            params: function () { return { p_customer: '<%= customer %>', p_name: document.getElementById('p_name').value }; }
        });
        // hands the checked projects' rows to the opener's selectProjects(rows)
        function choose() {
            var ids = grid.checked();
            window.opener.selectProjects(grid.rows.filter(function (r) { return ids.indexOf(r.id) >= 0; }));
            window.close();
        }
        grid.load(1);
    </script>
</body>
</html>
