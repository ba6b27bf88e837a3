// The line items of a delivery note (Insert and Edit pages): a table (#lines) of projects picked in the project picker
// N47_Project_Select.aspx (the chosen customer's projects, handed back to selectProjects), each with spe, unit, number
// and price; on submit the rows are written into the hidden field as the JSON array N47_DeliveryNote_BLL reads:
// [{id, index, spe, unit, number, price}], with each line's project name; after a postback the table is rebuilt from it.
var Lines = {
    init: function (hfId, customerId) {
        var customer = document.getElementById(customerId), hf = document.getElementById(hfId), saved = JSON.parse(hf.value || '[]');
        if (saved.length) {
            document.querySelectorAll('#lines tr[data-id]').forEach(function (tr) { tr.remove(); });
            saved.forEach(function (l) { Lines.add(l.id, l.name, l.spe, l.unit, l.number, l.price); });
        }
        document.getElementById('project').onclick = function () {
            SB.open('../N47_Project/N47_Project_Select.aspx?customer=' + customer.value);
        };
        window.selectProjects = function (rows) {
            rows.forEach(function (p) { Lines.add(p.id, p.p_name, p.p_spe, p.p_unit, p.p_quantity, p.p_unitPrice || ''); });
        };
        document.forms[0].addEventListener('submit', function () {
            var rows = document.querySelectorAll('#lines tr[data-id]');
            hf.value = JSON.stringify(Array.prototype.map.call(rows, function (tr, i) {
                var v = tr.querySelectorAll('input');
                return { id: tr.getAttribute('data-id'), name: tr.cells[0].textContent, index: i + 1, spe: v[0].value, unit: v[1].value,
                    number: parseInt(v[2].value || 0, 10), price: parseFloat(v[3].value || 0) };
            }));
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
