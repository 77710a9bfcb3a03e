/*
 * Adds a non-nullable boolean UseIdSlug column to ncms_content_context_settings, and Down drops
 * it.
 */
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace BriviBex.EntityFrameworkCore.PostgreSql.Migrations;

/// <summary>
/// PostgreSQL 컨텐츠 컨텍스트 URL 타입 컬럼 추가 마이그레이션입니다.
/// </summary>
[DbContext(typeof(BriviBexDbContext))]
[Migration("20260705120000_ContentContextIdSlug")]
public class ContentContextIdSlug : Migration
{
    protected override void Up(MigrationBuilder migrationBuilder)
    {
        // The default false fills every existing settings row, so no row keeps a null.
        migrationBuilder.AddColumn<bool>(
            name: "UseIdSlug",
            table: "ncms_content_context_settings",
            type: "boolean",
            nullable: false,
            defaultValue: false);
    }

    protected override void Down(MigrationBuilder migrationBuilder)
    {
        // Rolling back loses each row's UseIdSlug value, and a later Up starts all rows at false
        // again.
        migrationBuilder.DropColumn(
            name: "UseIdSlug",
            table: "ncms_content_context_settings");
    }
}
