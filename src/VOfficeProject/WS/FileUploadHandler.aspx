<%@ Page Language="C#" AutoEventWireup="true" Inherits="VOfficeProject.WS.FileUploadHandler" %>
<!DOCTYPE html>
<html>
<head><title>FileUploadHandler</title></head>
<body><form id="form1" runat="server"></form></body>
</html>
