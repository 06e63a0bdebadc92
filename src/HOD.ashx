<%@ WebHandler Language="C#" CodeBehind="HOD.ashx.cs" Class="HOD" %>
