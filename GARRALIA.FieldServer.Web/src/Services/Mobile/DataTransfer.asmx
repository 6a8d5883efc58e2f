<%@ WebService Language="C#" CodeBehind="DataTransfer.asmx.cs" Class="GARRALIA.FieldServer.Web.Services.Mobile.DataTransfer" %>
