/*
 * Reverts the InitialCreate schema by dropping seventeen ncms_ tables and discarding every row
 * they hold. Entity Framework Core runs this when the migration is rolled back.
 */
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;
using Microsoft.EntityFrameworkCore;
using Npgsql.EntityFrameworkCore.PostgreSQL.Metadata;

#nullable disable

namespace BriviBex.EntityFrameworkCore.PostgreSql.Migrations
{
    public partial class InitialCreate : Migration
    {
        /// <summary>
        /// Each DropTable call becomes its own DROP TABLE statement, and the statements run in the
        /// order written here.
        /// </summary>
        protected override void Down(MigrationBuilder migrationBuilder)
        {
            // Order matters where tables are linked by foreign keys. PostgreSQL refuses to drop a
            // table that another table's constraint still references, so referencing tables must
            // be dropped before the tables they point to.
            migrationBuilder.DropTable(
                name: "ncms_block_templates");

            migrationBuilder.DropTable(
                name: "ncms_media_assets");

            migrationBuilder.DropTable(
                name: "ncms_module_states");

            migrationBuilder.DropTable(
                name: "ncms_settings");

            migrationBuilder.DropTable(
                name: "ncms_user_block_permissions");

            migrationBuilder.DropTable(
                name: "ncms_user_roles");

            migrationBuilder.DropTable(
                name: "ncms_user_setting_group_permissions");

            migrationBuilder.DropTable(
                name: "ncms_content_attributes");

            migrationBuilder.DropTable(
                name: "ncms_roles");

            migrationBuilder.DropTable(
                name: "ncms_setting_groups");

            migrationBuilder.DropTable(
                name: "ncms_users");

            migrationBuilder.DropTable(
                name: "ncms_contents");

            migrationBuilder.DropTable(
                name: "ncms_template_fields");

            migrationBuilder.DropTable(
                name: "ncms_blocks");

            migrationBuilder.DropTable(
                name: "ncms_template_sections");

            migrationBuilder.DropTable(
                name: "ncms_templates");

            // ncms_views is dropped last, after every other table here is gone.
            migrationBuilder.DropTable(
                name: "ncms_views");
        }
    }
}
