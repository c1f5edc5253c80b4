<%@ Page Language="C#" AutoEventWireup="true" Inherits="SitioRenlaTec.Handler.VisorImagen" %>
<!DOCTYPE html>
<html>
<head>
    <meta charset="utf-8" />
    <title>Galería</title>
</head>
<body>
    <form id="form1" runat="server">
    <ul>
        <asp:Literal ID="ltImagenes" runat="server" />
    </ul>
    </form>
</body>
</html>
