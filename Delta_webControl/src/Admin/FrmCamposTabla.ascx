<%@ Control Language="C#" LinePragmas="false" %>
<%-- LinePragmas="false": Mono's ParseControl would otherwise write "#line 0" into the generated code (CS1576). --%>
<%@ Register Assembly="Delta_webControl" Namespace="Delta_webControl.DynamicData" TagPrefix="dg" %>
<dg:Delta_grid ID="dlTipoDatos" runat="server" TipoDato="Delta_entidad.EntidadesControl.Cat_tipo_gral" Titulo="Tipos de datos" />
<dg:Delta_grid ID="dlColumnasTipo" runat="server" TipoDato="Delta_entidad.EntidadesControl.Cat_campo_tecnico" ClavesEnlace="id_tipo_gral" Titulo="Columnas del tipo" />
<dg:Delta_grid ID="dlOperaciones" runat="server" TipoDato="Delta_entidad.EntidadesControl.Operaciones_tipo" ClavesEnlace="id_tipo_gral" Titulo="Operaciones del tipo" />
