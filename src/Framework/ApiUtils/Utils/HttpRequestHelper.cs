/*
 * Extracts the caller identity and the application id from an HTTP request.
 */
namespace SERP.Framework.ApiUtils.Utils {
    using Microsoft.AspNetCore.Http;
    using SERP.Framework.Business;
    using System;

    public interface IHttpRequestHelper {
        RequestUser GetUser(HttpRequest request);
        Guid? GetApplicationId(HttpRequest request);
    }

    public class HttpRequestHelper : IHttpRequestHelper {
        /// <summary>
        /// Both the X-User-Id and X-Application-Id headers must parse as Guids. If either is absent
        /// or malformed the result is null, which the controller base answers with 401.
        /// </summary>
        public RequestUser GetUser(HttpRequest request) =>
            Guid.TryParse(request.Headers["X-User-Id"], out var userId) && Guid.TryParse(request.Headers["X-Application-Id"], out var applicationId)
                ? new RequestUser { UserId = userId, ApplicationId = applicationId } : null;

        /// <summary>
        /// Reads the applicationId query parameter, not the header, so it can differ from the
        /// user's application. It is null when missing or malformed.
        /// </summary>
        public Guid? GetApplicationId(HttpRequest request) =>
            Guid.TryParse(request.Query["applicationId"], out var applicationId) ? applicationId : null;
    }
}
