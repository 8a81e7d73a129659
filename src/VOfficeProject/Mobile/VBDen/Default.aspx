<%@ Page Language="C#" AutoEventWireup="true" Inherits="VOfficeProject.Mobile.VBDen.Default" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>Văn bản đến</title></head>
<body><form id="form1" runat="server"></form></body>
</html>
