<%@ Page Title="Grid con columnas virtuales" Language="C#" MasterPageFile="~/DorleLoremplate.Master" AutoEventWireup="true" Inherits="SitioRenlaTec.Ejemplos.GridColVirtuales" %>
<%@ Register Assembly="Delta_webControl" Namespace="Delta_webControl.DynamicData" TagPrefix="dg" %>
<asp:Content ID="Content1" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <asp:ScriptManager ID="ScriptManager1" runat="server" />
    <dg:Delta_grid ID="dlDevolucion" runat="server" TipoDato="SitioRenlaTec.Entidades.devoluciones_col_virtual" Titulo="Devoluciones" />
</asp:Content>
