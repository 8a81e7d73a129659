<%-- Stands in for the SMS gateway's web service SMSService; the code is SMSGateway.dll (SMSService.cs). --%>
<%@ WebService Language="C#" Class="SMSGateway.SMSService, SMSGateway" %>
