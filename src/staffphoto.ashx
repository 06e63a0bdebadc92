<%@ WebHandler Language="C#" CodeBehind="staffphoto.ashx.cs" Class="staffphoto" %>
