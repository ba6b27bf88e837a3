// The shared script of the hub pages: a plain table on a Dataview endpoint (page and rows posted, total and rows
// read back), with paging, row check boxes and action links; popups; delete and set-show calls; pickers that fill
// a GUID into a server TextBox from a ComboData or Dataview endpoint.
//   var grid = SB.grid({ el: 'grid', url: 'X/X_Dataview.aspx', columns: [['x_name', '名称'], ...],
//       params: function () { return { x_name: ... }; },        // extra posted fields (search, filters)
//       actions: function (row) { return SB.link('编辑', "SB.open('X/X_Edit.aspx?id=" + row.id + "')"); },
//       paged: false,                                             // a per-project list: all rows, no pager
//       check: true });                                          // a check box per row for SB.removeChecked
//   grid.load(1); grid.reload(); grid.reload('last');
var SB = {
    html: function (s) {
        return String(s == null ? '' : s).replace(/&/g, '&amp;').replace(/</g, '&lt;').replace(/>/g, '&gt;').replace(/"/g, '&quot;');
    },
    link: function (text, onclick) {
        return '<a href="javascript:void(0)" onclick="' + SB.html(onclick) + '">' + text + '</a> ';
    },
    post: function (url, data, done) {
        fetch(url, { method: 'POST', credentials: 'same-origin', body: new URLSearchParams(data) })
            .then(function (r) { return r.text(); })
            .then(function (t) {
                var d;
                try { d = JSON.parse(t); } catch (e) { document.open(); document.write(t); document.close(); return; }
                done(d);
            });
    },
    open: function (url, width, height) {
        window.open(url, '_blank', 'width=' + (width || 720) + ',height=' + (height || 560) + ',scrollbars=yes,resizable=yes');
    },
    // DELETE protocol: deleteKey=<id> or deleteList=<id,id>; answers {"state":1|-1,"data":...}
    remove: function (url, ids, grid) {
        if (!ids.length) { alert('请选择要删除的项！'); return; }
        if (!confirm('确定要删除吗？')) return;
        var data = ids.length == 1 ? { deleteKey: ids[0] } : { deleteList: ids.join(',') };
        SB.post(url, data, function (d) {
            alert(d.state == 1 ? (ids.length == 1 ? d.data : '已删除' + d.data + '项！') : d.data);
            if (grid) grid.reload();
        });
    },
    removeChecked: function (url, grid) {
        SB.remove(url, grid.checked(), grid);
    },
    // SETSHOW protocol: id, show=true|false, column
    setShow: function (url, id, column, show, grid) {
        SB.post(url, { id: id, column: column, show: show }, function (d) {
            alert(d.data);
            if (grid) grid.reload();
        });
    },
    // A picker: a select beside the TextBox `inputId`, filled from `url` (a JSON array, or {rows:[...]}); the chosen
    // row's id goes into the TextBox. `label(row)` gives the text shown.
    picker: function (inputId, url, label, data) {
        var input = document.getElementById(inputId);
        var select = document.createElement('select');
        input.style.display = 'none';
        input.parentNode.insertBefore(select, input.nextSibling);
        SB.post(url, data || {}, function (d) {
            var rows = d.rows || d;
            select.innerHTML = '<option value="">--请选择--</option>';
            rows.forEach(function (row) {
                var o = new Option(label(row), row.id);
                o.selected = row.id.toLowerCase() == input.value.toLowerCase();
                select.appendChild(o);
            });
        });
        select.onchange = function () {
            input.value = select.value;
            if (input.onchange) input.onchange();
        };
        return select;
    },
    grid: function (o) {
        var el = document.getElementById(o.el), g = { page: 1, total: 0, rows: [] }, size = 10;
        g.checked = function () {
            return Array.prototype.map.call(el.querySelectorAll('input.sb-check:checked'), function (c) { return c.value; });
        };
        g.load = function (page) {
            var data = o.params ? o.params() : {};
            if (o.paged !== false) {
                g.page = Math.max(1, page || 1);
                data.page = g.page;
                data.rows = size;
            }
            SB.post(o.url, data, function (d) {
                g.rows = d.rows || [];
                g.total = d.total || g.rows.length;
                var h = '<table border="1" cellspacing="0" cellpadding="3"><tr>' + (o.check ? '<th></th>' : '');
                o.columns.forEach(function (c) { h += '<th>' + c[1] + '</th>'; });
                h += (o.actions ? '<th>操作</th>' : '') + '</tr>';
                g.rows.forEach(function (row) {
                    h += '<tr>' + (o.check ? '<td><input type="checkbox" class="sb-check" value="' + SB.html(row.id) + '"></td>' : '');
                    o.columns.forEach(function (c) { h += '<td>' + (c[2] ? c[2](row) : SB.html(row[c[0]])) + '</td>'; });
                    h += (o.actions ? '<td>' + o.actions(row) + '</td>' : '') + '</tr>';
                });
                (d.footer || []).forEach(function (row) {
                    h += '<tr>' + (o.check ? '<td></td>' : '');
                    o.columns.forEach(function (c) { h += '<td>' + (row[c[0]] == null ? '' : row[c[0]]) + '</td>'; });
                    h += (o.actions ? '<td></td>' : '') + '</tr>';
                });
                h += '</table>';
                if (o.paged !== false) {
                    var pages = Math.max(1, Math.ceil(g.total / size));
                    h += '<p>共' + g.total + '条 第' + g.page + '/' + pages + '页 '
                        + (g.page > 1 ? SB.link('上一页', 'this.closest(\'div\').sbGrid.load(' + (g.page - 1) + ')') : '')
                        + (g.page < pages ? SB.link('下一页', 'this.closest(\'div\').sbGrid.load(' + (g.page + 1) + ')') : '') + '</p>';
                }
                el.innerHTML = h;
            });
        };
        g.reload = function (page) {
            g.load(page == 'last' ? Math.ceil((g.total + 1) / size) : g.page);
        };
        el.sbGrid = g;
        return g;
    }
};
