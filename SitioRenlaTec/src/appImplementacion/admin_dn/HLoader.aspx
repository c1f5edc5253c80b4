<%@ Page Language="C#" AutoEventWireup="true" Inherits="appImplementacion.admin_dn.HLoader" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta charset="utf-8" />
    <title>Cargador</title>
    <link rel="stylesheet" type="text/css" href="/Scripts/lib/jquery-ui.min.css" />
    <link rel="stylesheet" type="text/css" href="/Styles/sitio.css" />
    <script type="text/javascript" src="/Scripts/lib/jquery.min.js"></script>
    <script type="text/javascript" src="/Scripts/lib/jquery-ui.min.js"></script>
</head>
<body>
    <form id="form1" runat="server">
        <%-- Postbacks completos: el ScriptManager de Mono no admite un postback asíncrono de un control cuyo ID lleva '|'
             (los del editor, "editor|wcontrol|campo", p. ej. las listas dependientes). --%>
        <asp:ScriptManager ID="ScriptManager1" runat="server" EnablePartialRendering="false" />
    </form>
</body>
</html>
