<%@ Page Language="C#" AutoEventWireup="true" Inherits="Delta_webControl.Handlers.HLoader" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta charset="utf-8" />
    <title>Cargador</title>
    <link rel="stylesheet" type="text/css" href="/Scripts/lib/jquery-ui.min.css" />
    <script type="text/javascript" src="/Scripts/lib/jquery.min.js"></script>
    <script type="text/javascript" src="/Scripts/lib/jquery-ui.min.js"></script>
</head>
<body>
    <form id="form1" runat="server">
    </form>
</body>
</html>
