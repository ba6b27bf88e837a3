<%@ Page Language="C#" AutoEventWireup="true" CodeFile="backup.aspx.cs" Inherits="SB_admin_index_backup" %>
<!DOCTYPE html>
<html>
<head>
    <meta charset="utf-8" />
    <title>数据库备份</title>
    <script src="../js/grid.js"></script>
</head>
<body>
    <p>文件名：<input id="query" />
        <button type="button" onclick="grid.load()">查询</button>
        <button type="button" onclick="backup()">立即备份</button>
        <button type="button" onclick="SB.open('restoreDatabase.aspx', 480, 240)">上传备份文件</button>
    </p>
    <div id="grid"></div>
    <script>
        var grid = SB.grid({
            el: 'grid', url: 'backup.aspx', paged: false,
            columns: [['f_name', '文件名'], ['f_size', '大小'], ['f_date', '创建时间']],
            params: function () { return { showData: 1, query: document.getElementById('query').value }; },
            actions: function (row) {
                return SB.link('下载', "location.href='backup.aspx?down=1&fileName=" + row.id + "'")
                    + SB.link('重命名', "rename('" + row.id + "')")
                    + SB.link('删除', "confirm('确定要删除该备份吗？') && act({ remove: 1, fileName: '" + row.id + "' })")
                    + SB.link('还原', "confirm('用该备份覆盖当前数据库吗？') && act({ restore: 1, fileName: '" + row.id + "' })");
            }
        });
        function act(data) {
            SB.post('backup.aspx', data, function (d) { if (d.data) alert(d.data); grid.load(); });
        }
        function backup() {
            var name = prompt('备份文件名（留空按时间命名）：', '');
            if (name != null) act({ backData: 1, FileName: name });
        }
        function rename(id) {
            var name = prompt('新文件名（不含.bak）：', '');
            if (name != null) act({ edit: 1, fileName: id, newName: name });
        }
        function reload() { grid.load(); }
        grid.load();
    </script>
</body>
</html>
