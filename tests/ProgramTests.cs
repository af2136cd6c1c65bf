/*
 * Integration tests that run the built program as a child process, feed its input and check its
 * output. Each test calls Run, which starts a local responder before launching the program and
 * returns both what the program printed and which queries reached the responder, so tests can
 * assert on the text and on the lookups made.
 */
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Logging;
using System.Diagnostics;
using Xunit;

public class ProgramTests
{
    // Runs the built program with these lines as its input. Its lookups go through http_proxy to a
    // responder on 127.0.0.1 that answers by the query: "fail" gets a failed status, "500" that
    // HTTP code, any other a success naming the query. Checks that the program exits cleanly and
    // returns the output and the queries asked.
    static async Task<(string Output, List<string> Queries)> Run(params string[] lines)
    {
        var queries = new List<string>();
        var builder = WebApplication.CreateSlimBuilder();
        builder.Logging.ClearProviders();
        await using var responder = builder.Build();
        responder.Urls.Add("http://127.0.0.1:0");
        responder.MapGet("/json/{query}", (string query) =>
        {
            // Queries are recorded in arrival order, which the lookup test compares against.
            queries.Add(query);
            return query switch
            {
                "fail" => Results.Json(new { status = "fail" }),
                "500" => Results.StatusCode(500),
                _ => Results.Json(new { status = "success", country = "P " + query, regionName = "R " + query, city = "V " + query })
            };
        });
        await responder.StartAsync();

        var start = new ProcessStartInfo("dotnet", Path.Combine(AppContext.BaseDirectory, "IPv4_v4.dll"))
        {
            RedirectStandardInput = true,
            RedirectStandardOutput = true
        };
        start.Environment["http_proxy"] = responder.Urls.First();
        using var program = Process.Start(start)!;
        program.StandardInput.Write(string.Join("\n", lines) + "\n");
        // Closing standard input gives the program end of input after the last line; without it a
        // program waiting for another line would never exit.
        program.StandardInput.Close();
        // All output is read before waiting for exit, so the child cannot stall on a full output
        // pipe while the test waits.
        string output = await program.StandardOutput.ReadToEndAsync();
        await program.WaitForExitAsync();
        Assert.Equal(0, program.ExitCode);
        return (output, queries);
    }

    [Fact]
    public async Task Start_shows_the_logo_then_the_title_centred_between_two_rules()
    {
        var (output, _) = await Run("exit");
        string[] lines = output.Split('\n');

        Assert.StartsWith("\n ██▓ ██▓███", output);
        // The rule's length sets the width; 17 is the title's length, so a width of 60 gives 21
        // leading spaces.
        int width = lines[11].Length;
        Assert.Equal(new string('=', width), lines[11]);
        Assert.Equal(new string(' ', (width - 17) / 2) + "IPTool by Zentrix", lines[12]);
        Assert.Equal(lines[11], lines[13]);
    }

    [Fact]
    public async Task Lookup_prints_the_country_region_and_city_of_each_address()
    {
        var (output, queries) = await Run("1.1.1.1", "O", "2.2.2.2", "N");

        // "O" and "N" answer the repeat question, so only the two addresses reach the responder.
        Assert.Equal(["1.1.1.1", "2.2.2.2"], queries);
        foreach (string query in queries)
            Assert.Contains($"Pays      : P {query}\nRégion    : R {query}\nVille     : V {query}\n", output);
    }

    [Fact]
    public async Task Errors_are_printed_and_the_run_goes_on_to_the_repeat_question()
    {
        // The lowercase "o" is accepted as a yes, so the second query is still asked.
        var (output, _) = await Run("fail", "o", "500", "N");

        Assert.Contains("Adresse IP : Erreur : Impossible de récupérer les informations pour cette adresse IP.\n\n"
            + "Voulez-vous effectuer une nouvelle recherche ? (O/N) \nAdresse IP : ", output);
        Assert.Matches(@"Adresse IP : Erreur lors de la requête : .*500.*\n\nVoulez-vous effectuer une nouvelle recherche \? \(O/N\) \n$", output);
    }

    [Fact]
    public async Task Quit_on_exit_in_any_case_or_on_an_answer_other_than_O()
    {
        var (output, queries) = await Run("EXIT");
        Assert.EndsWith("Adresse IP : \n              :)\n", output);
        Assert.Empty(queries);

        (output, queries) = await Run("1.1.1.1", "x");
        Assert.EndsWith("(O/N) \n", output);
        Assert.Single(queries);

        // The end of the input quits too, at either prompt.
        (output, _) = await Run("1.1.1.1", "O");
        Assert.EndsWith("Adresse IP : \n              :)\n", output);
        // Input ends right after an address, before the repeat question is answered; Run still
        // requires exit code 0.
        await Run("1.1.1.1");
    }
}
