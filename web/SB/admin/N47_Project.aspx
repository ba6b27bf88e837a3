<%@ Page Language="C#" AutoEventWireup="true" CodeFile="N47_Project.aspx.cs" Inherits="SB_admin_N47_Project" %>
<!DOCTYPE html>
<html>
<head>
    <meta charset="utf-8" />
    <title>项目管理</title>
    <script src="js/grid.js"></script>
</head>
<body>
    <div>项目名称：<input id="p_name" /> 客户：<input id="c_name" />
        状态：<select id="status"><option value="">全部</option><option value="p_notPlan">未安排</option><option value="p_march">进行中</option>
            <option value="p_complete">已完成</option><option value="p_complete:no">未完成</option></select>
        <asp:Panel ID="UserQueryPanel" runat="server" style="display:inline">员工：<input id="p_user" /></asp:Panel>
        <button type="button" onclick="grid.load(1)">查询</button>
        <% if (isadd == "true") { %><button type="button" onclick="SB.open('N47_Project/N47_Project_Insert.aspx', 800, 720)">添加</button><% } %>
        <% if (isdelete == "true") { %><button type="button" onclick="SB.removeChecked('N47_Project/N47_Project_Delete.aspx', grid)">删除所选</button><% } %>
        <span id="m5" runat="server"><button type="button" onclick="one('N47_PrintForm/N47_PrintForm_Insert.aspx?pid=')">添加印刷单</button></span>
        <span id="m6" runat="server"><button type="button" onclick="one('N47_PrintForm.aspx?pid=')">印刷单</button></span>
        <span id="m7" runat="server"><button type="button" onclick="one('N47_DeliveryNote.aspx?pid=')">送货单</button></span>
    </div>
    <div id="grid"></div>
    <script>
        var isdelete = <%= isdelete %>, price = <%= isShowPrice ? "true" : "false" %>, pid = '<%= pid %>';
        var columns = [['p_index', '编号'], ['p_name', '项目名称'], ['p_customer', '客户'], ['p_linkman', '联系人'], ['p_tel', '电话'],
            ['p_spe', '规格'], ['p_quantity', '数量'], ['p_unit', '单位']];
        if (price) columns.push(['p_unitPrice', '单价'], ['p_sumPrice', '金额']);
        columns.push(['p_orderTakers', '接单人'], ['p_uid', '创建人'], ['p_cdate', '创建时间'], ['p_dispatch', '全完成'],
            ['status', '状态', function (r) { return r.p_complete ? '已完成' : r.p_march ? '进行中' : '未安排'; }]);
        var grid = SB.grid({
            el: 'grid', url: 'N47_Project/N47_Project_Dataview.aspx', check: <%= m5.Visible ? "true" : "false" %>, columns: columns,
            params: function () {
                var q = { p_id: pid, p_name: document.getElementById('p_name').value, c_name: document.getElementById('c_name').value },
                    s = document.getElementById('status').value.split(':'), u = document.getElementById('p_user');
                if (s[0]) q[s[0]] = s[1] || 'true';
                if (u) q.p_user = u.value;
                return q;
            },
            actions: function (row) {
                return (row.isEdit ? SB.link('编辑', "SB.open('N47_Project/N47_Project_Edit.aspx?id=" + row.id + "', 800, 720)") : '')
                    + (isdelete && row.isDelete ? SB.link('删除', "SB.remove('N47_Project/N47_Project_Delete.aspx', ['" + row.id + "'], grid)") : '')
                    + SB.link('工单', "SB.open('N47_Project/N47_Project_Print.aspx?pid=" + row.id + "', 800)")
                    + SB.link('接单', "SB.open('N47_Project/N47_ProjectWork.aspx?id=" + row.id + "', 400, 300)")
                    + SB.link('人员', "SB.open('N47_Project_WordEmployee.aspx?pid=" + row.id + "', 900)")
                    + SB.link('工作日志', "SB.open('N47_WorkSchedule.aspx?pid=" + row.id + "', 900)");
            }
        });
        function one(url) {
            var ids = grid.checked();
            if (ids.length != 1) { alert('请选择一个项目！'); return; }
            SB.open(url + ids[0], 900);
        }
        function reload(page) { grid.reload(page); }
        if (document.getElementById('p_user')) SB.picker('p_user', 'N47_User/N47_User_ComboData.aspx', function (r) { return r.u_name; });
        grid.load(1);
    </script>
</body>
</html>
