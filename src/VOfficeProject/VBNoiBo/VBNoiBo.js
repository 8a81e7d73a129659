// Client functions of the internal-document lists, next to /VBDen/DanhSach.js (SelectedId, OpenDialog, SelectRow,
// OnClickChuyenXL): the forward dialog of the rows' button, the detail control's state link, the pages that act on
// every checked document at once (?AllId=1,2,), and the detail view of a search result.
var ChuyenXuLyUrl = '/VBNoiBo/VBMoiNhap_ChuyenXuLy.aspx';
function ShowCapNhatTrangThai() { return OpenDialog('/VBNoiBo/CapNhatTrangThaiVB.aspx', 'ChoYKienDialog'); }
function openOnChecked(url, win) {
    var ids = '', boxes = document.querySelectorAll('input[data-sel]:checked');
    for (var i = 0; i < boxes.length; i++) ids += JSON.parse(boxes[i].closest('tr').getAttribute('data-keys')).Id + ',';
    if (!ids) { radalert('Chưa chọn văn bản!'); return false; }
    radopen(url + '?AllId=' + ids, win);
    return false;
}
function ShowDetail(sender, args) { radopen('/VBNoiBo/VBTongHop_Xem.aspx?Id=' + args.getDataKeyValue('Id'), 'DetailDialog'); }
