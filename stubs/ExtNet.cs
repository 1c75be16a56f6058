// Small replacement for Ext.NET's ResourceManager control (Ext.NET is not served here), with only
// the members the service calls. It renders the registered blocks into the page; it ships no
// Ext JS scripts, so Locale, CleanResourceUrl and DisabledExtNet are only kept.
using System.Collections.Generic;
using System.Web.UI;

namespace Ext.Net
{
    public class ResourceManager : Control
    {
        private readonly Dictionary<string, string> _styleBlocks = new Dictionary<string, string>();
        private readonly Dictionary<string, string> _scriptBlocks = new Dictionary<string, string>();

        public string Locale { get; set; }

        public bool CleanResourceUrl { get; set; }

        public bool DisabledExtNet { get; set; }

        public void RegisterClientStyleBlock(string key, string style)
        {
            _styleBlocks[key] = style;
        }

        public void RegisterClientScriptBlock(string key, string script)
        {
            _scriptBlocks[key] = script;
        }

        protected override void Render(HtmlTextWriter writer)
        {
            foreach (string style in _styleBlocks.Values)
            {
                writer.Write("<style type=\"text/css\">" + style + "</style>");
            }
            foreach (string script in _scriptBlocks.Values)
            {
                writer.Write("<script type=\"text/javascript\">" + script + "</script>");
            }
        }
    }
}
