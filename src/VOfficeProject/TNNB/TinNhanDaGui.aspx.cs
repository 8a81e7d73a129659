using Telerik.Web.UI;

namespace VOfficeProject.TNNB
{
    /// <summary>Sent messages (menu "Tin nhắn đã gửi"): the drafts list over the user's "Văn bản gửi" rows.</summary>
    public class TinNhanDaGui : TinNhanNhap
    {
        protected void RadGrid1_NeedDataSourceDaGui(object sender, GridNeedDataSourceEventArgs e)
        {
            string me = User.Identity.Name;
            RadGrid1.DataSource = TinNhanDaNhan.List(txtSearchKey.Text, "Văn bản gửi", o => o.NguoiGui == me);
        }
    }
}
