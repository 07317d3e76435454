using System;
using System.Web;

namespace Branodex.ShoppingCart
{
    public class ShoppingCartUserUtilities
    {
        public static void LoadShoppingCartUserGuid()
        {
            HttpCookie CartCookie = HttpContext.Current.Request.Cookies["joopkcart"];
            Guid CookieUserGuid;
            // A cookie whose cartuserguid is not a valid GUID is issued afresh, as if missing.
            if (CartCookie != null && (CartCookie["cartuserguid"] == null || Guid.TryParse(CartCookie["cartuserguid"], out CookieUserGuid)))
            {
                // A cookie with no cartuserguid value leaves the session untouched and is not
                // reissued.
                if (CartCookie["cartuserguid"] != null)
                    HttpContext.Current.Session["UserGuid"] = new Guid(CartCookie["cartuserguid"]);

            }
            else
            {
                CartCookie = new HttpCookie("joopkcart");
                Guid UserGuid = Guid.NewGuid();
                // An identifier already in the session wins over the fresh one, so a shopper whose
                // cookie vanished keeps the same cart.
                if (HttpContext.Current.Session["UserGuid"] != null)
                {
                    UserGuid = (Guid)HttpContext.Current.Session["UserGuid"];
                }

                CartCookie["cartuserguid"] = UserGuid.ToString();

                CartCookie["cartcookieexpires"] = DateTime.Now.AddDays(365).ToString();
                // Both expiry settings use one year from now.
                CartCookie.Expires = DateTime.Now.AddDays(365);
                CartCookie.HttpOnly = true;
                // Secure follows the current request's scheme.
                CartCookie.Secure = HttpContext.Current.Request.IsSecureConnection;

                HttpContext.Current.Response.Cookies.Add(CartCookie);
                // Also in the request's cookies, so the buyer methods later in this request add to
                // this cookie instead of issuing one without cartuserguid.
                HttpContext.Current.Request.Cookies.Set(CartCookie);
                HttpContext.Current.Session["UserGuid"] = UserGuid;

            }

        }

    }

}
