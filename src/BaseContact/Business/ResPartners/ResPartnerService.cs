/*
 * Partner lookups and saves, each run against the shared context and filtered by application id.
 * Two methods read partners, one checks whether a code is already used by another partner in the
 * same application, and one writes an entity back. SaveAsync does no checking of its own, so any
 * code check has to run before it.
 */
namespace SERP.BaseContact.Business.ResPartners {
    using Microsoft.EntityFrameworkCore;
    using SERP.BaseService.Entities;
    using SERP.Framework.Business;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading.Tasks;

    public interface IResPartnerService {
        Task<List<ResPartnerEntity>> FindByUserIdAsync(Guid applicationId, Guid userId);
        Task<ResPartnerEntity> FindAsync(Guid applicationId, Guid id);
        Task<bool> IsCodeAvailable(Guid applicationId, Guid id, string code);
        Task<ResPartnerEntity> SaveAsync(Guid applicationId, ResPartnerEntity entity, RequestUser actor);
    }

    public class ResPartnerService : IResPartnerService {
        private readonly BaseContactDbContext _context;

        public ResPartnerService(BaseContactDbContext context) {
            _context = context;
        }

        public Task<List<ResPartnerEntity>> FindByUserIdAsync(Guid applicationId, Guid userId) =>
            _context.ResPartners.Where(p => p.ApplicationId == applicationId && p.UserId == userId).ToListAsync();

        /// <summary>
        /// Returns null when no partner has this id within the given application, so an id that
        /// belongs to another application is treated as absent.
        /// </summary>
        public Task<ResPartnerEntity> FindAsync(Guid applicationId, Guid id) =>
            _context.ResPartners.FirstOrDefaultAsync(p => p.ApplicationId == applicationId && p.Id == id);

        /// <summary>
        /// The partner's own id is excluded, so keeping its current code counts as available. For
        /// example, a partner holding "A" asking for "A" gets true, but asking for "B" held by
        /// another partner of the same application gets false.
        /// </summary>
        public async Task<bool> IsCodeAvailable(Guid applicationId, Guid id, string code) =>
            !await _context.ResPartners.AnyAsync(p => p.ApplicationId == applicationId && p.Id != id && p.Code == code);

        public async Task<ResPartnerEntity> SaveAsync(Guid applicationId, ResPartnerEntity entity, RequestUser actor) {
            // Update attaches the entity with its properties marked modified, so every column is
            // written from the passed object, not only the changed ones.
            _context.Update(entity);
            await _context.SaveChangesAsync();
            return entity;
        }
    }
}
