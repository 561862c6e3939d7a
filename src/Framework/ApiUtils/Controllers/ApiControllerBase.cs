/*
 * Base for API controllers that wraps each action. It resolves the caller from the request
 * headers, runs the supplied function with that user and the optional applicationId query value,
 * and wraps the result in a ResponseObject envelope.
 */
namespace SERP.Framework.ApiUtils.Controllers {
    using Microsoft.AspNetCore.Mvc;
    using Microsoft.Extensions.Logging;
    using SERP.Framework.ApiUtils.Responses;
    using SERP.Framework.ApiUtils.Utils;
    using SERP.Framework.Business;
    using System;
    using System.Threading.Tasks;

    public abstract class ApiControllerBase : ControllerBase {
        private readonly IHttpRequestHelper _httpRequestHelper;
        private readonly ILogger _logger;

        protected ApiControllerBase(IHttpRequestHelper httpRequestHelper, ILogger logger) {
            _httpRequestHelper = httpRequestHelper;
            _logger = logger;
        }

        protected async Task<IActionResult> ExecuteFunction<T>(Func<RequestUser, Guid?, Task<T>> func) {
            var user = _httpRequestHelper.GetUser(Request);
            // Missing or unparsable identity headers give 401 before the function runs.
            if (user == null) {
                return Unauthorized();
            }
            try {
                return Ok(new ResponseObject<T> { Data = await func(user, _httpRequestHelper.GetApplicationId(Request)) });
            } catch (ArgumentException ex) {
                _logger.LogError(ex, ex.Message);
                return BadRequest(new ResponseObject<T> { Message = ex.Message });
            }
        }
    }
}
