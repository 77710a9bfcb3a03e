using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.DependencyInjection;
using Npgsql;

namespace BriviBex.EntityFrameworkCore.PostgreSql.Tests;

/// <summary>
/// A fresh database of its own on the PostgreSQL server that BRIVIBEX_TEST_CONNECTION names (the local
/// brivibex role by default), reached the way a host reaches it, and dropped on dispose.
/// </summary>
public sealed class TestDatabase : IDisposable
{
    /// <summary>
    /// Every migration of this assembly, in the order they apply.
    /// </summary>
    public static readonly string[] Migrations =
    [
        "20260629220716_InitialCreate",
        "20260705090000_UserSecurity",
        "20260705110000_ContentContextSettings",
        "20260705120000_ContentContextIdSlug",
        "20260705123000_ContentHomePage",
        "20260705124500_ContentAllowDelete",
        "20260705130000_ContentRedirect",
        "20260705133000_MediaAssetUrl",
    ];

    private readonly ServiceProvider _services;
    private readonly IServiceScope _scope;

    public TestDatabase()
    {
        var connection = new NpgsqlConnectionStringBuilder(
            Environment.GetEnvironmentVariable("BRIVIBEX_TEST_CONNECTION")
                ?? "Host=localhost;Username=brivibex;Password=YOUR_PASSWORD")
        {
            Database = "ncms_test_" + Guid.NewGuid().ToString("N"),
        };

        Options = new BriviBexDatabaseOptions().UsePostgreSql(connection.ConnectionString);

        var services = new ServiceCollection();
        Options.ConfigureServices!(services);
        _services = services.BuildServiceProvider();
        _scope = _services.CreateScope();
        Context = _scope.ServiceProvider.GetRequiredService<BriviBexDbContext>();
    }

    public BriviBexDatabaseOptions Options { get; }

    public BriviBexDbContext Context { get; }

    public T Query<T>(FormattableString sql) => Context.Database.SqlQuery<T>(sql).AsEnumerable().Single();

    public void Dispose()
    {
        Context.Database.EnsureDeleted();
        _scope.Dispose();
        _services.Dispose();
    }
}
