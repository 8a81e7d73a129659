/*
 * Lets a user write, edit, view and reply to internal messages, and saves them as drafts or sends
 * them, on a dialog page driven by the "idx" and "Id" query values. Page_Load checks that the
 * current user sent or received message Id and makes a year/month upload folder. On first load it
 * fills the form through bindData, or for idx "chon" from the message object that btnTimVB_Click
 * stores under the session key "TinNhap". hlDraft_Click and hlSubmit_Click store the form as a
 * message row, save uploaded files and add file rows, taking each new id as the table's max plus
 * one. Sending also adds one received copy per recipient in the comma-separated list. The two
 * grids derive their rows from the recipient text box and from the message's files.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Telerik.Web.UI;
using System.IO;

namespace VOfficeProject.TNNB
{
    public partial class TinNhanNoiBo_Detail : System.Web.UI.Page
    {
        /// <summary>
        /// One data context per request, created in Page_Load; every handler below uses it, so it
        /// depends on Page_Load having run first, as ASP.NET does before postback events.
        /// </summary>
        DataClassesDataContext db;

        /// <summary>
        /// Absolute disk path of the upload root, ending in a backslash; the static folderPath is
        /// initialised before instance initialisers run, so it is already set here. Page_Load
        /// appends the year and month folders.
        /// </summary>
        public string des = System.Web.HttpContext.Current.Server.MapPath("~")
                         + "\\Uploads\\" + folderPath + "\\";
        public static string folderPath = "TinNhanNoiBofile";
        /// <summary>
        /// Virtual counterpart of des; after Page_Load it reads
        /// "/Uploads/TinNhanNoiBofile/&lt;year&gt;/&lt;month&gt;/", with the month unpadded, and it
        /// prefixes every stored file Path.
        /// </summary>
        public string resultPath = "/Uploads/" + folderPath;
        protected void Page_Load(object sender, EventArgs e)
        {
            db = new DataClassesDataContext();
            // The ownership check runs only when an Id is given, so a new message with no Id skips
            // it.
            if (!string.IsNullOrEmpty(Request.QueryString["Id"]))
            {
                int Id = Convert.ToInt32(Request.QueryString["Id"]);
                // Fails both when the message does not exist and when the user is neither its
                // sender nor its recipient.
                if (!db.TinNhanNoiBos.Any(o => o.Id == Id && (o.NguoiGui == User.Identity.Name || o.NguoiNhan == User.Identity.Name)))
                {
                    Response.Redirect("/NotPermission.html");
                }
            }
            // Directory.CreateDirectory makes the year folder on the first request that falls in a
            // new year.
            des = des + System.DateTime.Now.Year.ToString();
            if (!Directory.Exists(des))
            {
                Directory.CreateDirectory(des);
            }

            //Add Month folder
            des = des + @"\" + System.DateTime.Now.Month;
            if (!Directory.Exists(des))
            {
                Directory.CreateDirectory(des);
            }

            //Result path
            resultPath = resultPath + "/" + System.DateTime.Now.Year + "/" + System.DateTime.Now.Month + "/";
            // Check GET parameters
            if (!IsPostBack)
            {
                ViewState["_PageID"] = new Random().Next().ToString();

                // idx selects the mode: "edit", "detail" (read-only), "reply" (prefilled answer)
                // or "chon" (restore after picking accounts).
                if (Request.QueryString["idx"] == "edit")
                {
                    bindData();
                }
                else if (Request.QueryString["idx"] == "detail")
                {
                    bindData();

                    if (Request.QueryString["idx"] == "detail")
                    {
                        // Detail mode is made read-only by hiding both grids' delete columns,
                        // disabling the editor and search button, and hiding the upload box and
                        // send button.
                        rgDinhKem.MasterTableView.GetColumn("Delete").Display = false;
                        rgGuiToiLst.MasterTableView.GetColumn("Delete").Display = false;
                        reNoiDung.Enabled = false;
                        rauFiles.Visible = false;
                        btnTimVB.Enabled = false;
                        hlSubmit.Visible = false;
                    }
                }
                else if (Request.QueryString["idx"] == "reply")
                {
                    bindData();

                    // The prefix is added only once, so replying to a reply does not stack "Trả
                    // lời: " prefixes.
                    if (!txtTieuDe.Text.Contains("Trả lời: "))
                    {
                        txtTieuDe.Text = "Trả lời: " + txtTieuDe.Text;
                    }

                    // A reply keeps the original subject but starts with an empty body.
                    reNoiDung.Content = "";
                }
                else if (Request.QueryString["idx"] == "chon")
                {
                    if (Session["TinNhap"] != null)
                    {
                        try
                        {
                            // Restores only subject, body and recipients; a cast failure is shown
                            // in lblStatus instead of breaking the page.
                            TinNhanNoiBo data = (TinNhanNoiBo)Session["TinNhap"];
                            txtTieuDe.Text = data.Chude;
                            reNoiDung.Content = data.NoiDung;
                            txtGuiToi.Text = data.NhomNhan;
                        }
                        catch (Exception ex)
                        {
                            lblStatus.Text = ex.Message;
                            lblStatus.Visible = true;
                        }
                    }
                    else
                    {
                        txtTieuDe.Text = "Không nhận được session";
                    }
                }
            }
        }

        /// <summary>
        /// Loads message Id into the subject, body and recipient boxes, building a reply's
        /// recipient list when idx is "reply". For a received message it also records the current
        /// user as the viewer and saves that change.
        /// </summary>
        private void bindData()
        {
            int thisId = Convert.ToInt32(Request.QueryString["Id"]);
            TinNhanNoiBo itemData = db.TinNhanNoiBos.FirstOrDefault(o => o.Id == thisId);
            txtTieuDe.Text = itemData.Chude;
            reNoiDung.Content = itemData.NoiDung;

            if (Request.QueryString["idx"] == "reply")
            {
                // The reply goes first to the original sender, in the same "Name<code>," form the
                // send fan-out parses.
                DanhBa nguoiGui = db.DanhBas.FirstOrDefault(o => o.MaDanhBa.Equals(itemData.NguoiGui));
                string guiToi = nguoiGui.HoVaTen + "<" + nguoiGui.MaDanhBa + ">,";
                DanhBa nguoiTraLoi = db.DanhBas.FirstOrDefault(o => o.MaDanhBa.Equals(this.User.Identity.Name));
                string traLoi = nguoiTraLoi.HoVaTen + "<" + nguoiTraLoi.MaDanhBa + ">,";
                // The replier is left out of a copy of the list, so the mark-read SubmitChanges below
                // keeps the original's recipients as they are.
                string nhomNhan = itemData.NhomNhan;
                if (nhomNhan != null)//truong hop lui de trl
                {
                    // Both the "Name<code>," form and a bare "code," form of the replier are
                    // removed. Example: NhomNhan "A<a>,B<b>," with replier b gives "A<a>,", so
                    // with sender S the box reads "S<s>,A<a>,".
                    nhomNhan = nhomNhan.Replace(traLoi, "");
                    nhomNhan = nhomNhan.Replace(nguoiTraLoi.MaDanhBa + ",", "");
                }
                txtGuiToi.Text = guiToi + nhomNhan;
            }
            else
            {
                txtGuiToi.Text = itemData.NhomNhan;
            }

            //Thêm vào người xem
            if(itemData.Loai == "Văn bản nhận")
            {                
                // The field is replaced, not appended to, so it holds only the latest viewer.
                itemData.DanhSachNguoiXem = ";" + this.User.Identity.Name + ";";
                db.SubmitChanges();
            }
        }

        /// <summary>
        /// Saves the form as a draft: an existing draft (by Id) is updated, anything else becomes a
        /// new draft row, and uploaded files are stored and linked to it. In detail mode it only
        /// closes the dialog.
        /// </summary>
        protected void hlDraft_Click(object sender, EventArgs e)
        {
            if (Request.QueryString["idx"] == "detail")
            {
                ClientScript.RegisterStartupScript(this.Page.GetType()
                               , "mykey", "CloseAndRebind();", true);
            }
            else if (txtTieuDe.Text.Length <= 1)
            {
                lblStatus.Text = "Bạn cần nhập các mục *";
            }
            else
            {
                TinNhanNoiBo itemData = new TinNhanNoiBo();
                itemData.Id = 0;
                bool isEdit = false;

                if (Request.QueryString["Id"] != null && Request.QueryString["Id"].ToString().Length > 0)
                {
                    int thisId = Convert.ToInt32(Request.QueryString["Id"]);
                    // A draft opened again is updated; any other message (a reply, a forward) is saved as a new draft.
                    itemData = db.TinNhanNoiBos.FirstOrDefault(o => o.Id == thisId && o.Loai.Equals("Văn bản nháp")) ?? itemData;
                    // isEdit is true only when a draft row was found, since a fresh object still
                    // has Id 0.
                    isEdit = itemData.Id != 0;
                }

                //Increase ID
                if (itemData.Id == 0)
                {
                    //Get ID + 1
                    int idNext = 1;

                    // Max over an empty table yields no value, so the count guard supplies 1;
                    // otherwise, for example, max 41 gives 42.
                    if (db.TinNhanNoiBos.Count() > 0)
                    {
                        idNext = db.TinNhanNoiBos.Max(o => o.Id) + 1;
                    }

                    itemData.Id = idNext;

                    //For new only
                    itemData.NguoiGui = this.User.Identity.Name;
                }

                //Update data
                itemData.Chude = txtTieuDe.Text;
                itemData.NoiDung = reNoiDung.Content;
                itemData.NhomNhan = txtGuiToi.Text;

                itemData.TrangThai = false;
                itemData.Loai = "Văn bản nháp";
                // Holds "FullName<user>" from the contact directory for the current user.
                itemData.DanhSachNguoiXem = db.DanhBas.FirstOrDefault(o => o.MaDanhBa.Equals(this.User.Identity.Name)).HoVaTen + "<" + this.User.Identity.Name + ">";
                itemData.NgayGui = DateTime.Now;

                // A found draft is already tracked by db, so SubmitChanges alone updates it.
                if (!isEdit)
                {
                    db.TinNhanNoiBos.InsertOnSubmit(itemData);
                }
                // The message row is saved before the file rows that reference itemData.Id.
                db.SubmitChanges();

                // Lấy id của file đính kèm
                long idTinNhanNoiBoFile = 0;

                // File ids continue from the current max; with max 10 the pre-increment below
                // gives 11, 12 and so on.
                if (db.TinNhanNoiBofiles.Count() > 0)
                {
                    idTinNhanNoiBoFile = db.TinNhanNoiBofiles.Max(o => o.Id);
                }

                //Save it uploaded files
                foreach (UploadedFile item in rauFiles.UploadedFiles)
                {
                    int countRepeat = 0;
                    string nameFile = item.GetNameWithoutExtension() + item.GetExtension();
                    // Maps to the month folder Page_Load created, so SaveAs has an existing
                    // directory.
                    string pathSaveFile = Server.MapPath("~" + resultPath);
                    string completeNameFile = Path.Combine(pathSaveFile, nameFile);

                    // Picks a free name by suffixing a counter: if "a.pdf" exists, try "a_1.pdf",
                    // then "a_2.pdf", keeping nameFile in step with the disk path.
                    while (File.Exists(completeNameFile))
                    {
                        countRepeat = countRepeat + 1;
                        completeNameFile = Path.Combine(pathSaveFile, item.GetNameWithoutExtension() + "_" + countRepeat.ToString() + item.GetExtension());
                        nameFile = item.GetNameWithoutExtension() + "_" + countRepeat.ToString() + item.GetExtension();
                    }

                    item.SaveAs(completeNameFile);

                    // Thêm vào trường dữ liệu của file
                    TinNhanNoiBofile itemFile = new TinNhanNoiBofile();

                    itemFile.Id = ++idTinNhanNoiBoFile;
                    itemFile.Name = nameFile;
                    itemFile.TinNhanNoiBoId = itemData.Id;
                    // Stores the virtual URL, not the disk path; rgDinhKem_ItemCommand maps it
                    // back with Server.MapPath.
                    itemFile.Path = resultPath + nameFile;

                    db.TinNhanNoiBofiles.InsertOnSubmit(itemFile);
                }

                db.SubmitChanges();

                ClientScript.RegisterStartupScript(this.Page.GetType()
                               , "mykey", "CloseAndRebind();", true);
            }
        }

        /// <summary>
        /// Sends the form: stores or updates the sender's "Văn bản gửi" row, saves uploads, copies
        /// listed attachments onto a new message, then adds one "Văn bản nhận" row per recipient
        /// through a second data context. In detail mode it only closes the dialog.
        /// </summary>
        protected void hlSubmit_Click(object sender, EventArgs e)
        {
            if (Request.QueryString["idx"] == "detail")
            {
                ClientScript.RegisterStartupScript(this.Page.GetType()
                               , "mykey", "CloseAndRebind();", true);
            }
            else if (txtTieuDe.Text.Length <= 1)
            {
                lblStatus.Text = "Bạn cần nhập các mực *";
            }
            else
            {
                TinNhanNoiBo itemData = new TinNhanNoiBo();
                itemData.Id = 0;
                bool isEdit = false;

                if (Request.QueryString["Id"] != null && Request.QueryString["Id"].ToString().Length > 0)
                {
                    int thisId = Convert.ToInt32(Request.QueryString["Id"]);
                    // A draft opened again is turned into the sent message; any other Id (reply,
                    // forward) produces a new row.
                    if (db.TinNhanNoiBos.FirstOrDefault(o => o.Id == thisId && o.Loai.Equals("Văn bản nháp")) != null)
                    {
                        itemData = db.TinNhanNoiBos.FirstOrDefault(o => o.Id == thisId && o.Loai.Equals("Văn bản nháp"));
                        isEdit = true;
                    }
                }

                //Increase ID
                if (itemData.Id == 0)
                {
                    //Get ID + 1
                    int idNext = 1;

                    if (db.TinNhanNoiBos.Count() > 0)
                    {
                        idNext = db.TinNhanNoiBos.Max(o => o.Id) + 1;
                    }

                    itemData.Id = idNext;
                }

                // Unlike the draft path, the sender is set on every send, including an edited
                // draft.
                itemData.NguoiGui = this.User.Identity.Name;

                //Update data
                itemData.Chude = txtTieuDe.Text;
                itemData.NoiDung = reNoiDung.Content;
                itemData.NhomNhan = txtGuiToi.Text;

                itemData.TrangThai = false;
                itemData.Loai = "Văn bản gửi";
                itemData.DanhSachNguoiXem = db.DanhBas.FirstOrDefault(o => o.MaDanhBa.Equals(this.User.Identity.Name)).HoVaTen + "<" + this.User.Identity.Name + ">";
                itemData.NgayGui = DateTime.Now;

                if (!isEdit)
                {
                    db.TinNhanNoiBos.InsertOnSubmit(itemData);
                }
                db.SubmitChanges();

                // Lấy id của file đính kèm
                long idTinNhanNoiBoFile = 0;

                if (db.TinNhanNoiBofiles.Count() > 0)
                {
                    idTinNhanNoiBoFile = db.TinNhanNoiBofiles.Max(o => o.Id);
                }

                //Save it uploaded files
                foreach (UploadedFile item in rauFiles.UploadedFiles)
                {
                    int countRepeat = 0;
                    string nameFile = item.GetNameWithoutExtension() + item.GetExtension();
                    string pathSaveFile = Server.MapPath("~" + resultPath);
                    string completeNameFile = Path.Combine(pathSaveFile, nameFile);

                    while (File.Exists(completeNameFile))
                    {
                        countRepeat = countRepeat + 1;
                        completeNameFile = Path.Combine(pathSaveFile, item.GetNameWithoutExtension() + "_" + countRepeat.ToString() + item.GetExtension());
                        nameFile = item.GetNameWithoutExtension() + "_" + countRepeat.ToString() + item.GetExtension();
                    }

                    item.SaveAs(completeNameFile);

                    // Thêm vào trường dữ liệu của file
                    TinNhanNoiBofile itemFile = new TinNhanNoiBofile();

                    itemFile.Id = ++idTinNhanNoiBoFile;
                    itemFile.Name = nameFile;
                    itemFile.TinNhanNoiBoId = itemData.Id;
                    itemFile.Path = resultPath + nameFile;

                    db.TinNhanNoiBofiles.InsertOnSubmit(itemFile);
                }

                // A forwarded message carries the files the dialog lists
                if (!isEdit)
                {
                    foreach (GridDataItem item in rgDinhKem.MasterTableView.Items)
                    {
                        long idFile = Convert.ToInt64(item.GetDataKeyValue("Id"));
                        TinNhanNoiBofile file = db.TinNhanNoiBofiles.FirstOrDefault(o => o.Id == idFile);

                        TinNhanNoiBofile itemFile = new TinNhanNoiBofile();

                        itemFile.Id = ++idTinNhanNoiBoFile;
                        itemFile.Name = file.Name;
                        itemFile.TinNhanNoiBoId = itemData.Id;
                        itemFile.Path = file.Path;

                        db.TinNhanNoiBofiles.InsertOnSubmit(itemFile);
                    }
                }

                // Saves the uploaded and copied file rows in one submit.
                db.SubmitChanges();

                // Gửi tin tới người khác
                string danhSachGuiToiLst = itemData.NhomNhan;

                // A second context computes recipient ids after the sent row is committed, so they
                // start above its id.
                DataClassesDataContext dbNew = new DataClassesDataContext();
                long idTinNhanNoiBo = 1;

                if (dbNew.TinNhanNoiBos.Count() > 0)
                {
                    idTinNhanNoiBo = dbNew.TinNhanNoiBos.Max(o => o.Id) + 1;
                }

                if (danhSachGuiToiLst != null && danhSachGuiToiLst.Length > 0)
                {
                    //Remove blank
                    danhSachGuiToiLst = danhSachGuiToiLst.Replace(", ", ",");

                    //Split by ","
                    foreach (var newItem in danhSachGuiToiLst.Split(','))
                    {
                        if (newItem.Length > 0)
                        {
                            string item = newItem;
                            string threadId;

                            // The account code is taken from between the first "<" and ">"; an
                            // entry without brackets, or holding the sender's own "<user>" tag, is
                            // used whole.
                            if (item.Contains("<") && item.Contains(">") && !item.Contains("<" + this.User.Identity.Name + ">"))
                            {
                                // Lấy ra username
                                var indexStart = item.IndexOf('<');
                                var indexEnd = item.IndexOf('>');
                                // For "An<an>": indexStart 2, indexEnd 5, so Substring(3, 2) gives
                                // "an".
                                threadId = item.Substring(indexStart + 1, indexEnd - indexStart - 1);
                            }
                            else
                            {
                                threadId = item;
                            }

                            //Increase ID
                            TinNhanNoiBo itemTinNhanNoiBo = new TinNhanNoiBo();
                            // Each recipient takes the next id in turn.
                            itemTinNhanNoiBo.Id = ((int)idTinNhanNoiBo++);
                            // The received copy records the sent message's id as text;
                            // rgDinhKem_NeedDataSource follows it to list that message's
                            // attachments.
                            itemTinNhanNoiBo.DanhSachHoSo = itemData.Id.ToString();
                            itemTinNhanNoiBo.NguoiNhan = threadId;
                            itemTinNhanNoiBo.Loai = "Văn bản nhận";
                            itemTinNhanNoiBo.Chude = itemData.Chude;
                            itemTinNhanNoiBo.NoiDung = itemData.NoiDung;
                            itemTinNhanNoiBo.NhomNhan = itemData.NhomNhan;
                            itemData.TrangThai = true;
                            itemTinNhanNoiBo.NgayGui = itemData.NgayGui;
                            itemTinNhanNoiBo.NguoiGui = itemData.NguoiGui;
                            dbNew.TinNhanNoiBos.InsertOnSubmit(itemTinNhanNoiBo);
                        }
                    }
                }

                // Inserts all recipient rows in one submit; with an empty list nothing is written.
                dbNew.SubmitChanges();

                //Close window
                ClientScript.RegisterStartupScript(this.Page.GetType()
                               , "mykey", "CloseAndRebind();", true);
            }
        }

        //Delete item
        protected void rgGuiToiLst_ItemCommand(object sender, GridCommandEventArgs e)
        {
            if (e.CommandName == "Delete")
            {
                //Delete item
                string itemName = (e.Item as GridDataItem)["Item"].Text;

                // Grid cells hold HTML-encoded text, so the cell is decoded to match the raw entry
                // in the text box.
                txtGuiToi.Text = txtGuiToi.Text.Replace(Server.HtmlDecode(itemName) + ",", "");
                txtGuiToi.Text = txtGuiToi.Text.Replace(itemName + "  ", " ");

                // Rebind calls GuiToiLst_NeedDataSource again, which rebuilds the rows from the
                // edited text box.
                rgGuiToiLst.Rebind();
            }
        }

        protected void rgDinhKem_ItemCommand(object sender, GridCommandEventArgs e)
        {
            if (e.CommandName == "Delete")
            {
                // Only a draft's own files are deleted
                long Id = Convert.ToInt64((e.Item as GridDataItem).GetDataKeyValue("Id"));
                // A file is found only when its message is a draft; for any other message the
                // click does nothing.
                TinNhanNoiBofile file = db.TinNhanNoiBofiles.FirstOrDefault(o => o.Id == Id && db.TinNhanNoiBos.Any(t => t.Id == o.TinNhanNoiBoId && t.Loai.Equals("Văn bản nháp")));

                if (file != null)
                {
                    // The file is removed from disk first, then its row.
                    File.Delete(Server.MapPath("~" + file.Path));
                    db.TinNhanNoiBofiles.DeleteOnSubmit(file);
                    db.SubmitChanges();
                }
            }
        }

        //Bind data on load
        protected void GuiToiLst_NeedDataSource(object sender, GridNeedDataSourceEventArgs e)
        {
            // Splits the recipient box by the same rule as the send fan-out and HTML-encodes each
            // entry for display.
            string danhSachGuiToi = txtGuiToi.Text;
            List<string> lstGuiToi = new List<string>();
            //Chèn nội dụng
            //Lặp qua các tài khoản được gửi
            if (danhSachGuiToi != null && danhSachGuiToi.Length > 0)
            {
                //Remove blank
                danhSachGuiToi = danhSachGuiToi.Replace(", ", ",");

                //Split by ","
                foreach (var item in danhSachGuiToi.Split(','))
                {
                    if (item.Length > 0)
                    {
                        lstGuiToi.Add(Server.HtmlEncode(item));
                    }
                }
            }

            rgGuiToiLst.DataSource = lstGuiToi;
        }
        protected void rgDinhKem_NeedDataSource(object sender, GridNeedDataSourceEventArgs e)
        {
            // Only an existing message shows attachments; "add" and "reply" start with an empty
            // list.
            if (Request.QueryString["idx"] != "add" &&
                      Request.QueryString["idx"] != "reply" &&
                      Request.QueryString["Id"] != null && Request.QueryString["Id"].ToString().Length > 0)
            {
                uint thisId = Convert.ToUInt32(Request.QueryString["Id"]);
                TinNhanNoiBo itemTinNhanNoiBo = db.TinNhanNoiBos.FirstOrDefault(o => o.Id == thisId);

                // A received copy lists the files of the sent message whose id it keeps in
                // DanhSachHoSo.
                if (itemTinNhanNoiBo.Loai == "Văn bản nhận" && itemTinNhanNoiBo.DanhSachHoSo!=null)
                {
                    thisId = Convert.ToUInt32(itemTinNhanNoiBo.DanhSachHoSo);
                }

                rgDinhKem.DataSource = db.TinNhanNoiBofiles.Where(o => o.TinNhanNoiBoId == ((long)thisId));
            }
        }

        //Search
        protected void btnTimVB_Click(object sender, EventArgs e)
        {
            // Keeps the unsaved form in session under "TinNhap", which the "chon" branch of
            // Page_Load reads back, then opens the account picker with the current Id.
            TinNhanNoiBo itemData = new TinNhanNoiBo();
            itemData.NhomNhan = txtGuiToi.Text;
            itemData.Chude = txtTieuDe.Text;
            itemData.NoiDung = reNoiDung.Content;

            Session["TinNhap"] = itemData;

            Response.Redirect("TinNhanNoiBo_ChonTaiKhoan.aspx?id=" + Request.QueryString["Id"]);
        }
    }
}
