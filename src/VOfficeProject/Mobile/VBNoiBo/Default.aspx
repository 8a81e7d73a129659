<%@ Page Language="C#" AutoEventWireup="true" Inherits="VOfficeProject.Mobile.VBNoiBo.Default" %>
