<%@ Page Title="Grid con editor personalizado" Language="C#" MasterPageFile="~/Plantilla.Editor.Master" AutoEventWireup="true" Inherits="SitioRenlaTec.Ejemplos.GridPersonalEditor" %>
<%@ Register Assembly="Delta_webControl" Namespace="Delta_webControl.DynamicData" TagPrefix="dg" %>
<asp:Content ID="Content1" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <asp:ScriptManager ID="ScriptManager1" runat="server" />
    <dg:Delta_grid ID="dlPersonas" runat="server" TipoDato="SitioRenlaTec.Entidades.cat_persona_editor" Titulo="Personas" />
</asp:Content>
