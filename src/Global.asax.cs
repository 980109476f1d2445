/*
 * Registers the MVC routes when the application starts. The Geocode/Geocode URL gets a route
 * handler whose MVC handler needs only read-only session state, and every other URL goes through
 * the generic controller/action route.
 */
using System.Web;
using System.Web.Mvc;
using System.Web.Routing;
using System.Web.SessionState;

namespace GeocodingService
{
    public class MvcApplication : HttpApplication
    {
        protected void Application_Start()
        {
            // Mono ignores [SessionState]; read-only, Geocode lets CheckStatus and CancelProcess run.
            RouteTable.Routes.MapRoute("Geocode", "Geocode/Geocode", new { controller = "Geocode", action = "Geocode" }).RouteHandler = new ReadOnlySessionRouteHandler();
            // The first matching route wins, so this catch-all must follow the Geocode route,
            // which its pattern would also match.
            RouteTable.Routes.MapRoute("Default", "{controller}/{action}");
        }
    }

    public class ReadOnlySessionRouteHandler : IRouteHandler
    {
        public IHttpHandler GetHttpHandler(RequestContext requestContext)
        {
            return new ReadOnlySessionMvcHandler(requestContext);
        }
    }

    /// <summary>
    /// ASP.NET reads this marker interface to give the handler read-only session access without the
    /// exclusive session lock.
    /// </summary>
    public class ReadOnlySessionMvcHandler : MvcHandler, IReadOnlySessionState
    {
        public ReadOnlySessionMvcHandler(RequestContext requestContext) : base(requestContext) { }
    }
}
