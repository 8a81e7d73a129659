<%@ Page Language="C#" AutoEventWireup="true" Inherits="VOfficeProject.HuongDan" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <meta charset="utf-8" />
    <title>Hướng dẫn sử dụng</title>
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
            <a href="/FAQ.aspx">Câu hỏi thường gặp</a>
        </div>
        <%= QuanTriLink %>
        <h3>Hướng dẫn sử dụng</h3>
        <p><b>Văn bản đến:</b> văn thư vào sổ văn bản, trình lãnh đạo; lãnh đạo phê duyệt và chuyển xử lý; cán bộ xử lý cập nhật kết quả.</p>
        <p><b>Văn bản đi:</b> cán bộ dự thảo, trình lãnh đạo phòng và lãnh đạo ký; văn thư lấy số, phát hành.</p>
        <p><b>Tin nhắn nội bộ:</b> soạn tin, chọn người nhận, đính kèm tệp; tin chưa gửi được lưu ở mục "Tin nhắn nháp".</p>
        <p><b>Văn bản quản lý nội bộ:</b> tra cứu theo hiệu lực hoặc ở mục "Tìm kiếm, thống kê"; văn thư thêm, sửa, xóa.</p>
    </form>
</body>
</html>
