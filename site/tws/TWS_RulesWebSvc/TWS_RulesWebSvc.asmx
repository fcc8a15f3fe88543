<%@ WebService Language="C#" Class="TWS_RulesWebSvc.RulesService" %>
