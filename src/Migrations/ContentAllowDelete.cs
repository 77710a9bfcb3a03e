/*
 * Adds a non-nullable boolean AllowDelete column to ncms_contents; Down removes it again.
 */
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace BriviBex.EntityFrameworkCore.PostgreSql.Migrations;

/// <summary>
/// PostgreSQL 컨텐츠 삭제 허용 컬럼 추가 마이그레이션입니다.
/// </summary>
[DbContext(typeof(BriviBexDbContext))]
[Migration("20260705124500_ContentAllowDelete")]
public class ContentAllowDelete : Migration
{
    protected override void Up(MigrationBuilder migrationBuilder)
    {
        // Because the column is NOT NULL with a default, every existing row is filled with true.
        migrationBuilder.AddColumn<bool>(
            name: "AllowDelete",
            table: "ncms_contents",
            type: "boolean",
            nullable: false,
            defaultValue: true);
    }

    protected override void Down(MigrationBuilder migrationBuilder)
    {
        // Dropping the column discards stored values, so reapplying Up resets every row to true.
        migrationBuilder.DropColumn(
            name: "AllowDelete",
            table: "ncms_contents");
    }
}
