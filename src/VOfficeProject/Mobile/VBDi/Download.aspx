<%@ Page Language="C#" AutoEventWireup="true" Inherits="VOfficeProject.Mobile.VBDi.Download" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>Tải tệp</title></head>
<body><form id="form1" runat="server"></form></body>
</html>
