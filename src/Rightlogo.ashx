<%@ WebHandler Language="C#" CodeBehind="Rightlogo.ashx.cs" Class="Rightlogo" %>
