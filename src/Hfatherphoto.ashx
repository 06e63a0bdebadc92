<%@ WebHandler Language="C#" CodeBehind="Hfatherphoto.ashx.cs" Class="Hfatherphoto" %>
