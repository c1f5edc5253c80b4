<%@ WebHandler Language="C#" Class="Delta_webControl.Handlers.HCargador" %>
