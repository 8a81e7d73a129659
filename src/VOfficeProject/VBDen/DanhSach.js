// Client functions of the incoming-document lists: the Id of the row selected in the grid, and the
// dialogs the lists open for it (the page sets ChuyenXuLyUrl, the dialog of its per-row button).
function SelectedId() {
    var r = document.querySelector('tr.rgSelectedRow[data-keys]');
    return r ? JSON.parse(r.getAttribute('data-keys')).Id : null;
}
function WithId(url, id) { return url + (url.indexOf('?') < 0 ? '?' : '&') + 'Id=' + id; }
function OpenDialog(url, name) {
    var id = SelectedId();
    if (id == null) { radalert('Chọn một văn bản.'); return false; }
    radopen(WithId(url, id), name);
    return false;
}
function OnClickChuyenXL(id) { radopen(WithId(ChuyenXuLyUrl, id), 'ChuyenXuLyDialog'); }
function ShowCapNhatTrangThai() { return OpenDialog('/VBDen/VbChuaPheXuLy_CapNhatTrangThai.aspx', 'CapNhatTrangThaiDialog'); }
// A link inside a row makes that row the only selected one before it posts back.
function SelectRow(a) {
    var tr = a.closest('tr'), all = tr.closest('table').querySelectorAll('input[data-sel]');
    for (var i = 0; i < all.length; i++) { all[i].checked = all[i].closest('tr') === tr; all[i].closest('tr').className = all[i].checked ? 'rgSelectedRow' : 'rgRow'; }
    return true;
}
