<%@ Page Title="Grid de consulta" Language="C#" MasterPageFile="~/DorleLoremplate.Master" AutoEventWireup="true" Inherits="SitioRenlaTec.Ejemplos.GridTBConsulta" %>
<%@ Register Assembly="Delta_webControl" Namespace="Delta_webControl.DynamicData" TagPrefix="dg" %>
<asp:Content ID="Content1" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <asp:ScriptManager ID="ScriptManager1" runat="server" />
    <dg:Delta_grid ID="dlPersonas" runat="server" TipoDato="Delta_entidad.EntidadesControl.Tabla_consulta" Titulo="Consulta de personas" ClaveTipoTabla="1" Query_Ejecutar="cat_persona_consulta" />
</asp:Content>
