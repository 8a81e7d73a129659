// Client helpers of the exchange lists: the hub document (DocId) of the row selected in the grid, and
// the dialog opened on it (the pages' RadWindows; a dialog closes with CloseAndRebind).
function openOnSelected(url, win) {
    var box = document.querySelector('input[data-sel]:checked');
    var id = box ? JSON.parse(box.closest('tr').getAttribute('data-keys') || '{}').DocId : null;
    if (!id) { radalert('Chưa chọn văn bản!'); return false; }
    radopen(url + '?Id=' + encodeURIComponent(id), win);
    return false;
}
