<%@ Page Language="C#" AutoEventWireup="true" CodeFile="N47_WorkProjects.aspx.cs" Inherits="SB_admin_N47_WorkProjects" %>
<!DOCTYPE html>
<html>
<head>
    <meta charset="utf-8" />
    <title>接单</title>
    <script src="js/grid.js"></script>
</head>
<body>
    <p>项目名称：<input id="p_name" /> <button type="button" onclick="grid.load(1)">查询</button></p>
    <div id="grid"></div>
    <script>
        var grid = SB.grid({
            el: 'grid', url: 'N47_Project/N47_Project_Dataview.aspx',
            columns: [['p_index', '编号'], ['p_name', '项目名称'], ['p_customer', '客户'], ['p_spe', '规格'], ['p_quantity', '数量'], ['p_unit', '单位'],
                ['p_program', '方案稿'], ['p_production', '制作稿'], ['p_dispatch', '全完成'], ['p_uid', '创建人']],
            params: function () { return { all: '1', p_AllowWork: 'true', p_name: document.getElementById('p_name').value }; },
            actions: function (row) { return SB.link('接单', "SB.open('N47_Project/N47_ProjectWork.aspx?id=" + row.id + "', 400, 300)"); }
        });
        function reload(page) { grid.reload(page); }
        grid.load(1);
    </script>
</body>
</html>
