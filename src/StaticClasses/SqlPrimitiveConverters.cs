/*
 * Registers a Newtonsoft.Json converter for SqlInt16, SqlInt32, SqlInt64, SqlByte, SqlBoolean,
 * SqlString and SqlDateTime. It writes each one as its inner Value, or as a JSON null when IsNull,
 * and reads such tokens back into the same Sql type. AddSqlConverters changes the settings it is
 * given and returns that same object, so the call can be chained before the settings are used.
 */
using System;
using System.Data.SqlTypes;
using Newtonsoft.Json;

namespace GalmeVio.StaticClasses
{
    /// <summary>
    /// Lets Sql* values cross JSON as plain values: a number, a text, true or false, a date, or
    /// null for a Null value.
    /// </summary>
    public static class SqlPrimitiveConverters
    {
        public static JsonSerializerSettings AddSqlConverters(JsonSerializerSettings settings)
        {
            settings.Converters.Add(new SqlPrimitiveConverter());
            return settings;
        }

        private class SqlPrimitiveConverter : JsonConverter
        {
            public override bool CanConvert(Type objectType)
            {
                // Types must match exactly, so a nullable SqlInt32 or another Sql type such as
                // SqlDecimal is not taken by this converter.
                return objectType == typeof(SqlInt16) || objectType == typeof(SqlInt32) || objectType == typeof(SqlInt64)
                    || objectType == typeof(SqlByte) || objectType == typeof(SqlBoolean) || objectType == typeof(SqlString)
                    || objectType == typeof(SqlDateTime);
            }

            public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
            {
                var sql = (INullable)value;
                if (sql.IsNull)
                    writer.WriteNull();
                else
                    serializer.Serialize(writer, value.GetType().GetProperty("Value").GetValue(value));
            }

            public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
            {
                if (reader.TokenType == JsonToken.Null)
                    return objectType.GetField("Null").GetValue(null);
                // Convert narrows the boxed token value, so an out-of-range number throws
                // OverflowException. For example, 70000 does this for SqlInt16.
                if (objectType == typeof(SqlInt16)) return new SqlInt16(Convert.ToInt16(reader.Value));
                if (objectType == typeof(SqlInt32)) return new SqlInt32(Convert.ToInt32(reader.Value));
                if (objectType == typeof(SqlInt64)) return new SqlInt64(Convert.ToInt64(reader.Value));
                if (objectType == typeof(SqlByte)) return new SqlByte(Convert.ToByte(reader.Value));
                if (objectType == typeof(SqlBoolean)) return new SqlBoolean(Convert.ToBoolean(reader.Value));
                if (objectType == typeof(SqlDateTime)) return new SqlDateTime(Convert.ToDateTime(reader.Value));
                return new SqlString(Convert.ToString(reader.Value));
            }
        }
    }
}
