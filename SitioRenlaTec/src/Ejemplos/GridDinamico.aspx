<%@ Page Title="Grid con campos de usuario" Language="C#" MasterPageFile="~/DorleLoremplate.Master" AutoEventWireup="true" Inherits="SitioRenlaTec.Ejemplos.GridDinamico" %>
<%@ Register Assembly="Delta_webControl" Namespace="Delta_webControl.DynamicData" TagPrefix="dg" %>
<asp:Content ID="Content1" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <asp:ScriptManager ID="ScriptManager1" runat="server" />
    <dg:Delta_grid ID="dlPersonas" runat="server" TipoDato="SitioRenlaTec.Entidades.cat_persona_exportar" Titulo="Personas" />
</asp:Content>
