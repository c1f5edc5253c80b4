<%@ Page Title="Grid enlazado a una tabla dinámica" Language="C#" MasterPageFile="~/DorleLoremplate.Master" AutoEventWireup="true" Inherits="SitioRenlaTec.Ejemplos.GridEnlaceCTbTinamica" %>
<%@ Register Assembly="Delta_webControl" Namespace="Delta_webControl.DynamicData" TagPrefix="dg" %>
<asp:Content ID="Content1" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <asp:ScriptManager ID="ScriptManager1" runat="server" />
    <dg:Delta_grid ID="dlCompra" runat="server" TipoDato="SitioRenlaTec.Entidades.compra" Titulo="Compras" />
    <dg:Delta_grid ID="dlPagosCompra" runat="server" TipoDato="Delta_entidad.EntidadesControl.TablasGral" Titulo="Pagos de la compra" ClaveTipoTabla="3" ClavesEnlace="id_compra" />
</asp:Content>
