<%@ WebHandler Language="C#" CodeBehind="StudentApplicationHandler.ashx.cs" Class="StudentApplicationHandler" %>
