<%@ WebService Language="C#" CodeBehind="Project.asmx.cs" Class="GARRALIA.FieldServer.Web.Services.Data.Project" %>
