/*
 * Drives JsResHandler with hand-built HttpContext objects whose query carries "an" and "dir", then
 * checks the redirect or the HttpException it produces.
 */
using System.IO;
using System.Web;
using VALRELIO.Services.Lang;
using Xunit;

namespace LangTests
{
    public class JsResHandlerTests : GuestInWorkLanguage
    {
        private static HttpContext Get(string query)
        {
            HttpContext context = new HttpContext(new HttpRequest("JsRes.axd", "http://localhost/JsRes.axd", query),
                                                  new HttpResponse(new StringWriter()));
            new JsResHandler().ProcessRequest(context);
            return context;
        }

        [Fact]
        public void RedirectsToTheScriptOfTheUsersLanguage()
        {
            // The backslashes in dir are expected to become slashes, with the file named from the
            // resource and zh-CN, the guest's language.
            HttpContext context = Get("an=Grid&dir=\\res\\js");
            Assert.Equal(302, context.Response.StatusCode);
            Assert.EndsWith("/res/js/Grid.zh-CN.js", context.Response.RedirectLocation);
        }

        [Fact]
        public void AnswersBadRequestToATargetThatIsNotLocal()
        {
            // A dir with a scheme and host is refused with status 400 instead of being redirected
            // to.
            HttpException e = Assert.Throws<HttpException>(() => Get("an=Common&dir=http://example.org/"));
            Assert.Equal(400, e.GetHttpCode());
        }
    }
}
