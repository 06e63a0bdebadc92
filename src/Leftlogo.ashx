<%@ WebHandler Language="C#" CodeBehind="Leftlogo.ashx.cs" Class="Leftlogo" %>
