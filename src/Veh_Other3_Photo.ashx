<%@ WebHandler Language="C#" CodeBehind="Veh_Other3_Photo.ashx.cs" Class="Veh_Other3_Photo" %>
