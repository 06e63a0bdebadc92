<%@ WebHandler Language="C#" CodeBehind="Handler9.ashx.cs" Class="Handler9" %>
