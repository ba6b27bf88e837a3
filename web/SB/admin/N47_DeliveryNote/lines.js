// The line items of a delivery note (Insert and Edit pages): a table (#lines) of projects picked from the project
// Dataview (filtered by the chosen customer), each with spe, unit, number and price; on submit the rows are written
// into the hidden field as the JSON array N47_DeliveryNote_BLL reads: [{id, index, spe, unit, number, price}].
var Lines = {
    init: function (hfId, customerId) {
        var customer = document.getElementById(customerId), select = document.getElementById('project');
        customer.onchange = function () { Lines.load(select, customer.value); };
        Lines.load(select, customer.value);
        select.onchange = function () {
            var p = select.options[select.selectedIndex].row;
            if (p) Lines.add(p.id, p.p_name, p.p_spe, p.p_unit, p.p_quantity, p.p_unitPrice || '');
            select.selectedIndex = 0;
        };
        document.forms[0].addEventListener('submit', function () {
            var rows = document.querySelectorAll('#lines tr[data-id]');
            document.getElementById(hfId).value = JSON.stringify(Array.prototype.map.call(rows, function (tr, i) {
                var v = tr.querySelectorAll('input');
                return { id: tr.getAttribute('data-id'), index: i + 1, spe: v[0].value, unit: v[1].value,
                    number: parseInt(v[2].value || 0, 10), price: parseFloat(v[3].value || 0) };
            }));
        });
    },
    load: function (select, customer) {
        SB.post('../N47_Project/N47_Project_Dataview.aspx', { page: 1, rows: 1000, p_customer: customer }, function (d) {
            select.innerHTML = '<option value="">--添加项目--</option>';
            d.rows.forEach(function (p) { select.appendChild(new Option(p.p_name, p.id)).row = p; });
        });
    },
    add: function (id, name, spe, unit, number, price) {
        var tr = document.getElementById('lines').insertRow(-1);
        tr.setAttribute('data-id', id);
        tr.innerHTML = '<td>' + SB.html(name) + '</td>' + [spe, unit, number, price].map(function (v) {
            return '<td><input value="' + SB.html(v) + '" /></td>';
        }).join('') + '<td>' + SB.link('删除', 'Lines.remove(this)') + '</td>';
    },
    remove: function (a) { a.closest('tr').remove(); }
};
