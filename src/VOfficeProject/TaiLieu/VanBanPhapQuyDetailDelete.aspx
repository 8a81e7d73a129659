<%@ Page Language="C#" AutoEventWireup="true" Inherits="VOfficeProject.TaiLieu.VanBanPhapQuyDetailDelete" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>Xóa văn bản</title></head>
<body><form id="form1" runat="server">Xóa văn bản này? <asp:Button ID="btnXoa" runat="server" Text="Xóa" /></form></body>
</html>
