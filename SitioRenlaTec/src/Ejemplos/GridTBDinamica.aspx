<%@ Page Title="Tablas dinámicas" Language="C#" MasterPageFile="~/DorleLoremplate.Master" AutoEventWireup="true" Inherits="SitioRenlaTec.Ejemplos.GridTBDinamica" %>
<%@ Register Assembly="Delta_webControl" Namespace="Delta_webControl.DynamicData" TagPrefix="dg" %>
<asp:Content ID="Content1" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <asp:ScriptManager ID="ScriptManager1" runat="server" />
    <dg:Delta_grid ID="dlPersonas" runat="server" TipoDato="Delta_entidad.EntidadesControl.TablasGral" Titulo="Personas (folio 1)" ClaveTipoTabla="4" FolioTablaGral="1" />
    <dg:Delta_grid ID="dlPersonas2" runat="server" TipoDato="Delta_entidad.EntidadesControl.TablasGral" Titulo="Personas (folio 2)" ClaveTipoTabla="4" FolioTablaGral="2" />
</asp:Content>
