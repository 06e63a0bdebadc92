<%@ WebHandler Language="C#" CodeBehind="Veh_Other1_Photo.ashx.cs" Class="Veh_Other1_Photo" %>
