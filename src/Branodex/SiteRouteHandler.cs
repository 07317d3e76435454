/*
 * Handles a routed request by creating the page at PageVirtualPath and copying every route value
 * into the per-request HttpContext.Current.Items.
 */
using System.Web;
using System.Web.Compilation;
using System.Web.Routing;
using System.Web.UI;

namespace Branodex
{
    public class SiteRouteHandler : IRouteHandler
    {
        #region Fields

        private string pageVirtualPath;

        #endregion Fields

        #region Methods

        public IHttpHandler GetHttpHandler(RequestContext requestContext)
        {
            Page page = BuildManager.CreateInstanceFromVirtualPath(PageVirtualPath, typeof(Page)) as Page;

            foreach (var qsValues in requestContext.RouteData.Values)
            {
                // A route value named id is stored under the key "qparam.id".
                HttpContext.Current.Items["qparam." + qsValues.Key] = qsValues.Value;
            }

            return page;
        }

        #endregion Methods

        #region Properties

        public string PageVirtualPath
        {
            get { return pageVirtualPath; }
            set { pageVirtualPath = value; }
        }

        #endregion Properties
    }
}
