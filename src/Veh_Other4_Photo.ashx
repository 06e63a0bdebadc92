<%@ WebHandler Language="C#" CodeBehind="Veh_Other4_Photo.ashx.cs" Class="Veh_Other4_Photo" %>
