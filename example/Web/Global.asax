<%@ Application Language="C#" %>
<script runat="server">
    // The platform runtime's part: it starts the service's listener once at start-up.
    void Application_Start(object sender, EventArgs e)
    {
        new VALRELIO.Services.Lang.Runtime.RuntimeListener().OnStart(new VALRELIO.Runtime.Core.RuntimeEventArgs());
    }
</script>
