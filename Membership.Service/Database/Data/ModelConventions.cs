using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Metadata;

namespace Database.Data
{
    public static class ModelConventions
    {
        // Every table is named after its entity class (views keep their ToView name), and every column after
        // its property, so the SQL scripts write "ClassName"."PropertyName".
        public static void UseClassNames(ModelBuilder modelBuilder)
        {
            foreach (IMutableEntityType entity in modelBuilder.Model.GetEntityTypes())
            {
                // Views keep the name their ToView gave them. A table name here would map the
                // view's entity to a table instead.
                if (entity.GetViewName() == null)
                    entity.SetTableName(entity.ClrType.Name);
            }
        }

        // The services write DateTime.Now as well as DateTime.UtcNow; Npgsql takes both only with its
        // legacy timestamp behaviour ("timestamp without time zone" columns).
        public static void UseLegacyTimestamps()
        {
            // Set this at startup, before any context is built or connection opened, because
            // Npgsql reads the switch when it first sets up its type mappings.
            AppContext.SetSwitch("Npgsql.EnableLegacyTimestampBehavior", true);
        }
    }
}
