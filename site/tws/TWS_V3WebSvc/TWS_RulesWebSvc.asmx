<%@ WebService Language="C#" Class="TWS_V3WebSvc.TWS_RulesWebSvc" %>
