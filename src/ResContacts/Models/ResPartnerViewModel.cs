/*
 * Partner entity extended with its attached contacts for responses.
 */
namespace SERP.ResContacts.Models {
    using SERP.BaseService.Entities;
    using System.Collections.Generic;

    public class ResPartnerViewModel : ResPartnerEntity {
        public List<ResContactEntity> Contacts { get; set; }
    }
}
