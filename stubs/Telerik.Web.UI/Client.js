// Stands in for the client library of Telerik UI for ASP.NET AJAX: only the functions the pages call
// ($find(id).ajaxRequest, the grid's selected rows, radopen, GetRadWindow, radalert, radconfirm, Sys.Application.add_load) and the
// small helpers the stand-in controls render calls to (row selection, tree, tabs, menus, autocomplete).
(function (w) {
    if (w.__rad) return;
    var d = w.document, comps = {}, wins = {};
    function pb(target, arg) { w.__doPostBack(target, arg); }
    function boxes(grid) { return grid.querySelectorAll('input[data-sel]'); }
    function keyed(tr) { var keys = JSON.parse(tr.getAttribute('data-keys') || '{}'); return { getDataKeyValue: function (name) { return keys[name]; } }; }
    function mark(box) { var tr = box.closest('tr'); if (tr) tr.className = box.checked ? 'rgSelectedRow' : 'rgRow'; }
    w.__rad = {
        reg: function (ids, comp) { for (var i = 0; i < ids.length; i++) comps[ids[i]] = comp; },
        ajax: function (ids, uniqueId) {
            this.reg(ids, {
                ajaxRequest: function (arg) { pb(uniqueId, arg == null ? '' : String(arg)); },
                ajaxRequestWithTarget: function (target, arg) { pb(target, arg == null ? '' : String(arg)); }
            });
        },
        win: function (name, cfg) { wins[name] = cfg; },
        // Grid rows: a click on a row selects it (or posts back when the grid asks for it); clicks on links,
        // buttons and inputs inside the row do their own work.
        row: function (tr, e, multi, rowSelect, target, arg) {
            var t = e.target, box = tr.querySelector('input[data-sel]');
            if (t !== box && t.closest('a,input,select,textarea,button,label')) return;
            if (target && t !== box) { pb(target, arg); return; }
            if (t !== box && !rowSelect) return;
            if (t !== box) box.checked = !box.checked;
            if (!multi && box.checked) {
                var all = boxes(tr.closest('table'));
                for (var i = 0; i < all.length; i++) if (all[i] !== box) { all[i].checked = false; mark(all[i]); }
            }
            mark(box);
        },
        // ClientSettings.ClientEvents.OnRowDblClick(sender, args): args.getDataKeyValue reads ClientDataKeyNames.
        rowEvent: function (tr, handler) {
            var f = w[handler];
            if (f) f(null, keyed(tr));
        },
        // $find(grid).get_masterTableView().get_selectedItems(): the checked rows, whose getDataKeyValue reads ClientDataKeyNames.
        grid: function (ids, id) {
            this.reg(ids, { get_masterTableView: function () { return { get_selectedItems: function () {
                var r = [], b = d.getElementById(id).querySelectorAll('input[data-sel]:checked');
                for (var i = 0; i < b.length; i++) r.push(keyed(b[i].closest('tr')));
                return r;
            } }; } });
        },
        all: function (head) {
            var all = boxes(head.closest('table'));
            for (var i = 0; i < all.length; i++) { all[i].checked = head.checked; mark(all[i]); }
        },
        // Tree: client-side selection into the hidden field, expand/collapse, context menus.
        node: function (a, field, path) {
            var tree = a.closest('.RadTreeView'), sel = tree.querySelectorAll('.rtSelected');
            for (var i = 0; i < sel.length; i++) sel[i].className = '';
            a.className = 'rtSelected';
            d.getElementById(field).value = path;
            return false;
        },
        toggle: function (s) {
            var ul = s.parentNode.querySelector('ul');
            if (!ul) return;
            var open = ul.style.display === 'none';
            ul.style.display = open ? '' : 'none';
            s.innerHTML = open ? '&minus;' : '+';
        },
        menu: function (e, id, path) {
            var m = d.getElementById(id);
            m.setAttribute('data-path', path);
            m.style.cssText = 'display:block;position:absolute;background:#fff;border:1px solid #888;z-index:8000;left:' + e.pageX + 'px;top:' + e.pageY + 'px';
            setTimeout(function () { d.addEventListener('click', function h() { m.style.display = 'none'; d.removeEventListener('click', h); }); }, 0);
            return false;
        },
        menuClick: function (a, target, index) { pb(target, 'Menu$' + a.parentNode.getAttribute('data-path') + '$' + index); return false; },
        // Tabs: switch the page view on the client, or post back when the strip asks for it.
        tab: function (field, index, multiPage, target) {
            if (target) { pb(target, String(index)); return false; }
            d.getElementById(field).value = index;
            var strip = d.getElementById(field).parentNode, tabs = strip.querySelectorAll('a[data-tab]');
            for (var i = 0; i < tabs.length; i++) tabs[i].className = tabs[i].getAttribute('data-tab') == index ? 'rtsSelected' : '';
            var mp = multiPage && d.getElementById(multiPage);
            if (mp) {
                d.getElementById(multiPage + '_index').value = index;
                var views = mp.querySelectorAll(':scope > div[data-pv]');
                for (var j = 0; j < views.length; j++) views[j].style.display = j == index ? '' : 'none';
            }
            return false;
        },
        // AutoCompleteBox: suggestions from the page method named in WebServiceSettings.
        suggest: function (input, path, method, requesting) {
            var x = new XMLHttpRequest(), ctx = { Text: input.value.split(';').pop().trim() };
            if (requesting && w[requesting]) w[requesting](input, { get_context: function () { return ctx; } });
            x.open('POST', path + '/' + method);
            x.setRequestHeader('Content-Type', 'application/json; charset=utf-8');
            x.onload = function () {
                var list = d.getElementById(input.getAttribute('list')), r = JSON.parse(x.responseText), items = (r.d || r).Items || [];
                list.innerHTML = '';
                for (var i = 0; i < items.length; i++) { var o = d.createElement('option'); o.value = items[i].Text; list.appendChild(o); }
            };
            x.send(JSON.stringify({ context: ctx }));
        }
    };
    // Pages with a ScriptManager (RadScriptManager, the admin master's asp:ScriptManager) also load MS Ajax, whose own $find comes later:
    // the stand-in's components are looked up first, then MS Ajax's.
    var msFind = w.$find || null, find = function (id, p) { return comps[id] || (msFind ? msFind(id, p) : null); };
    try { Object.defineProperty(w, '$find', { configurable: true, get: function () { return find; }, set: function (f) { msFind = f; } }); }
    catch (e) { w.$find = find; }
    if (!w.Sys) w.Sys = { Application: { add_load: function (f) { w.addEventListener('load', function () { f(w.Sys.Application, {}); }); } } };
    // A dialog is an overlay holding an iframe; the page inside reaches it through frameElement.radWindow.
    w.radopen = function (url, name) {
        var cfg = wins[name] || {}, bg = d.createElement('div'), box = d.createElement('div'), bar = d.createElement('div'),
            x = d.createElement('a'), f = d.createElement('iframe');
        var wnd = {
            BrowserWindow: w,
            close: function () { setTimeout(function () { if (bg.parentNode) bg.parentNode.removeChild(bg); }, 0); }
        };
        bg.style.cssText = 'position:fixed;left:0;top:0;right:0;bottom:0;background:rgba(0,0,0,.3);z-index:9000';
        box.style.cssText = 'position:absolute;left:50%;top:50%;transform:translate(-50%,-50%);background:#fff;border:1px solid #888;max-width:95%;max-height:95%;display:flex;flex-direction:column;'
            + 'width:' + (cfg.width || '800px') + ';height:' + (cfg.height || '500px');
        bar.style.cssText = 'display:flex;justify-content:space-between;padding:2px 6px;border-bottom:1px solid #888';
        bar.appendChild(d.createTextNode(cfg.title || ''));
        x.href = '#'; x.innerHTML = '&times;'; x.onclick = function () { wnd.close(); return false; };
        bar.appendChild(x);
        f.style.cssText = 'flex:1;border:0;width:100%';
        f.name = name || '';
        f.radWindow = wnd;
        f.src = url || cfg.url || 'about:blank';
        box.appendChild(bar); box.appendChild(f); bg.appendChild(box); d.body.appendChild(bg);
        return wnd;
    };
    if (!w.GetRadWindow) w.GetRadWindow = function () { return w.radWindow || (w.frameElement && w.frameElement.radWindow) || null; };
    w.radalert = function (text) { w.alert(String(text).replace(/<br\s*\/?>/gi, '\n').replace(/<[^>]+>/g, '')); return false; };
    w.radconfirm = function (text, callback) {
        var ok = w.confirm(String(text).replace(/<br\s*\/?>/gi, '\n').replace(/<[^>]+>/g, ''));
        if (callback) callback(ok);
        return false;
    };
    var css = d.createElement('style');
    css.textContent = '.rgSelectedRow td,.rtSelected,.rtsSelected{background:#cde3f7}';
    d.head.appendChild(css);
})(window);
