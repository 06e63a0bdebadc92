<%@ WebHandler Language="C#" CodeBehind="CoeHandler.ashx.cs" Class="CoeHandler" %>
