<%@ WebHandler Language="C#" Class="LicenceBack" %>
