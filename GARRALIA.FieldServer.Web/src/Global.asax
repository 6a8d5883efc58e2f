<%@ Application Codebehind="Global.asax.cs" Inherits="GARRALIA.FieldServer.Web.MvcApplication" Language="C#" %>
