<%@ WebHandler Language="C#" CodeBehind="Handler7.ashx.cs" Class="Handler7" %>
