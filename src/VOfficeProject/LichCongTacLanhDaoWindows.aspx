<%@ Page Language="C#" AutoEventWireup="true" Inherits="LichCongTacLanhDaoWindows" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta charset="utf-8" />
    <title>Lịch công tác lãnh đạo</title>
    <script type="text/javascript">
        function ShowAddForm() { window.open("/LichCongTac/Default.aspx"); return false; }
    </script>
</head>
<body>
    <form id="form1" runat="server">
        <telerik:RadCodeBlock ID="RadCodeBlock4" runat="server">
            <%= sinhnhatHtml %>
            <h2><asp:Label ID="lblTitle" runat="server" Text="LỊCH CÔNG TÁC LÃNH ĐẠO " /> <%= mnuString %></h2>
            <%= LichDetailList %>
        </telerik:RadCodeBlock>
    </form>
</body>
</html>
