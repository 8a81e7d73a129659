<%@ Page Language="C#" AutoEventWireup="true" Inherits="CongViec_Default" %>
<!DOCTYPE html>
<html>
<head runat="server"><meta charset="utf-8" /><title>Công việc</title></head>
<body><form id="form1" runat="server"></form></body>
</html>
