/*
 * Caller identity taken from the request headers: a user id and that user's application id.
 */
namespace SERP.Framework.Business {
    using System;

    public class RequestUser {
        public Guid UserId { get; set; }
        public Guid ApplicationId { get; set; }
    }
}
