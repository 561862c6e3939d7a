/*
 * Reads the contacts attached to a reference by querying the shared context for rows that match
 * both the application and the reference string.
 */
namespace SERP.BaseContact.Business.ResContact {
    using Microsoft.EntityFrameworkCore;
    using SERP.BaseService.Entities;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading.Tasks;

    public interface IResContactService {
        Task<List<ResContactEntity>> GetContactsByRefAsync(Guid applicationId, string refId);
    }

    public class ResContactService : IResContactService {
        private readonly BaseContactDbContext _context;

        public ResContactService(BaseContactDbContext context) {
            _context = context;
        }

        /// <summary>
        /// Both conditions must hold, so a contact from another application with the same RefId is
        /// excluded. No match gives an empty list, not null.
        /// </summary>
        public Task<List<ResContactEntity>> GetContactsByRefAsync(Guid applicationId, string refId) =>
            _context.ResContacts.Where(c => c.ApplicationId == applicationId && c.RefId == refId).ToListAsync();
    }
}
