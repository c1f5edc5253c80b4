<%@ Control Language="C#" AutoEventWireup="true" Inherits="SitioRenlaTec.Componentes.editorFecha" %>
<asp:TextBox ID="txt_fecha" runat="server" />
