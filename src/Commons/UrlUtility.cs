/*
 * Resolves a link against a page URL: a link starting with "/" gets the page's scheme, host and
 * port put in front, and any other link comes back unchanged.
 */
using System;

namespace EldeTor.Commons {
    public static class UrlUtility {
        public static string GetNavigateUrl(string thisSiteUrl, string navigateUrl) {
            // "/" で始まる場合はサイトのルートに連結する
            if (navigateUrl.StartsWith("/", StringComparison.Ordinal)) {
                var uri = new Uri(thisSiteUrl);
                string url = uri.GetLeftPart(UriPartial.Authority);
                url += navigateUrl;
                return url;
            }
            else {
                return navigateUrl;
            }
        }
    }
}
