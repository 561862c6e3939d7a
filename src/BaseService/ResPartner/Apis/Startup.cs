/*
 * Hosts the partner API. ConfigureServices registers controllers, API versioning, a SQLite contact
 * database context, the partner and contact services, and SignalR broadcasting. Configure first
 * makes sure the database exists, then builds the request pipeline, adding Swagger only in
 * development and mapping the controllers and the broadcast hub.
 */
namespace SERP.BaseService.ResPartner.Apis {
    using Microsoft.AspNetCore.Builder;
    using Microsoft.AspNetCore.Hosting;
    using Microsoft.EntityFrameworkCore;
    using Microsoft.Extensions.Configuration;
    using Microsoft.Extensions.DependencyInjection;
    using Microsoft.Extensions.Hosting;
    using Microsoft.OpenApi.Models;
    using SERP.BaseContact.Business;
    using SERP.BaseContact.Business.ResContact;
    using SERP.BaseContact.Business.ResPartners;
    using SERP.Framework.ApiUtils.Utils;
    using SERP.Framework.SignalRUtils;

    public class Startup {
        public Startup(IConfiguration configuration) {
            Configuration = configuration;
        }

        public IConfiguration Configuration { get; }

        public void ConfigureServices(IServiceCollection services) {
            services.AddControllers();
            services.AddApiVersioning();
            // The connection string named BaseContact comes from configuration, and each request
            // scope gets its own context.
            services.AddDbContext<BaseContactDbContext>(o => o.UseSqlite(Configuration.GetConnectionString("BaseContact")));
            services.AddScoped<IResPartnerService, ResPartnerService>();
            services.AddScoped<IResContactService, ResContactService>();
            services.AddSingleton<IHttpRequestHelper, HttpRequestHelper>();
            // This open generic registration gives one shared broadcaster per entity type, such as
            // the IBroadcaster<ResPartnerEntity> injected into controllers.
            services.AddSingleton(typeof(IBroadcaster<>), typeof(Broadcaster<>));
            services.AddSignalR();
            services.AddSwaggerGen(c => {
                c.SwaggerDoc("v1", new OpenApiInfo { Title = "SERP.BaseService.BaseCategories.Apis", Version = "v1" });
            });
        }

        public void Configure(IApplicationBuilder app, IWebHostEnvironment env) {
            // The context is scoped, so a scope is created to resolve it outside a request;
            // EnsureCreated builds the schema only when the database is missing.
            using var scope = app.ApplicationServices.CreateScope();
            scope.ServiceProvider.GetRequiredService<BaseContactDbContext>().Database.EnsureCreated();
            if (env.IsDevelopment()) {
                app.UseDeveloperExceptionPage();
                app.UseSwagger();
                app.UseSwaggerUI(c => c.SwaggerEndpoint("/swagger/v1/swagger.json", "SERP.BaseService.BaseCategories.Apis v1"));
            }

            app.UseHttpsRedirection();

            app.UseRouting();

            app.UseAuthorization();

            app.UseEndpoints(endpoints => {
                endpoints.MapControllers();
                endpoints.MapHub<BroadcastHub>("/hubs/broadcast");
            });
        }
    }
}
