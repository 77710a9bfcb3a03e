/*
 * Uses reflection to find the assembly's only design-time context factory, then checks that the
 * context it builds runs on Npgsql, targets ncms_migrations and lists every migration in
 * TestDatabase.Migrations, in order.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Design;

namespace BriviBex.EntityFrameworkCore.PostgreSql.Tests;

public sealed class DesignTimeFactoryTests
{
    [Fact]
    public void TheToolsFindTheFactoryThatBuildsTheContextOnTheMigrationsDatabase()
    {
        // Single throws when no type or more than one type implements the factory interface, so a
        // second factory fails the test too.
        var factoryType = typeof(BriviBexDbContext).Assembly.GetTypes()
            .Single(type => typeof(IDesignTimeDbContextFactory<BriviBexDbContext>).IsAssignableFrom(type));
        // nonPublic: true lets the activator call a non-public parameterless constructor.
        var factory = (IDesignTimeDbContextFactory<BriviBexDbContext>)Activator.CreateInstance(factoryType, nonPublic: true)!;

        using var context = factory.CreateDbContext([]);

        Assert.Equal("Npgsql.EntityFrameworkCore.PostgreSQL", context.Database.ProviderName);
        Assert.Equal("ncms_migrations", context.Database.GetDbConnection().Database);
        Assert.Equal(TestDatabase.Migrations, context.Database.GetMigrations());
    }
}
