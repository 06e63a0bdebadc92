<%@ WebHandler Language="C#" CodeBehind="Handler6.ashx.cs" Class="Handler6" %>
