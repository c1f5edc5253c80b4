<%@ Control Language="C#" LinePragmas="false" %>
<%-- FrmImportarExcel builds its controls in code (Page_Load). LinePragmas="false": Mono's ParseControl
     otherwise writes "#line 0" into the generated code, which fails to compile (CS1576). --%>
