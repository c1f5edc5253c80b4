<%@ Page Language="C#" AutoEventWireup="true" Inherits="SitioRenlaTec.Handler.FrmImagenes" %>
<%@ Register Assembly="Delta_webControl" Namespace="Delta_webControl.DynamicData" TagPrefix="dg" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta charset="utf-8" />
    <title>Imágenes</title>
    <link rel="stylesheet" type="text/css" href="/Scripts/lib/jquery-ui.min.css" />
    <link rel="stylesheet" type="text/css" href="/Styles/sitio.css" />
    <script type="text/javascript" src="/Scripts/lib/jquery.min.js"></script>
    <script type="text/javascript" src="/Scripts/lib/jquery-ui.min.js"></script>
</head>
<body>
    <form id="form1" runat="server">
    <asp:ScriptManager ID="ScriptManager1" runat="server" />
    <dg:Delta_grid ID="dlPersonas" runat="server" TipoDato="SitioRenlaTec.Entidades.cat_fotografias" Titulo="Fotografías" />
    <p><a href="VisorImagen.aspx?grupo=dg">Ver la galería</a></p>
    </form>
</body>
</html>
