<%@ Page Language="C#" %>
<%@ Register TagPrefix="lang" Namespace="VALRELIO.Services.Lang.ExtNet" Assembly="VALRELIO.Services.Lang" %>
<!DOCTYPE html>
<html>
<head>
    <title>VALRELIO language service</title>
    <lang:VALRELIOResourceManager runat="server" />
    <%= VALRELIO.Services.Lang.LangContext.ScriptTag("Common") %>
</head>
<body>
</body>
</html>
