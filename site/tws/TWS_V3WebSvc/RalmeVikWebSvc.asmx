<%@ WebService Language="C#" Class="TWS_V3WebSvc.RalmeVikWebSvc" %>
