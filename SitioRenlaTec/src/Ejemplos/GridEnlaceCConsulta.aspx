<%@ Page Title="Grid enlazado a una consulta" Language="C#" MasterPageFile="~/DorleLoremplate.Master" AutoEventWireup="true" Inherits="SitioRenlaTec.Ejemplos.GridEnlaceCConsulta" %>
<%@ Register Assembly="Delta_webControl" Namespace="Delta_webControl.DynamicData" TagPrefix="dg" %>
<asp:Content ID="Content1" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <asp:ScriptManager ID="ScriptManager1" runat="server" />
    <dg:Delta_grid ID="dlProducto" runat="server" TipoDato="SitioRenlaTec.Entidades.cat_producto" Titulo="Productos" />
    <dg:Delta_grid ID="dlVentas" runat="server" TipoDato="Delta_entidad.EntidadesControl.Tabla_consulta" Titulo="Ventas del producto" ClaveTipoTabla="2" Query_Ejecutar="cat_producto_ventas" ClavesEnlace="codigo" />
</asp:Content>
