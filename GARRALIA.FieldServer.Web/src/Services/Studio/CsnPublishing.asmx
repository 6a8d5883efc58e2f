<%@ WebService Language="C#" CodeBehind="CsnPublishing.asmx.cs" Class="GARRALIA.FieldServer.Web.Services.Studio.CsnPublishing" %>
