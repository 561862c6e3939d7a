/*
 * Partner row tied to one user and one application; its Code is checked for uniqueness within the
 * application.
 */
namespace SERP.BaseService.Entities {
    using System;

    public class ResPartnerEntity {
        public Guid Id { get; set; }
        public Guid ApplicationId { get; set; }
        public Guid UserId { get; set; }
        public string Code { get; set; }
        public string Name { get; set; }
    }
}
