<%@ WebHandler Language="C#" CodeBehind="Handler5.ashx.cs" Class="Handler5" %>
