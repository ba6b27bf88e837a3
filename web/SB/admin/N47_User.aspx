<%@ Page Language="C#" AutoEventWireup="true" CodeFile="N47_User.aspx.cs" Inherits="SB_admin_N47_User" %>
<!DOCTYPE html>
<html>
<head>
    <meta charset="utf-8" />
    <title>用户管理</title>
    <script src="js/grid.js"></script>
</head>
<body>
    <p>姓名：<input id="u_name" />
        <button type="button" onclick="grid.load(1)">查询</button>
        <button type="button" onclick="SB.open('N47_User/N47_User_Insert.aspx')">添加</button>
        <button type="button" onclick="SB.removeChecked('N47_User/N47_User_Delete.aspx', grid)">删除所选</button>
    </p>
    <div id="grid"></div>
    <script>
        var roles = { '0': '员工', '1': '业务' };
        var grid = SB.grid({
            el: 'grid', url: 'N47_User/N47_User_Dataview.aspx', check: true,
            columns: [['u_name', '姓名'], ['u_sex', '性别'], ['u_user', '登录名'],
                ['u_isLogin', '允许登录', function (r) { return r.u_isLogin == 'True' ? '是' : '否'; }],
                ['u_isAdmin', '管理员', function (r) { return r.u_isAdmin == 'True' ? '是' : '否'; }],
                ['u_role', '角色', function (r) { return roles[r.u_role] || SB.html(r.u_role); }], ['u_note', '备注'], ['u_cdate', '创建时间']],
            params: function () { return { u_name: document.getElementById('u_name').value }; },
            actions: function (row) {
                return SB.link('编辑', "SB.open('N47_User/N47_User_Edit.aspx?id=" + row.id + "')")
                    + SB.link('删除', "SB.remove('N47_User/N47_User_Delete.aspx', ['" + row.id + "'], grid)");
            }
        });
        function reload(page) { grid.reload(page); }
        grid.load(1);
    </script>
</body>
</html>
