<%@ Page Title="Kết xuất lịch làm việc" Language="C#" AutoEventWireup="true" Inherits="LichCongTac_LDPKetXuatLichTheoKhoangNgay" %>
<%@ Register Assembly="Microsoft.ReportViewer.WebForms" Namespace="Microsoft.Reporting.WebForms" TagPrefix="rsweb" %>
<!DOCTYPE html>
<html>
<head runat="server"><meta charset="utf-8" /><title>Kết xuất lịch làm việc</title></head>
<body>
    <form id="form1" runat="server">
        <rsweb:ReportViewer ID="rpvMain" runat="server" Width="100%" />
    </form>
</body>
</html>
