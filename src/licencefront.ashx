<%@ WebHandler Language="C#" CodeBehind="licencefront.ashx.cs" Class="licencefront" %>
