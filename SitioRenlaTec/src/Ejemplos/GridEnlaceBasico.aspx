<%@ Page Title="Grids enlazados" Language="C#" MasterPageFile="~/DorleLoremplate.Master" AutoEventWireup="true" Inherits="SitioRenlaTec.Ejemplos.GridEnlaceBasico" %>
<%@ Register Assembly="Delta_webControl" Namespace="Delta_webControl.DynamicData" TagPrefix="dg" %>
<asp:Content ID="Content1" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <asp:ScriptManager ID="ScriptManager1" runat="server" />
    <dg:Delta_grid ID="dlCompra" runat="server" TipoDato="SitioRenlaTec.Entidades.compra" Titulo="Compras" />
    <dg:Delta_grid ID="dlCompraDetalle" runat="server" TipoDato="SitioRenlaTec.Entidades.compra_detalle" Titulo="Detalle de la compra" ClavesEnlace="id_compra" />
</asp:Content>
