<%@ Control Language="C#" LinePragmas="false" %>
<%-- LinePragmas="false": Mono's ParseControl would otherwise write "#line 0" into the generated code (CS1576). --%>
<%@ Register Assembly="Delta_webControl" Namespace="Delta_webControl.DynamicData" TagPrefix="dg" %>
<dg:Delta_grid ID="dlTipoDatos" runat="server" TipoDato="Delta_entidad.EntidadesControl.Cat_filtro_campo" Titulo="Filtros de campos" />
