<%@ WebHandler Language="C#" CodeBehind="Veh_Front_Photo.ashx.cs" Class="Veh_Front_Photo" %>
