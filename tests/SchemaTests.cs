/*
 * Each test migrates an empty PostgreSQL database of its own and checks the result with raw SQL.
 * The checks cover the full table list, columns added by later migrations, defaults given to rows
 * that existed before an upgrade, delete and uniqueness rules, and a full rollback. Database
 * always reaches the context that this instance's TestDatabase registered, and Dispose drops that
 * database, so the tests share no state.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Npgsql;

namespace BriviBex.EntityFrameworkCore.PostgreSql.Tests;

public sealed class SchemaTests : IDisposable
{
    private readonly TestDatabase _database = new();

    private DatabaseFacade Database => _database.Context.Database;

    public void Dispose() => _database.Dispose();

    [Fact]
    public void MigratingAnEmptyDatabaseCreatesEveryTableWithTheLaterColumns()
    {
        // With no target, Migrate applies every pending migration.
        Database.Migrate();

        // The expected names are sorted to match the ORDER BY in TableNames, because Assert.Equal
        // compares position by position; any new ncms table fails this test until it is listed
        // here.
        Assert.Equal(
            [
                "ncms_block_templates", "ncms_blocks", "ncms_content_attributes", "ncms_content_context_settings",
                "ncms_contents", "ncms_media_assets", "ncms_module_states", "ncms_roles", "ncms_setting_groups",
                "ncms_settings", "ncms_template_fields", "ncms_template_sections", "ncms_templates",
                "ncms_user_block_permissions", "ncms_user_roles", "ncms_user_setting_group_permissions",
                "ncms_users", "ncms_views",
            ],
            TableNames());

        // SqlQuery of a scalar type reads the column aliased "Value", and the interpolated schema
        // name is sent as a parameter; for example, the LockoutEnd column of ncms_users yields
        // "ncms_users.LockoutEnd".
        var columns = Database.SqlQuery<string>(
                $"SELECT table_name || '.' || column_name AS \"Value\" FROM information_schema.columns WHERE table_schema = {"public"}")
            .ToHashSet();
        // Subset needs only these entries to be present, so other columns don't fail the test.
        Assert.Subset(
            columns,
            new HashSet<string>
            {
                "ncms_users.AccessFailedCount", "ncms_users.LockoutEnd", "ncms_users.PasswordChangeRequired",
                "ncms_content_context_settings.UseIdSlug", "ncms_contents.IsHome", "ncms_contents.AllowDelete",
                "ncms_contents.RedirectContentId", "ncms_contents.RedirectEnabled", "ncms_contents.RedirectStatusCode",
                "ncms_contents.RedirectUrl", "ncms_media_assets.Url",
            });
    }

    [Fact]
    public void UpgradingKeepsExistingRowsAndGivesThemTheStatedDefaults()
    {
        // A named target stops after that migration, so the rows inserted next exist before the
        // later columns arrive; each insert sets only the key, leaving every other value to the
        // schema.
        Database.Migrate("20260629220716_InitialCreate");
        Database.ExecuteSql($"INSERT INTO ncms_users (\"Id\") VALUES ({Guid.NewGuid()})");
        Database.ExecuteSql($"INSERT INTO ncms_contents (\"Id\") VALUES (DEFAULT), (DEFAULT)");
        // PublicUrl gets a value here so that the last assertion can show the later Url column
        // carrying it over.
        Database.ExecuteSql(
            $"INSERT INTO ncms_media_assets (\"Id\", \"PublicUrl\") VALUES ({Guid.NewGuid()}, {"/media/logo.png"})");

        // Stopping at this migration lets a settings row exist before the UseIdSlug column is
        // added.
        Database.Migrate("20260705110000_ContentContextSettings");
        Database.ExecuteSql($"INSERT INTO ncms_content_context_settings (\"Id\") VALUES ({Guid.NewGuid()})");

        Database.Migrate();

        Assert.Equal(
            new UserRow(0, null, false),
            Database.SqlQuery<UserRow>(
                $"SELECT \"AccessFailedCount\", \"LockoutEnd\", \"PasswordChangeRequired\" FROM ncms_users").Single());
        // Query ends in Single, so it also fails if the table holds more than one row.
        Assert.False(_database.Query<bool>($"SELECT \"UseIdSlug\" AS \"Value\" FROM ncms_content_context_settings"));
        // Both pre-existing content rows must get the same defaults, including a status code of
        // 302.
        Assert.Equal(
            [new ContentRow(false, true, false, 302), new ContentRow(false, true, false, 302)],
            Database.SqlQuery<ContentRow>(
                $"SELECT \"IsHome\", \"AllowDelete\", \"RedirectEnabled\", \"RedirectStatusCode\" FROM ncms_contents").ToList());
        Assert.Equal("/media/logo.png", _database.Query<string>($"SELECT \"Url\" AS \"Value\" FROM ncms_media_assets"));
    }

    [Fact]
    public void KeysNullCascadeRestrictAndRejectDuplicatesAsDeclared()
    {
        Database.Migrate();

        var target = _database.Query<long>($"INSERT INTO ncms_contents (\"Id\") VALUES (DEFAULT) RETURNING \"Id\" AS \"Value\"");
        var source = _database.Query<long>(
            $"INSERT INTO ncms_contents (\"RedirectContentId\") VALUES ({target}) RETURNING \"Id\" AS \"Value\"");
        // Deleting the redirect target must leave the source row in place with its
        // RedirectContentId set to null.
        Database.ExecuteSql($"DELETE FROM ncms_contents WHERE \"Id\" = {target}");
        Assert.Null(_database.Query<long?>($"SELECT \"RedirectContentId\" AS \"Value\" FROM ncms_contents WHERE \"Id\" = {source}"));

        // One parent row per table, each then linked to the user through its own join table.
        Guid userId = Guid.NewGuid(), roleId = Guid.NewGuid(), blockId = Guid.NewGuid(), groupId = Guid.NewGuid();
        Database.ExecuteSql($"INSERT INTO ncms_users (\"Id\") VALUES ({userId})");
        Database.ExecuteSql($"INSERT INTO ncms_roles (\"Id\") VALUES ({roleId})");
        Database.ExecuteSql($"INSERT INTO ncms_blocks (\"Id\") VALUES ({blockId})");
        Database.ExecuteSql($"INSERT INTO ncms_setting_groups (\"Id\") VALUES ({groupId})");
        Database.ExecuteSql($"INSERT INTO ncms_user_roles (\"UserId\", \"RoleId\") VALUES ({userId}, {roleId})");
        Database.ExecuteSql($"INSERT INTO ncms_user_block_permissions (\"UserId\", \"BlockId\") VALUES ({userId}, {blockId})");
        Database.ExecuteSql(
            $"INSERT INTO ncms_user_setting_group_permissions (\"UserId\", \"SettingGroupId\") VALUES ({userId}, {groupId})");

        // A user-role row still references the role, so the delete must be refused with a
        // foreign-key violation.
        var roleInUse = Assert.Throws<PostgresException>(
            () => Database.ExecuteSql($"DELETE FROM ncms_roles WHERE \"Id\" = {roleId}"));
        Assert.Equal(PostgresErrorCodes.ForeignKeyViolation, roleInUse.SqlState);

        // Inserting the same user-block pair a second time must be rejected as a unique violation.
        var grantedTwice = Assert.Throws<PostgresException>(
            () => Database.ExecuteSql($"INSERT INTO ncms_user_block_permissions (\"UserId\", \"BlockId\") VALUES ({userId}, {blockId})"));
        Assert.Equal(PostgresErrorCodes.UniqueViolation, grantedTwice.SqlState);

        // Deleting the user must cascade into all three join tables; the summed count is nonzero
        // if any row is left.
        Database.ExecuteSql($"DELETE FROM ncms_users WHERE \"Id\" = {userId}");
        Assert.Equal(0, _database.Query<long>(
            $"SELECT (SELECT count(*) FROM ncms_user_roles) + (SELECT count(*) FROM ncms_user_block_permissions) + (SELECT count(*) FROM ncms_user_setting_group_permissions) AS \"Value\""));
    }

    [Fact]
    public void MigratingBackToZeroLeavesNoTable()
    {
        Database.Migrate();

        // Target "0" rolls back every applied migration.
        Database.Migrate("0");

        Assert.Empty(TableNames());
    }

    private List<string> TableNames() => Database.SqlQuery<string>(
            $"SELECT table_name AS \"Value\" FROM information_schema.tables WHERE table_schema = {"public"} AND table_name LIKE {"ncms%"} ORDER BY table_name")
        .ToList();

    /// <summary>
    /// The property names match the selected column names, so SqlQuery maps each column by name,
    /// and record equality compares the values.
    /// </summary>
    private sealed record UserRow(int AccessFailedCount, DateTimeOffset? LockoutEnd, bool PasswordChangeRequired);

    private sealed record ContentRow(bool IsHome, bool AllowDelete, bool RedirectEnabled, int RedirectStatusCode);
}
