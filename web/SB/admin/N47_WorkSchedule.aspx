<%@ Page Language="C#" AutoEventWireup="true" CodeFile="N47_WorkSchedule.aspx.cs" Inherits="SB_admin_N47_WorkSchedule" %>
<!DOCTYPE html>
<html>
<head>
    <meta charset="utf-8" />
    <title>工作日志</title>
    <script src="js/grid.js"></script>
</head>
<body>
    <p><button type="button" onclick="SB.open('N47_WorkSchedule/N47_WorkSchedule_Insert.aspx?pid=<%= pid %>')">添加</button>
        <asp:Literal ID="litDelete" runat="server" Visible="false"><button type="button" id="btnDelete" onclick="SB.removeChecked('N47_WorkSchedule/N47_WorkSchedule_Delete.aspx', grid)">删除所选</button></asp:Literal>
    </p>
    <div id="grid"></div>
    <script>
        var canDelete = !!document.getElementById('btnDelete');
        var grid = SB.grid({
            el: 'grid', url: 'N47_WorkSchedule/N47_WorkSchedule_Dataview.aspx', check: canDelete,
            columns: [['ws_pid', '项目'], ['ws_date', '日期'], ['ws_uid', '操作员'], ['ws_content', '完成状况'], ['ws_note', '备注']],
            params: function () { return { ws_pid: '<%= pid %>' }; },
            actions: function (row) {
                return (row.isEdit ? SB.link('编辑', "SB.open('N47_WorkSchedule/N47_WorkSchedule_Edit.aspx?id=" + row.id + "')") : '')
                    + (canDelete && row.isDelete ? SB.link('删除', "SB.remove('N47_WorkSchedule/N47_WorkSchedule_Delete.aspx', ['" + row.id + "'], grid)") : '');
            }
        });
        function reload(page) { grid.reload(page); }
        grid.load(1);
    </script>
</body>
</html>
