// Client helpers of the internal-document lists, next to /VBDi/VBDi.js (selectedId, openOnSelected, ShowAddForm):
// the dialogs opened from a row or from the detail control's state link, and the pages that act on every
// checked document at once (?AllId=1,2,).
function OnClickChuyenXL(id) { radopen('/VBNoiBo/VBMoiNhap_ChuyenXuLy.aspx?Id=' + id, 'ChuyenXuLyDialog'); }
function ShowCapNhatTrangThai() { return openOnSelected('/VBNoiBo/CapNhatTrangThaiVB.aspx', 'ChoYKienDialog'); }
function openOnChecked(url, win) {
    var ids = '', boxes = document.querySelectorAll('input[data-sel]:checked');
    for (var i = 0; i < boxes.length; i++) ids += JSON.parse(boxes[i].closest('tr').getAttribute('data-keys')).Id + ',';
    if (!ids) { radalert('Chưa chọn văn bản!'); return false; }
    radopen(url + '?AllId=' + ids, win);
    return false;
}
function ShowDetail(sender, args) { radopen('/VBNoiBo/VBTongHop_Xem.aspx?Id=' + args.getDataKeyValue('Id'), 'DetailDialog'); }
