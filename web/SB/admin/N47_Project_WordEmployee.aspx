<%@ Page Language="C#" AutoEventWireup="true" CodeFile="N47_Project_WordEmployee.aspx.cs" Inherits="SB_admin_N47_Project_WordEmployee" %>
<!DOCTYPE html>
<html>
<head>
    <meta charset="utf-8" />
    <title>项目人员</title>
    <script src="js/grid.js"></script>
</head>
<body>
    <div id="lists"></div>
    <script>
        // one list per record type: prefix, module, title, extra columns
        var types = [['it', 'N47_ImageText', '图文制作单'], ['pr', 'N47_Photographer', '图片安排制作单', [['pr_number', '摄影数量']]],
            ['pl', 'N47_Planner', '策划单'], ['s', 'N47_Servicer', '服务单'], ['pm', 'N47_Program', '程序单'],
            ['m', 'N47_Materiel', '物料接收单', null, '进料时间'], ['d', 'N47_Dispatch', '发货中心制作单']];
        var grids = {};
        types.forEach(function (t) {
            var x = t[0], dir = t[1] + '/' + t[1], lists = document.getElementById('lists');
            lists.insertAdjacentHTML('beforeend', '<h3>' + t[2] + '</h3><div id="g_' + x + '"></div>');
            grids[x] = SB.grid({
                el: 'g_' + x, url: dir + '_Dataview.aspx', paged: false, check: true,
                params: function () { return { pid: '<%= pid %>' }; },
                columns: [[x + '_uid', '人员']].concat(t[3] || [], [[x + '_date', t[4] || '日期'], [x + '_note', '备注'],
                    [x + '_complete', '完成', function (row) { return row[x + '_complete'] == 'True' ? '是' : '否'; }]]),
                actions: function (row) {
                    var done = row[x + '_complete'] == 'True';
                    return (row.isEdit ? SB.link('编辑', "SB.open('" + dir + "_Edit.aspx?id=" + row.id + "')")
                        + SB.link(done ? '撤销完成' : '完成', "SB.setShow('" + dir + "_SetShow.aspx', '" + row.id + "', '" + x + "_complete', " + !done + ", grids." + x + ")") : '')
                        + (row.isDelete ? SB.link('删除', "SB.remove('" + dir + "_Delete.aspx', ['" + row.id + "'], grids." + x + ")") : '');
                }
            });
            lists.insertAdjacentHTML('beforeend', '<p>' + SB.link('删除所选', "removeChecked('" + x + "', '" + dir + "_Delete.aspx')") + '</p>');
            grids[x].load();
        });
        function removeChecked(x, url) { // only the checked rows the list lets this user delete
            var g = grids[x];
            SB.remove(url, g.checked().filter(function (id) { return g.rows.some(function (r) { return r.id == id && r.isDelete; }); }), g);
        }
        function it_reload() { grids.it.reload(); }
        function pr_reload() { grids.pr.reload(); }
        function pl_reload() { grids.pl.reload(); }
        function s_reload() { grids.s.reload(); }
        function pm_reload() { grids.pm.reload(); }
        function m_reload() { grids.m.reload(); }
        function d_reload() { grids.d.reload(); }
    </script>
</body>
</html>
