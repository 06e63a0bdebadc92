<%@ WebHandler Language="C#" CodeBehind="ViewLicenceBack.ashx.cs" Class="ViewLicenceBack" %>
