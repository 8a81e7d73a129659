<%-- Stands in for the remote PDF signing service's web service SignPDF; the code is SignPDF.dll (SignPDF.cs). --%>
<%@ WebService Language="C#" Class="SignPDF.SignPDF, SignPDF" %>
