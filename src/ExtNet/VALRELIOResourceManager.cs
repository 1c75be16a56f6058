/*
 * Configures an Ext.Net resource manager for the current user's language when it is constructed.
 * It sets the locale to that language name, registers a style block that fixes the listed ExtJS
 * text selectors at 12px, and emits a script block that defines two global variables for client
 * code.
 */
using Ext.Net;

namespace VALRELIO.Services.Lang.ExtNet
{
    public class VALRELIOResourceManager : Ext.Net.ResourceManager
    {
        public VALRELIOResourceManager()
        {
            Locale = LangContext.CurrentUserPreferenceLanguageName;
            CleanResourceUrl = true;
            DisabledExtNet = true;

            RegisterClientStyleBlock("fontSizeForIe9", @".x-date-mp td,.ext-el-mask-msg div,.x-tab-strip span.x-tab-strip-text,.x-form-invalid-msg,.x-small-editor .x-form-field,.ext-webkit .x-small-editor .x-form-field,.x-btn,.x-btn button,.x-toolbar td,.x-toolbar span,.x-toolbar input,.x-toolbar div,.x-toolbar select,.x-toolbar label,.x-grid3-row td,.x-grid3-summary-row td,.x-grid3-hd-row td,.x-grid3-topbar, .x-grid3-bottombar,.x-grid-empty,.x-dd-drag-ghost,.x-tree-node,.x-date-inner a,.x-date-mp td,.x-date-mp-btns button,.x-tip .x-tip-mc,.x-tip .x-tip-body,.x-menu-list-item,.x-combo-list-small,.x-panel-mc,.x-panel-fbar td,.x-panel-fbar span,.x-panel-fbar input,.x-panel-fbar div,.x-panel-fbar select,.x-panel-fbar label,.x-window-mc,.x-list-header-inner div em,.x-list-body dt em,.x-date-mp td,.x-panel-header-text{font-size:12px;}");

            // The locale name is written in double quotes and the language ID without quotes, so
            // client code reads the ID as a number. Both values are fixed when the manager is
            // constructed.
            RegisterClientScriptBlock("ExtJsResourceLanguage", string.Format(@"
var VALRELIOExtJsResourceLanguageLocale=""{0}"";
var VALRELIOExtJsResourceLanguageID={1};"
                   , LangContext.CurrentUserPreferenceLanguageName, LangContext.CurrentUserPreferenceLanguageID));
        }
    }
}
