<%@ WebHandler Language="C#" CodeBehind="ViewLicence.ashx.cs" Class="ViewLicence" %>
