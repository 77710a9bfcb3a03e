/*
 * Up builds the initial PostgreSQL schema by creating every ncms_ table. Each table is keyed by a
 * single Id column, except the link tables, which use a composite key of the two ids they join.
 * Tables are created in dependency order, so each principal table exists before any foreign key
 * that points at it: standalone tables first, child tables right after their parent, and link
 * tables last. Most foreign keys cascade, so deleting a template, content row, block, user or
 * setting group also deletes the rows that depend on it; the link from user roles to roles is the
 * one exception.
 */
#nullable disable

using System;
using Microsoft.EntityFrameworkCore.Migrations;
using Npgsql.EntityFrameworkCore.PostgreSQL.Metadata;

#pragma warning disable CA1814 // Prefer jagged arrays over multidimensional

namespace BriviBex.EntityFrameworkCore.PostgreSql.Migrations
{
    /// <inheritdoc />
    public partial class InitialCreate : Migration
    {
        /// <inheritdoc />
        protected override void Up(MigrationBuilder migrationBuilder)
        {
            // No foreign key created in Up points at ncms_views, and ncms_views points at no other
            // table, so its place in this sequence does not affect any other call.
            migrationBuilder.CreateTable(
                name: "ncms_views",
                columns: table => new
                {
                    Id = table.Column<Guid>(type: "uuid", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_ncms_views", x => x.Id);
                });

            // ncms_templates has to be created before ncms_template_sections, ncms_template_fields
            // and ncms_block_templates, because all three reference its Id; moving this call below
            // them makes adding their foreign keys fail.
            migrationBuilder.CreateTable(
                name: "ncms_templates",
                columns: table => new
                {
                    Id = table.Column<Guid>(type: "uuid", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_ncms_templates", x => x.Id);
                });

            // Each section belongs to exactly one template: TemplateId is non-null, so a section
            // row cannot be inserted without a parent template that exists.
            migrationBuilder.CreateTable(
                name: "ncms_template_sections",
                columns: table => new
                {
                    Id = table.Column<Guid>(type: "uuid", nullable: false),
                    TemplateId = table.Column<Guid>(type: "uuid", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_ncms_template_sections", x => x.Id);
                    // With Cascade, deleting one ncms_templates row also removes every section row
                    // whose TemplateId matches it, in the same statement.
                    table.ForeignKey(
                        name: "FK_ncms_template_sections_ncms_templates_TemplateId",
                        column: x => x.TemplateId,
                        principalTable: "ncms_templates",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Cascade);
                });

            // Fields follow the same pattern as sections, so deleting a template that has three
            // sections and five fields removes all eight child rows along with it.
            migrationBuilder.CreateTable(
                name: "ncms_template_fields",
                columns: table => new
                {
                    Id = table.Column<Guid>(type: "uuid", nullable: false),
                    TemplateId = table.Column<Guid>(type: "uuid", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_ncms_template_fields", x => x.Id);
                    table.ForeignKey(
                        name: "FK_ncms_template_fields_ncms_templates_TemplateId",
                        column: x => x.TemplateId,
                        principalTable: "ncms_templates",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Cascade);
                });

            // ncms_blocks must exist before the two link tables further down that reference it,
            // ncms_user_block_permissions and ncms_block_templates.
            migrationBuilder.CreateTable(
                name: "ncms_blocks",
                columns: table => new
                {
                    Id = table.Column<Guid>(type: "uuid", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_ncms_blocks", x => x.Id);
                });

            // Unlike the other tables, ncms_contents is keyed by a bigint identity generated BY
            // DEFAULT rather than a uuid. PostgreSQL assigns the next sequence value when an
            // insert omits Id but still accepts an explicit value. An explicit value does not
            // advance the sequence, so a later generated id can collide with a hand-inserted one.
            migrationBuilder.CreateTable(
                name: "ncms_contents",
                columns: table => new
                {
                    Id = table.Column<long>(type: "bigint", nullable: false)
                        .Annotation("Npgsql:ValueGenerationStrategy", NpgsqlValueGenerationStrategy.IdentityByDefaultColumn)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_ncms_contents", x => x.Id);
                });

            // ContentId is declared bigint so that it matches the bigint key of ncms_contents that
            // the foreign key below points at.
            migrationBuilder.CreateTable(
                name: "ncms_content_attributes",
                columns: table => new
                {
                    Id = table.Column<Guid>(type: "uuid", nullable: false),
                    ContentId = table.Column<long>(type: "bigint", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_ncms_content_attributes", x => x.Id);
                    // Attribute rows are removed along with their content row, so deleting a
                    // content row is never rejected because attributes still reference it.
                    table.ForeignKey(
                        name: "FK_ncms_content_attributes_ncms_contents_ContentId",
                        column: x => x.ContentId,
                        principalTable: "ncms_contents",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Cascade);
                });

            // ncms_users is the principal for the three link tables created below, and each of
            // them cascades on UserId. Removing a user therefore clears that user's block
            // permissions, role assignments and setting group permissions.
            migrationBuilder.CreateTable(
                name: "ncms_users",
                columns: table => new
                {
                    Id = table.Column<Guid>(type: "uuid", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_ncms_users", x => x.Id);
                });

            migrationBuilder.CreateTable(
                name: "ncms_roles",
                columns: table => new
                {
                    Id = table.Column<Guid>(type: "uuid", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_ncms_roles", x => x.Id);
                });

            // ncms_setting_groups and ncms_settings share no foreign key in this schema, so
            // neither table's rows depend on the other's.
            migrationBuilder.CreateTable(
                name: "ncms_setting_groups",
                columns: table => new
                {
                    Id = table.Column<Guid>(type: "uuid", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_ncms_setting_groups", x => x.Id);
                });

            migrationBuilder.CreateTable(
                name: "ncms_settings",
                columns: table => new
                {
                    Id = table.Column<Guid>(type: "uuid", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_ncms_settings", x => x.Id);
                });

            // Like ncms_settings, this table stands alone, with only its uuid Id, so it can be
            // created in any position relative to the others.
            migrationBuilder.CreateTable(
                name: "ncms_module_states",
                columns: table => new
                {
                    Id = table.Column<Guid>(type: "uuid", nullable: false)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_ncms_module_states", x => x.Id);
                });

            // PublicUrl is the only nullable column that Up creates, so a media asset row can be
            // stored without a URL, and code that reads it has to handle null.
            migrationBuilder.CreateTable(
                name: "ncms_media_assets",
                columns: table => new
                {
                    Id = table.Column<Guid>(type: "uuid", nullable: false),
                    PublicUrl = table.Column<string>(type: "text", nullable: true)
                },
                constraints: table =>
                {
                    table.PrimaryKey("PK_ncms_media_assets", x => x.Id);
                });

            // The referenced tables ncms_blocks and ncms_users must already exist when this runs,
            // so these link tables have to be created after their principal tables.
            migrationBuilder.CreateTable(
                name: "ncms_user_block_permissions",
                columns: table => new
                {
                    UserId = table.Column<Guid>(type: "uuid", nullable: false),
                    BlockId = table.Column<Guid>(type: "uuid", nullable: false)
                },
                constraints: table =>
                {
                    // The composite key lets each user and block pair appear only once, so
                    // granting the same permission twice fails with a key violation rather than
                    // adding a duplicate row.
                    table.PrimaryKey("PK_ncms_user_block_permissions", x => new { x.UserId, x.BlockId });
                    // Deleting a block removes its permission rows, and deleting a user below does
                    // the same, so neither delete is ever blocked by this table.
                    table.ForeignKey(
                        name: "FK_ncms_user_block_permissions_ncms_blocks_BlockId",
                        column: x => x.BlockId,
                        principalTable: "ncms_blocks",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Cascade);
                    table.ForeignKey(
                        name: "FK_ncms_user_block_permissions_ncms_users_UserId",
                        column: x => x.UserId,
                        principalTable: "ncms_users",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Cascade);
                });

            // This link table needs both ncms_users and ncms_roles to exist first, which holds
            // because both are created earlier in Up.
            migrationBuilder.CreateTable(
                name: "ncms_user_roles",
                columns: table => new
                {
                    UserId = table.Column<Guid>(type: "uuid", nullable: false),
                    RoleId = table.Column<Guid>(type: "uuid", nullable: false)
                },
                constraints: table =>
                {
                    // Restrict makes PostgreSQL reject deleting a role while any ncms_user_roles
                    // row still references it, so role assignments must be removed before the role
                    // itself can be deleted.
                    table.PrimaryKey("PK_ncms_user_roles", x => new { x.UserId, x.RoleId });
                    table.ForeignKey(
                        name: "FK_ncms_user_roles_ncms_roles_RoleId",
                        column: x => x.RoleId,
                        principalTable: "ncms_roles",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Restrict);
                    // The user side cascades while the role side restricts. Deleting a user
                    // therefore removes exactly the assignment rows that would otherwise block
                    // deleting that user's roles.
                    table.ForeignKey(
                        name: "FK_ncms_user_roles_ncms_users_UserId",
                        column: x => x.UserId,
                        principalTable: "ncms_users",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Cascade);
                });

            // A user can hold many setting groups and a group can have many users, but the
            // composite key stores a given pair, such as user A with group B, only once.
            migrationBuilder.CreateTable(
                name: "ncms_user_setting_group_permissions",
                columns: table => new
                {
                    UserId = table.Column<Guid>(type: "uuid", nullable: false),
                    SettingGroupId = table.Column<Guid>(type: "uuid", nullable: false)
                },
                constraints: table =>
                {
                    // UserId comes first in this key, so the key's index serves lookups by user,
                    // while lookups by SettingGroupId alone get no help from it.
                    table.PrimaryKey("PK_ncms_user_setting_group_permissions", x => new { x.UserId, x.SettingGroupId });
                    // The constraint name is cut short and ends in "~" because PostgreSQL
                    // identifiers are limited to 63 bytes; renaming or dropping this key later has
                    // to use the shortened name exactly as written here.
                    table.ForeignKey(
                        name: "FK_ncms_user_setting_group_permissions_ncms_setting_groups_Set~",
                        column: x => x.SettingGroupId,
                        principalTable: "ncms_setting_groups",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Cascade);
                    // Both foreign keys cascade, so a permission row disappears when either its
                    // user or its setting group is deleted.
                    table.ForeignKey(
                        name: "FK_ncms_user_setting_group_permissions_ncms_users_UserId",
                        column: x => x.UserId,
                        principalTable: "ncms_users",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Cascade);
                });

            // ncms_block_templates is created last because it depends on both ncms_blocks and
            // ncms_templates, and both of those exist by this point.
            migrationBuilder.CreateTable(
                name: "ncms_block_templates",
                columns: table => new
                {
                    BlockId = table.Column<Guid>(type: "uuid", nullable: false),
                    TemplateId = table.Column<Guid>(type: "uuid", nullable: false)
                },
                constraints: table =>
                {
                    // With BlockId first in the key, the key's index also serves lookups by block
                    // alone; a lookup by TemplateId alone does not get that benefit from it.
                    table.PrimaryKey("PK_ncms_block_templates", x => new { x.BlockId, x.TemplateId });
                    // When either a block or a template is deleted, their link rows are removed
                    // with it, so no row is left pointing at a missing block or template.
                    table.ForeignKey(
                        name: "FK_ncms_block_templates_ncms_blocks_BlockId",
                        column: x => x.BlockId,
                        principalTable: "ncms_blocks",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Cascade);
                    table.ForeignKey(
                        name: "FK_ncms_block_templates_ncms_templates_TemplateId",
                        column: x => x.TemplateId,
                        principalTable: "ncms_templates",
                        principalColumn: "Id",
                        onDelete: ReferentialAction.Cascade);
                });
        }
    }
}
