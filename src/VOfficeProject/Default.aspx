<%@ Page Language="C#" AutoEventWireup="true" Inherits="VOfficeProject.Default" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>Văn phòng điện tử</title></head>
<body><form id="form1" runat="server"></form></body>
</html>
