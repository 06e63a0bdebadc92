<%@ WebHandler Language="C#" Class="ghStaffFoto" %>
