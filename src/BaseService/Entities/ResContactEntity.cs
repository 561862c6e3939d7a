/*
 * Contact row linked to some record through the string RefId, within one application.
 */
namespace SERP.BaseService.Entities {
    using System;

    public class ResContactEntity {
        public Guid Id { get; set; }
        public Guid ApplicationId { get; set; }
        public string RefId { get; set; }
        public string Name { get; set; }
    }
}
