<%@ Page Language="C#" AutoEventWireup="true" Inherits="SitioRenlaTec.Publicas.Inicio" %>
