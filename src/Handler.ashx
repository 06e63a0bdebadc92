<%@ WebHandler Language="C#" CodeBehind="Handler.ashx.cs" Class="Handler" %>
