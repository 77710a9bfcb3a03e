/*
 * Applying this migration creates the ncms_content_context_settings table, whose only column is a
 * non-null uuid Id that is also its primary key, and rolling it back drops that table again.
 */
using System;
using Microsoft.EntityFrameworkCore.Infrastructure;
using Microsoft.EntityFrameworkCore.Migrations;

#nullable disable

namespace BriviBex.EntityFrameworkCore.PostgreSql.Migrations;

/// <summary>
/// PostgreSQL 컨텐츠 컨텍스트 설정 테이블 추가 마이그레이션입니다.
/// </summary>
[DbContext(typeof(BriviBexDbContext))]
[Migration("20260705110000_ContentContextSettings")]
public class ContentContextSettings : Migration
{
    protected override void Up(MigrationBuilder migrationBuilder)
    {
        migrationBuilder.CreateTable(
            name: "ncms_content_context_settings",
            columns: table => new
            {
                Id = table.Column<Guid>(type: "uuid", nullable: false)
            },
            constraints: table =>
            {
                table.PrimaryKey("PK_ncms_content_context_settings", x => x.Id);
            });
    }

    /// <summary>
    /// Down is the exact reverse of Up, so rolling back also deletes every row stored in the table.
    /// </summary>
    protected override void Down(MigrationBuilder migrationBuilder)
    {
        migrationBuilder.DropTable(
            name: "ncms_content_context_settings");
    }
}
