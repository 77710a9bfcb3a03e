/*
 * Adds four redirect columns to ncms_contents, plus an index and a self-referencing foreign key on
 * RedirectContentId. Up creates the columns before the index and key that depend on them. Down
 * removes the key and index before dropping the columns.
 */
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace BriviBex.EntityFrameworkCore.PostgreSql.Migrations;

/// <summary>
/// PostgreSQL 컨텐츠 내부 경로 리다이렉션 컬럼 추가 마이그레이션입니다.
/// </summary>
[DbContext(typeof(BriviBexDbContext))]
[Migration("20260705130000_ContentRedirect")]
public class ContentRedirect : Migration
{
    protected override void Up(MigrationBuilder migrationBuilder)
    {
        // Nullable with no default, so existing rows start with no target content.
        migrationBuilder.AddColumn<long>(
            name: "RedirectContentId",
            table: "ncms_contents",
            type: "bigint",
            nullable: true);

        // Existing rows receive false, so no stored content has RedirectEnabled set right after
        // Up.
        migrationBuilder.AddColumn<bool>(
            name: "RedirectEnabled",
            table: "ncms_contents",
            type: "boolean",
            nullable: false,
            defaultValue: false);

        // Because the column is NOT NULL, each existing row is filled with 302.
        migrationBuilder.AddColumn<int>(
            name: "RedirectStatusCode",
            table: "ncms_contents",
            type: "integer",
            nullable: false,
            defaultValue: 302);

        // PostgreSQL rejects values longer than 1024 characters; existing rows hold null.
        migrationBuilder.AddColumn<string>(
            name: "RedirectUrl",
            table: "ncms_contents",
            type: "character varying(1024)",
            maxLength: 1024,
            nullable: true);

        // The index covers the foreign-key column.
        migrationBuilder.CreateIndex(
            name: "IX_ncms_contents_RedirectContentId",
            table: "ncms_contents",
            column: "RedirectContentId");

        // The key points back at ncms_contents itself; deleting a referenced row sets
        // RedirectContentId to null in rows that point to it instead of deleting them.
        migrationBuilder.AddForeignKey(
            name: "FK_ncms_contents_ncms_contents_RedirectContentId",
            table: "ncms_contents",
            column: "RedirectContentId",
            principalTable: "ncms_contents",
            principalColumn: "Id",
            onDelete: ReferentialAction.SetNull);
    }

    protected override void Down(MigrationBuilder migrationBuilder)
    {
        // Removing the constraint and then its index first undoes Up in reverse order before the
        // column they rest on is dropped.
        migrationBuilder.DropForeignKey(
            name: "FK_ncms_contents_ncms_contents_RedirectContentId",
            table: "ncms_contents");

        migrationBuilder.DropIndex(
            name: "IX_ncms_contents_RedirectContentId",
            table: "ncms_contents");

        migrationBuilder.DropColumn(
            name: "RedirectContentId",
            table: "ncms_contents");

        migrationBuilder.DropColumn(
            name: "RedirectEnabled",
            table: "ncms_contents");

        migrationBuilder.DropColumn(
            name: "RedirectStatusCode",
            table: "ncms_contents");

        migrationBuilder.DropColumn(
            name: "RedirectUrl",
            table: "ncms_contents");
    }
}
