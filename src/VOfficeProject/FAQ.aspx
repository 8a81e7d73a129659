<%@ Page Language="C#" AutoEventWireup="true" Inherits="VOfficeProject.FAQ" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <meta charset="utf-8" />
    <title>Câu hỏi thường gặp</title>
</head>
<body>
    <form id="form1" runat="server">
        <telerik:RadScriptManager ID="RadScriptManager1" runat="server" />
        <telerik:RadWindowManager ID="RadWindowManager2" runat="server">
            <Windows>
                <telerik:RadWindow ID="SinhNhatDialog" runat="server" NavigateUrl="/WindowsOnlineList.aspx" Title="Người đang trực tuyến" Width="700px" Height="450px" />
                <telerik:RadWindow ID="LichCongTacLanhDaoWinDialog" runat="server" NavigateUrl="/LichCongTacLanhDaoWindows.aspx" Title="Lịch công tác lãnh đạo" Width="1100px" Height="650px" />
            </Windows>
        </telerik:RadWindowManager>
        <telerik:RadCodeBlock ID="RadCodeBlock2" runat="server">
            <script type="text/javascript">
                function openpopupfullscreeen() { radopen(null, "LichCongTacLanhDaoWinDialog"); return false; }
            </script>
        </telerik:RadCodeBlock>
        <div>
            <a href="/Default.aspx">Trang chủ</a> | <asp:Label ID="lblFullName" runat="server" /> |
            <a href="#" onclick="radopen(null, 'SinhNhatDialog'); return false;">Người đang trực tuyến</a> |
            <a href="/HuongDan.aspx">Hướng dẫn sử dụng</a>
        </div>
        <%= QuanTriLink %>
        <h3>Câu hỏi thường gặp</h3>
        <p><b>Quên mật khẩu thì làm thế nào?</b><br />Liên hệ quản trị hệ thống để được cấp lại mật khẩu; sau khi đăng nhập, đổi mật khẩu ở mục "Đổi mật khẩu".</p>
        <p><b>Vì sao không thấy một chức năng trong menu?</b><br />Menu hiện theo nhóm người dùng của tài khoản; cần thêm quyền thì đề nghị quản trị hệ thống bổ sung nhóm.</p>
        <p><b>Cập nhật ảnh chữ ký ở đâu?</b><br />Ở mục "Thông tin cá nhân", thẻ "Ký số".</p>
    </form>
</body>
</html>
