<%@ Page Language="C#" AutoEventWireup="true" Inherits="VBDi_Default" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>Văn bản đi</title></head>
<body><form id="form1" runat="server"></form></body>
</html>
