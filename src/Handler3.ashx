<%@ WebHandler Language="C#" CodeBehind="Handler3.ashx.cs" Class="Handler3" %>
