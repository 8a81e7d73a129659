<%@ Page Language="C#" AutoEventWireup="true" Inherits="VBTdoi_Default" %>
<!DOCTYPE html>
<html>
<head><meta charset="utf-8" /><title>Theo dõi văn bản</title></head>
<body><form id="form1" runat="server"></form></body>
</html>
