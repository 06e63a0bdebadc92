<%@ WebHandler Language="C#" CodeBehind="StudentPhoto.ashx.cs" Class="StudentPhoto" %>
