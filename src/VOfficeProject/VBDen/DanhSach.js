// Client functions of the incoming-document lists: the Id of the row selected in the grid, and the
// dialogs the lists open for it (the page sets ChuyenXuLyUrl, the dialog of its per-row button).
function SelectedId() {
    var r = document.querySelector('tr.rgSelectedRow[data-keys]');
    return r ? JSON.parse(r.getAttribute('data-keys')).Id : null;
}
function OpenDialog(url, name) {
    var id = SelectedId();
    if (id == null) { radalert('Chọn một văn bản.'); return false; }
    radopen(url + (url.indexOf('?') < 0 ? '?' : '&') + 'Id=' + id, name);
    return false;
}
function OnClickChuyenXL(id) { radopen(ChuyenXuLyUrl + '?Id=' + id, 'ChuyenXuLyDialog'); }
function ShowCapNhatTrangThai() { return OpenDialog('/VBDen/VbChuaPheXuLy_CapNhatTrangThai.aspx', 'CapNhatTrangThaiDialog'); }
