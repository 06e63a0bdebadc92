<%@ WebHandler Language="C#" CodeBehind="Staff_Sign.ashx.cs" Class="Staff_Sign" %>
