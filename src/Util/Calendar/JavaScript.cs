namespace ProEdit2.Util.Calendar
{
	/// <summary>
	/// The client script of the popup calendar.
	/// </summary>
	internal class JavaScript
	{
		/// <summary>
		/// A complete script element defining the global Calendar object. Calendar.setup({inputField, button})
		/// makes a click on the button open a month view below it; a click on a day writes the date into the
		/// input as yyyy-MM-dd and closes the view. The input is looked up by id, then by name.
		/// </summary>
		internal static string JS = @"
<script type=""text/javascript"">
var Calendar = {
	months: ['January', 'February', 'March', 'April', 'May', 'June', 'July', 'August', 'September', 'October', 'November', 'December'],
	days: ['Mon', 'Tue', 'Wed', 'Thu', 'Fri', 'Sat', 'Sun'],
	current: null,

	// Wires the trigger button to open the month view for the given input field.
	setup: function (p) {
		var btn = document.getElementById(p.button);
		if (!btn) return;
		btn.style.cursor = 'pointer';
		btn.onclick = function () { Calendar.toggle(p); return false; };
	},

	// Form fields usually carry only a name, so fall back to the first element with that name.
	field: function (id) {
		return document.getElementById(id) || document.getElementsByName(id)[0];
	},

	parse: function (s) {
		var m = /^\s*(\d{4})-(\d{1,2})-(\d{1,2})/.exec(s || ''), t;
		if (m) return new Date(+m[1], m[2] - 1, +m[3]);
		t = Date.parse(s);
		return isNaN(t) ? null : new Date(t);
	},

	// yyyy-MM-dd, which DateTime.Parse accepts under any culture.
	format: function (d) {
		var m = d.getMonth() + 1, day = d.getDate();
		return d.getFullYear() + '-' + (m < 10 ? '0' : '') + m + '-' + (day < 10 ? '0' : '') + day;
	},

	toggle: function (p) {
		var open = Calendar.current && Calendar.current.params === p;
		Calendar.close();
		if (open) return;
		var input = Calendar.field(p.inputField), btn = document.getElementById(p.button);
		if (!input) return;
		var sel = Calendar.parse(input.value), base = sel || new Date();
		var r = btn.getBoundingClientRect(), de = document.documentElement;
		var div = document.createElement('div');
		div.className = 'calendar';
		div.style.position = 'absolute';
		div.style.zIndex = 1000;
		div.style.left = (r.left + (window.pageXOffset || de.scrollLeft)) + 'px';
		div.style.top = (r.bottom + (window.pageYOffset || de.scrollTop)) + 'px';
		document.body.appendChild(div);
		Calendar.current = { params: p, div: div, input: input, sel: sel, year: base.getFullYear(), month: base.getMonth() };
		Calendar.draw();
	},

	close: function () {
		var c = Calendar.current;
		if (c && c.div.parentNode) c.div.parentNode.removeChild(c.div);
		Calendar.current = null;
	},

	move: function (n) {
		var c = Calendar.current, d = new Date(c.year, c.month + n, 1);
		c.year = d.getFullYear();
		c.month = d.getMonth();
		Calendar.draw();
	},

	pick: function (day) {
		var c = Calendar.current;
		c.input.value = Calendar.format(new Date(c.year, c.month, day));
		Calendar.close();
	},

	el: function (tag, cls, text, parent) {
		var e = document.createElement(tag);
		if (cls) e.className = cls;
		if (text != null) e.appendChild(document.createTextNode(text));
		if (parent) parent.appendChild(e);
		return e;
	},

	same: function (a, y, m, d) {
		return a.getFullYear() == y && a.getMonth() == m && a.getDate() == d;
	},

	draw: function () {
		var c = Calendar.current, el = Calendar.el, now = new Date(), i, j, day, cls, tr, td;
		c.div.innerHTML = '';
		var table = el('table', null, null, c.div);
		table.cellSpacing = 0;
		table.cellPadding = 0;
		var thead = el('thead', null, null, table);
		tr = el('tr', 'headrow', null, thead);
		td = el('td', 'button nav', '\u00ab', tr);
		td.onclick = function () { Calendar.move(-1); };
		td = el('td', 'title', Calendar.months[c.month] + ' ' + c.year, tr);
		td.colSpan = 5;
		td = el('td', 'button nav', '\u00bb', tr);
		td.onclick = function () { Calendar.move(1); };
		tr = el('tr', 'daynames', null, thead);
		for (i = 0; i < 7; i++) el('td', i > 4 ? 'name weekend' : 'name', Calendar.days[i], tr);
		var tbody = el('tbody', null, null, table);
		var first = (new Date(c.year, c.month, 1).getDay() + 6) % 7;	// Monday first
		var count = new Date(c.year, c.month + 1, 0).getDate();
		for (i = 0; i * 7 - first < count; i++) {
			tr = el('tr', null, null, tbody);
			for (j = 0; j < 7; j++) {
				day = i * 7 + j - first + 1;
				if (day < 1 || day > count) {
					el('td', 'day emptycell', null, tr);
					continue;
				}
				cls = 'day';
				if (j > 4) cls += ' weekend';
				if (Calendar.same(now, c.year, c.month, day)) cls += ' today';
				if (c.sel && Calendar.same(c.sel, c.year, c.month, day)) cls += ' selected';
				td = el('td', cls, String(day), tr);
				td.onclick = (function (d) { return function () { Calendar.pick(d); }; })(day);
			}
		}
		var tfoot = el('tfoot', null, null, table);
		tr = el('tr', 'footrow', null, tfoot);
		td = el('td', 'button', 'Close', tr);
		td.colSpan = 7;
		td.onclick = Calendar.close;
	}
};
</script>
";
	}
}
