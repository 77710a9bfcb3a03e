/*
 * Connects BriviBexDbContext to PostgreSQL through Npgsql in two ways: an options extension used
 * by the application, and a factory used by EF Core design-time tools. Both set the migrations
 * assembly to the one holding the extension class, so migrations are looked up there.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Design;
using Microsoft.Extensions.DependencyInjection;
using Npgsql.EntityFrameworkCore.PostgreSQL.Infrastructure;

namespace BriviBex;

internal sealed class PostgreSqlDesignTimeDbContextFactory : IDesignTimeDbContextFactory<BriviBexDbContext>
{
    #region IDesignTimeDbContextFactory<BriviBexDbContext> Members

    /// <summary>
    /// Ignores args and uses a fixed local connection string, so the tooling always targets the
    /// same database.
    /// </summary>
    public BriviBexDbContext CreateDbContext(string[] args)
    {
        var optionsBuilder = new DbContextOptionsBuilder<BriviBexDbContext>()
            .UseNpgsql(
                "Host=localhost;Database=ncms_migrations;Username=brivibex;Password=YOUR_PASSWORD",
                postgres => postgres.MigrationsAssembly(typeof(BriviBexPostgreSqlOptionsExtensions).Assembly.FullName));

        return new BriviBexDbContext(optionsBuilder.Options);
    }

    #endregion
}

public static class BriviBexPostgreSqlOptionsExtensions
{
    #region Methods

    public static BriviBexDatabaseOptions UsePostgreSql(this BriviBexDatabaseOptions database, string connectionString)
    {
        // Passes the "PostgreSql" name, the connection string and a callback that registers the
        // context on to UseEntityFrameworkCore, and returns that call's result.
        return database.UseEntityFrameworkCore("PostgreSql", connectionString, services =>
        {
            services.AddDbContext<BriviBexDbContext>(
                options => options.UseNpgsql(
                    connectionString,
                    postgres => postgres.MigrationsAssembly(typeof(BriviBexPostgreSqlOptionsExtensions).Assembly.FullName)));
        });
    }

    #endregion
}
