<%@ Page Language="C#" AutoEventWireup="true" Inherits="DeltaGrid_v2_Imp.FrmPrueba" %>
<%@ Register Assembly="Delta_webControl" Namespace="Delta_webControl.DynamicData" TagPrefix="dg" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta charset="utf-8" />
    <title>Prueba del Delta grid</title>
    <link rel="stylesheet" type="text/css" href="/Scripts/lib/jquery-ui.min.css" />
    <script type="text/javascript" src="/Scripts/lib/jquery.min.js"></script>
    <script type="text/javascript" src="/Scripts/lib/jquery-ui.min.js"></script>
</head>
<body>
    <form id="form1" runat="server">
    <asp:ScriptManager ID="scriptmanager" runat="server" />
    <dg:Delta_grid ID="dlCampos" runat="server" TipoDato="DeltaGrid_v2_Imp.Entidades.Validar" Titulo="Validaciones" />
    <dg:Delta_grid ID="dldatos" runat="server" TipoDato="DeltaGrid_v2_Imp.Entidades.cat_zonas" Titulo="Zonas"
        OnAntes_Eliminar_Grid="dldatos_Antes_Eliminar_Grid" OnDespues_Eliminar_Grid="dldatos_Despues_Eliminar_Grid"
        OnSeleccionFila="dldatos_SeleccionFila" OnCreacionFila="dldatos_CreacionFila" />
    </form>
</body>
</html>
