<%@ Page Language="C#" AutoEventWireup="true" CodeFile="N47_Project_Select_Single.aspx.cs" Inherits="SB_admin_N47_Project_N47_Project_Select_Single" %>
<!DOCTYPE html>
<html>
<head>
    <meta charset="utf-8" />
    <title>选择项目</title>
    <script src="../js/grid.js"></script>
</head>
<body>
    <p>项目名称：<input id="p_name" /> 客户：<input id="c_name" /> <button type="button" onclick="grid.load(1)">查询</button></p>
    <div id="grid"></div>
    <script>
        var grid = SB.grid({
            el: 'grid', url: 'N47_Project_Dataview.aspx',
            columns: [['p_index', '编号'], ['p_name', '项目名称'], ['p_customer', '客户'], ['p_spe', '规格'], ['p_quantity', '数量'], ['p_unit', '单位']],
            params: function () { return { p_name: document.getElementById('p_name').value, c_name: document.getElementById('c_name').value }; },
            actions: function (row) { return SB.link('选择', 'choose(\'' + row.id + '\')'); }
        });
        // hands the chosen project's row to the opener's selectProject(row)
        function choose(id) {
            window.opener.selectProject(grid.rows.filter(function (r) { return r.id == id; })[0]);
            window.close();
        }
        grid.load(1);
    </script>
</body>
</html>
