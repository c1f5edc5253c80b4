<%@ WebHandler Language="C#" Class="SitioRenlaTec.Handler.HImagenes" %>
