using System.Diagnostics;
using System.Net;
using Microsoft.Data.Sqlite;
using Xunit;

// The site as ./start serves it, on a new database run/test.db that the tests put rows into.
public class Site
{
    public static readonly string Root = FindRoot(AppContext.BaseDirectory);
    readonly string database = Path.Combine(Root, "run", "test.db");
    readonly HttpClient http = new() { BaseAddress = new Uri("http://127.0.0.1:8080/") };

    public Site()
    {
        Directory.CreateDirectory(Path.GetDirectoryName(database));
        // Deleting the file leaves no rows from an earlier run.
        File.Delete(database);
        using var start = Process.Start("bash", [Path.Combine(Root, "start"), database]);
        start.WaitForExit();
        Assert.Equal(0, start.ExitCode);
    }

    /// <summary>
    /// Walks up from the test binary's folder to the first folder holding a file named start.
    /// </summary>
    static string FindRoot(string folder) => File.Exists(Path.Combine(folder, "start")) ? folder : FindRoot(Path.GetDirectoryName(folder));

    public void Store(string sql, params object[] values)
    {
        using var db = new SqliteConnection("Data Source=" + database);
        db.Open();
        using var command = new SqliteCommand(sql, db);
        // Placeholders are @p0, @p1 and so on, in the order of the values; a null becomes DBNull
        // so that SQLite stores NULL.
        for (int i = 0; i < values.Length; i++) command.Parameters.AddWithValue("@p" + i, values[i] ?? DBNull.Value);
        command.ExecuteNonQuery();
    }

    public Task<HttpResponseMessage> Get(string url) => http.GetAsync(url);

    // the body of a 200 answer
    public async Task<byte[]> Body(string url)
    {
        using var response = await http.GetAsync(url);
        Assert.Equal(HttpStatusCode.OK, response.StatusCode);
        return await response.Content.ReadAsByteArrayAsync();
    }
}

[CollectionDefinition("site")]
public class SiteCollection : ICollectionFixture<Site> { }
