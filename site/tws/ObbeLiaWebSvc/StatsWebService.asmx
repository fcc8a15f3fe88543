<%@ WebService Language="C#" Class="ObbeLiaWebSvc.ObbeLia" %>
