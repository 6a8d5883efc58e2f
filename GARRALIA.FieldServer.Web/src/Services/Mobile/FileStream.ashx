<%@ WebHandler Language="C#" CodeBehind="FileStream.ashx.cs" Class="GARRALIA.FieldServer.Web.Services.Mobile.FileStream" %>
