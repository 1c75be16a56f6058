/*
 * Redirects a request for a named JavaScript resource to the file for the user's preferred
 * language, building <dir><an>.<language>.js from query values. Responses are marked no-cache and
 * no-store, and the target is rejected with HTTP 400 unless it looks like a local URL.
 */
using System.IO;
using System.Web;
using System.Web.SessionState;

namespace VALRELIO.Services.Lang
{
    public class JsResHandler : IHttpHandler, IRequiresSessionState
    {
        #region IHttpHandler 成员

        public bool IsReusable
        {
            get { return true; }
        }

        public void ProcessRequest(HttpContext context)
        {
            context.Response.Cache.SetCacheability(HttpCacheability.NoCache);
            context.Response.Cache.SetNoStore();
            string ln = LangContext.CurrentUserPreferenceLanguageName;
            string name = context.Request["an"];
            string dir = context.Request["dir"];
            if (string.IsNullOrEmpty(dir))
            {
                dir = Path.Combine(context.Request.ApplicationPath, LangContext.ResxJavascriptStoreDir);
            }
            else
            {
                // Backslashes become forward slashes and doubled slashes collapse, so res\\js
                // becomes res/js/ once the trailing slash is added.
                dir = dir.Replace("\\\\", "/").Replace("//", "/").Replace("\\", "/");
                if (!dir.EndsWith("/"))
                {
                    dir = dir + "/";
                }
            }

            string url = dir + name + "." + ln + ".js";
            if (!IsLocalUrl(url))
            {
                throw new HttpException(400, "Bad Request");
            }
            context.Response.Redirect(url);
        }

        private static bool IsLocalUrl(string url)
        {
            if (string.IsNullOrEmpty(url))
            {
                return false;
            }
            foreach (char c in url)
            {
                if (char.IsControl(c))
                {
                    return false;
                }
            }
            string u = url.Trim().Replace('\\', '/');
            if (u.StartsWith("//"))
            {
                return false;
            }
            int colon = u.IndexOf(':');
            if (colon < 0)
            {
                return true;
            }
            int end = u.IndexOfAny(new[] { '/', '?', '#' });
            return end >= 0 && end < colon;
        }

        #endregion
    }
}
