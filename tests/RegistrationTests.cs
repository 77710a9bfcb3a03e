/*
 * Checks that UsePostgreSql names the provider PostgreSql and registers an Npgsql context, and
 * that migrating a fresh TestDatabase applies every listed migration in order.
 */
using Microsoft.EntityFrameworkCore;

namespace BriviBex.EntityFrameworkCore.PostgreSql.Tests;

public sealed class RegistrationTests : IDisposable
{
    /// <summary>
    /// xUnit makes one instance per test, so each test gets its own database, which Dispose drops.
    /// </summary>
    private readonly TestDatabase _database = new();

    public void Dispose() => _database.Dispose();

    [Fact]
    public void UsePostgreSqlRegistersANpgsqlContextThatAppliesThisAssemblysMigrations()
    {
        Assert.Equal("PostgreSql", _database.Options.ProviderName);
        Assert.Equal("Npgsql.EntityFrameworkCore.PostgreSQL", _database.Context.Database.ProviderName);
        Assert.Equal(TestDatabase.Migrations, _database.Context.Database.GetMigrations());

        _database.Context.Database.Migrate();

        Assert.Equal(TestDatabase.Migrations, _database.Context.Database.GetAppliedMigrations());
    }
}
