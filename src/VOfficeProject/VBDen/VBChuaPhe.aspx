<%@ Page Language="C#" %>
<%-- The list the approval in the detail pane returns to: no class provides it, and the leader's documents
     submitted for approval are those of his "VB chưa xử lý" list. --%>
<% Response.Redirect("~/VBDen/VBChuaXuLy.aspx"); %>
