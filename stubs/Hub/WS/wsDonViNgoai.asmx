<%-- Stands in for the document exchange hub's web service wsDonViNgoai; the code is Hub.dll (stubs/Hub/*.cs). --%>
<%@ WebService Language="C#" Class="Hub.wsDonViNgoai, Hub" %>
