/*
 * Request body for a partner edit, carrying only a code and a name.
 */
namespace SERP.ResContacts.Models {
    public class ResPartnerResquestModel {
        public string Code { get; set; }
        public string Name { get; set; }
    }
}
