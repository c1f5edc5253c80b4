<%@ Page Title="Foro" Language="C#" MasterPageFile="~/DorleLoremplate.Master" AutoEventWireup="true" Inherits="SitioRenlaTec.Publicas.Foro" %>
<asp:Content ID="Content1" ContentPlaceHolderID="ContentPlaceHolder1" runat="server">
    <h1>Foro</h1>
    <p>Preguntas y comentarios sobre el Delta grid.</p>
</asp:Content>
