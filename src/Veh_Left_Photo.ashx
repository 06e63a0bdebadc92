<%@ WebHandler Language="C#" CodeBehind="Veh_Left_Photo.ashx.cs" Class="Veh_Left_Photo" %>
