<%@ WebHandler Language="C#" CodeBehind="Class_Advisor.ashx.cs" Class="Class_Advisor" %>
