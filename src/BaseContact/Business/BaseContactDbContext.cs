/*
 * Entity Framework Core context that exposes the partner and contact tables. It is built from
 * injected options and shared by the partner and contact services.
 */
namespace SERP.BaseContact.Business {
    using Microsoft.EntityFrameworkCore;
    using SERP.BaseService.Entities;

    public class BaseContactDbContext : DbContext {
        public BaseContactDbContext(DbContextOptions<BaseContactDbContext> options) : base(options) {
        }

        public DbSet<ResPartnerEntity> ResPartners { get; set; }
        public DbSet<ResContactEntity> ResContacts { get; set; }
    }
}
