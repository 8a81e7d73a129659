// Client helpers of the outgoing-document lists: the id of the row selected in the grid, and the
// dialogs opened on it (the pages' RadWindows; a dialog closes with CloseAndRebind).
function selectedId() {
    var box = document.querySelector('input[data-sel]:checked');
    return box ? JSON.parse(box.closest('tr').getAttribute('data-keys') || '{}').Id : null;
}
function openOnSelected(url, win) {
    var id = selectedId();
    if (!id) { radalert('Chưa chọn văn bản!'); return false; }
    radopen(url + (url.indexOf('?') < 0 ? '?' : '&') + 'Id=' + id, win);
    return false;
}
function ShowAddForm(url, win) { radopen(url, win); return false; }
// TrinhLDPhong_ChonVB (opened in the TimVBDen window) hands back the incoming documents chosen as
// { IdList, SoGhiSoList }: they fill the form's "replies to" fields.
function TimVBDenClosed(arg) {
    document.querySelector('[id$=hdTraLoiCongVanList]').value = arg.IdList;
    document.querySelector('[id$=txtTraLoiCongVan]').value = arg.SoGhiSoList;
}
