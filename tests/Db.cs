using System;
using System.Runtime.CompilerServices;
using MySqlConnector;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace GalmeVio.Tests
{
    /// <summary>
    /// The tests' database (galmevio_test, made by db/setup.sh) and the rows the tests put in it.
    /// </summary>
    static class Db
    {
        public const string ConnectionString = "Server=localhost;Database=galmevio_test;User ID=galmevio;Password=galmevio";

        [ModuleInitializer]
        internal static void UseTestDatabase()
        {
            Environment.SetEnvironmentVariable("GALMEVIO_DB", ConnectionString);
            // The app's settings file goes to a folder of the tests' own.
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", System.IO.Path.Combine(System.IO.Path.GetTempPath(), "galmevio-tests"));
        }

        public static object Scalar(string sql, params (string, object)[] args)
        {
            using var con = new MySqlConnection(ConnectionString);
            con.Open();
            using var cmd = new MySqlCommand(sql, con);
            foreach (var (name, value) in args)
                cmd.Parameters.AddWithValue(name, value);
            return cmd.ExecuteScalar();
        }

        /// <summary>A new account with a fresh name; its password is "123456" as the client hashes it.</summary>
        public static int NewUser(long gold = 0, string fullName = null, bool locked = false)
        {
            string name = "t" + Guid.NewGuid().ToString("N").Substring(0, 12);
            return Convert.ToInt32(Scalar(
                "INSERT INTO Users (userName, password, fullName, mobile, gold, isVisible) VALUES (@n, @p, @f, @m, @g, @v); SELECT LAST_INSERT_ID();",
                ("@n", name), ("@p", "E10ADC3949BA59ABBE56E057F20F883E"), ("@f", fullName ?? name), ("@m", Phone()), ("@g", gold), ("@v", !locked)));
        }

        public static string Phone() => "09" + Random.Shared.Next(10000000, 99999999);
    }
}
