<%@ WebHandler Language="C#" CodeBehind="Veh_Back_Photo.ashx.cs" Class="Veh_Back_Photo" %>
