/*
 * Shows the summary of an outgoing document identified by the "Id" query-string value and lets the
 * current user send it back with a written opinion. On first load the page fills the number,
 * summary and document-type labels. On submit it updates the user's node in the XML processing
 * flow and sets status 99. It also resets the recipient lists and appends matching entries to the
 * log and opinion XML columns. All changes are saved in one SubmitChanges call before a client
 * script closes the window.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Data.OleDb;

using System.Data;
using System.Data.SqlClient;
using VOfficeProject;

public partial class VBDi_VBDaKy_TraLai : System.Web.UI.Page
{
    DataClassesDataContext db;
    protected void Page_Load(object sender, EventArgs e)
    {
        db = new DataClassesDataContext();
        if (!IsPostBack)
        {
            // Runs only on the first request, so postbacks keep the label values held in view
            // state.
            loadDetail();
        }
    }
    private void loadDetail()
    {
        DataClassesDataContext db = new DataClassesDataContext();
        List<clsUsers> lst = new List<clsUsers>();
        foreach (var item in from o in db.DanhBas where o.PhongBan.Contains("8#Lãnh đạo Cảng vụ;") select o)
        {
            clsUsers node = new clsUsers();
            node.UserName = item.MaDanhBa;
            node.TenTaiKhoan = item.HoVaTen;
            var chucvuvb = "-";
            foreach (var cvu in item.ChucVu.Split(';'))
            {
                if (cvu != null && cvu != "")
                {
                    string[] mChuVu = cvu.Split('#');
                    chucvuvb += db.DM_ChucVus.FirstOrDefault(o => o.Id == Convert.ToInt32(mChuVu[0])).MaChucVu + ",";
                }
            }
            chucvuvb = chucvuvb.Substring(0, chucvuvb.Length - 1);
            node.TenTaiKhoan += chucvuvb;
            lst.Add(node);
        }

        #region [ Detail ]
        // The same query-string Id is read again in hlSubmit_Click, so both handlers work on the
        // same record.
        int Id = Convert.ToInt32(Request.QueryString["Id"]);
        var detail = db.VanBanDi_nqts.FirstOrDefault(o => o.Id == Id);
        List<clsLuongXuLy> lstLuongXuLy = XuLy.Convert_LuongXuLy_toList(detail.LuongXuLy).Where(o => o.NodeID != ";root;").ToList();

        lblSoVanBanGoc.Text = detail.SoGhiSo;
        if (detail.TrichYeu != null)
        {
            lblTrichYeu.Text = detail.TrichYeu;
        }

        // The type label is filled only when the document's LoaiVanBanId matches a row; otherwise
        // it keeps its markup text.
        VOfficeProject.DM_LoaiVanBan lv = db.DM_LoaiVanBans.FirstOrDefault(o => o.Id == detail.LoaiVanBanId);
        if (lv != null)
        {
            lblPhanLoai.Text = lv.TenLoaiVanBan;
        }

        #endregion
    }
    protected void hlSubmit_Click(object sender, EventArgs e)
    {
        DataClassesDataContext db = new DataClassesDataContext();
      
     
        int Id = Convert.ToInt32(Request.QueryString["Id"]);
        var detail = db.VanBanDi_nqts.FirstOrDefault(o => o.Id == Id);
        var detailUser = db.DanhBas.FirstOrDefault(o => o.MaDanhBa == User.Identity.Name);

        List<clsLuongXuLy> lstLuongXuLy = XuLy.Convert_LuongXuLy_toList_VBD(detail.LuongXuLy);
        // Takes the first flow node whose Title contains the user's full name; if none matches,
        // the flow XML is left unchanged.
        clsLuongXuLy node = lstLuongXuLy.FirstOrDefault(o => o.Title.Contains(detailUser.HoVaTen));
        if (node != null)
        {
            // The "Trả lại: " prefix marks this opinion as a return rather than an approval.
            node.DaChoYKien = "Trả lại: " + txtYKienXuLy.Text;
            node.ThoiGianChoYKien = DateTime.Now.ToString("dd/MM/yyyy HH:mm:ss");
            detail.LuongXuLy = XuLy.Convert_LuongXuLy_ToXML_VBD(lstLuongXuLy);
        }
        detail.TrangThai = 99;
        // Null lists become empty strings so the append below yields "name;" rather than depending
        // on null concatenation.
        if (detail.DanhSachNguoiChoYKien == null)
        {
            detail.DanhSachNguoiChoYKien = "";
        }
        if (detail.DanhSachNguoiDangXuLy == null)
        {
            detail.DanhSachNguoiDangXuLy = "";
        }
        detail.DanhSachNguoiChuaXuLy = "";
        // Entries are kept as user names each followed by ';', so a second user gives "a;b;".
        detail.DanhSachNguoiChoYKien += User.Identity.Name + ";";
        detail.SoGhiSo = "";
        detail.DanhSachNguoiXem = "";

        #region [ Luu Log ]
        List<clsNhatKy> log = XuLy.Convert_NhatKy_toList(detail.vbdLog);
        var nhatky = new clsNhatKy();
        // STT continues the existing numbering: with 3 logged entries the new one is "4".
        nhatky.STT = (log.Count() + 1).ToString();
        nhatky.ID = Guid.NewGuid().ToString();
        nhatky.User = detailUser.HoVaTen;
        nhatky.UserName = detailUser.MaDanhBa;
        nhatky.Time = DateTime.Now;
        nhatky.Title = "Trả lại văn bản";
        nhatky.Body = txtYKienXuLy.Text;
        log.Add(nhatky);
        detail.vbdLog = XuLy.Convert_NhatKy_ToXML(log);

        #endregion
        #region [ Luu Ykien Xu Ly ]
        List<clsYKienXuLy> lstYKien = XuLy.Convert_YKienXuLy_toList(detail.YKienXuLy);
        clsYKienXuLy objYKien = new clsYKienXuLy();
        objYKien.STT = (lstYKien.Count() + 1).ToString();
        objYKien.Id = Guid.NewGuid().ToString();
        objYKien.User = nhatky.User;
        objYKien.UserName = detailUser.MaDanhBa;
        objYKien.Time = DateTime.Now;
        objYKien.Title = "Trả lại văn bản";
        objYKien.Body = txtYKienXuLy.Text;
        lstYKien.Add(objYKien);
        detail.YKienXuLy = XuLy.Convert_YKienXuLy_ToXML(lstYKien);
        #endregion


        // Flow, status, list, log and opinion changes are all written together in this single
        // save.
        db.SubmitChanges();
        // The client-side CloseAndRebind function runs on the reloaded page once the save has
        // succeeded.
        ClientScript.RegisterStartupScript(this.Page.GetType(), "mykey", "CloseAndRebind();", true);
    }
}
