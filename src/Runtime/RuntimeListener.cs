/*
 * Hooks runtime start to regenerate every resource JavaScript file, so the generated scripts are
 * rewritten on each start.
 */
namespace VALRELIO.Services.Lang.Runtime
{
    public class RuntimeListener : VALRELIO.Runtime.Core.AbstractRuntimeListener
    {
        public override void OnStart(VALRELIO.Runtime.Core.RuntimeEventArgs e)
        {
            VALRELIO.Services.Lang.ResxResourceConvertor.ConvertResxContentToJsFile();
        }
    }
}
