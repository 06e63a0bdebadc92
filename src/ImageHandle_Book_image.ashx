<%@ WebHandler Language="C#" Class="BookPhoto" %>
