/*
 * Exposes the calling user's own partner records under versioned routes, both with and without an
 * api prefix. Each action runs inside ExecuteFunction, which supplies the requesting user and an
 * optional application id. When no application id is given, the user's own application id is used.
 * Reads and updates are limited to partners whose UserId matches the caller, and a successful
 * update is saved and then pushed to SignalR clients.
 */
namespace SERP.ResPartners.UserApis.Controllers {
    using Microsoft.AspNetCore.Http;
    using Microsoft.AspNetCore.Mvc;
    using Microsoft.AspNetCore.SignalR;
    using Microsoft.Extensions.Logging;
    using SERP.BaseContact.Business.ResPartners;
    using SERP.BaseContact.Business.ResContact;
    using SERP.BaseService.Entities;
    using SERP.Framework.ApiUtils.Controllers;
    using SERP.Framework.ApiUtils.Responses;
    using SERP.Framework.ApiUtils.Utils;
    using SERP.Framework.Business;
    using SERP.Framework.Common;
    using SERP.Framework.SignalRUtils;
    using SERP.ResContacts.Models;
    using System;
    using System.Threading.Tasks;

    [ApiVersion("1.0")]
    [Route("v{api-version:apiVersion}/respartners")]
    [Route("api/v{api-version:apiVersion}/respartners")]
    [ApiController]
    public class UserRespartnerController : ApiControllerBase {
        #region cstor
        private readonly IResPartnerService _resPartnerService;
        private readonly IResContactService _resContactService;
        private readonly IBroadcaster<ResPartnerEntity> _resPartnerBroadcaster;

        public UserRespartnerController(IResPartnerService resPartnerService, IHttpRequestHelper httpRequestHelper,
            IBroadcaster<ResPartnerEntity> resPartnerBroadcaster, IResContactService resContactService,
            ILogger<UserRespartnerController> logger) : base(httpRequestHelper, logger) {
            _resPartnerService = resPartnerService;
            _resContactService = resContactService;
            _resPartnerBroadcaster = resPartnerBroadcaster;
        }
        #endregion

        #region Get
        /// <summary>
        /// Get resparners by userId
        /// </summary>
        /// <returns></returns>
        [HttpGet("me")]
        [ProducesResponseType(typeof(ResponseList<ResPartnerEntity>), StatusCodes.Status200OK)]
        public async Task<IActionResult> GetByUserId() {
            // Lists only partners owned by the caller within the chosen application; the query
            // itself filters by user id, so no separate ownership check follows.
            return await ExecuteFunction(async (RequestUser user, Guid? applicationId) => {
                return await _resPartnerService.FindByUserIdAsync(applicationId ?? user.ApplicationId, user.UserId);
            });
        }

        /// <summary>
        /// Get by me by Id
        /// </summary>
        /// <param name="id"></param>
        /// <param name="includeContact"></param>
        /// <returns></returns>
        [HttpGet("me/{id:guid}")]
        [ProducesResponseType(typeof(ResponseObject<ResPartnerViewModel>), StatusCodes.Status200OK)]
        public async Task<IActionResult> GetByMe(Guid id, [FromQuery]bool includeContact) {
            return await ExecuteFunction(async (RequestUser user, Guid? applicationId) => {
                var appId = applicationId ?? user.ApplicationId;
                var resPartner = await _resPartnerService.FindAsync(appId, id);
                // A missing partner and one owned by another user raise the same
                // ResPartnerNotFound error, so callers cannot tell the two apart.
                if (resPartner == null || resPartner.UserId != user.UserId) {
                    throw new ArgumentException("ResPartnerNotFound");
                }
                var res = resPartner.AutoMap<ResPartnerEntity, ResPartnerViewModel>();
                if (includeContact) {
                    // Contacts are linked by the partner's id in string form rather than a typed
                    // key, and they are fetched only when includeContact is true, which is false
                    // when the query omits it.
                    res.Contacts = await _resContactService.GetContactsByRefAsync(appId, id.ToString());
                }
                return res;
            });
        }
        #endregion

        #region Update
        /// <summary>
        /// Update resparner by me
        /// </summary>
        /// <param name="id"></param>
        /// <param name="model"></param>
        /// <returns></returns>
        [HttpPut("me/{id:guid}")]
        [ProducesResponseType(typeof(ResponseObject<ResPartnerEntity>), StatusCodes.Status200OK)]
        public async Task<IActionResult> Update(Guid id, [FromBody] ResPartnerResquestModel model) {
            return await ExecuteFunction(async (RequestUser actor, Guid? applicationId) => {
                var appId = applicationId ?? actor.ApplicationId;

                // Code availability is checked before the partner is loaded, so a taken code
                // reports CodeExists even when the id belongs to another user or does not exist.
                var isCodeAvailable = await _resPartnerService.IsCodeAvailable(appId, id, model.Code);
                if (!isCodeAvailable) {
                    throw new ArgumentException("CodeExists");
                }

                var resPartner = await _resPartnerService.FindAsync(appId, id);
                if (resPartner == null || resPartner.UserId != actor.UserId) {
                    throw new ArgumentException("ResPartnerNotFound");
                }

                // The mapper copies the request onto the loaded entity instead of creating a new
                // one, so fields the model lacks keep their stored values; the id is then reset so
                // mapping cannot change which record is saved.
                resPartner = AutoMapperUtils.GetMapper<ResPartnerResquestModel, ResPartnerEntity>().Map(model, resPartner);
                resPartner.Id = id;

                var res = await _resPartnerService.SaveAsync(appId, resPartner, actor);
                // Broadcasting happens only after the save succeeds, and it sends the saved entity
                // with an UPDATED action tagged with the application id.
                await _resPartnerBroadcaster.BoardcastToEveryone(appId, Framework.SignalRUtils.Enums.SignalActionEnum.UPDATED, res);
                return res;
            });
        }
        #endregion
    }
}
