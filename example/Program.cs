// A host's part, in short: select PostgreSQL, register the context, migrate the database and print
// what was applied.
using System;
using BriviBex;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.DependencyInjection;

if (args.Length != 1)
{
    Console.Error.WriteLine("usage: dotnet run --project example -- \"<PostgreSQL connection string>\"");
    return 1;
}

var database = new BriviBexDatabaseOptions().UsePostgreSql(args[0]);

var services = new ServiceCollection();
database.ConfigureServices!(services);

using var provider = services.BuildServiceProvider();
using var scope = provider.CreateScope();
var context = scope.ServiceProvider.GetRequiredService<BriviBexDbContext>();

context.Database.Migrate();

Console.WriteLine($"Provider: {database.ProviderName}");
foreach (var migration in context.Database.GetAppliedMigrations())
{
    Console.WriteLine(migration);
}

return 0;
