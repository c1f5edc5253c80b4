<%@ Page Title="Delta grid" Language="C#" MasterPageFile="~/DorleLoremplate.Master" AutoEventWireup="true" Inherits="SitioRenlaTec.Publicas.PaginaDeltaGrid" %>
<asp:Content ID="Content1" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h1>Delta grid</h1>
    <p>Control de catálogos para WebForms: lista, filtra, agrega, edita, elimina, importa y exporta los registros de una entidad
    a partir de sus atributos o de la configuración guardada en la base de datos. Vea los ejemplos del menú.</p>
</asp:Content>
