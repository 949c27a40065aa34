/*
 * Runs each compiled part as a child dotnet process and reads its first three output lines while
 * the part is still running, so it must print them before it waits for the user. Run then sends a
 * line, a key or a closed input, and requires a clean exit with nothing on standard error. Run
 * also checks the loop line, which every part must print the same way. Each test then checks the
 * heading and the form of the time line for its part.
 */
using System;
using System.Diagnostics;
using Xunit;

// Each part is started as its own program, as a user starts it, from the build beside the tests, in a culture
// that writes a decimal comma: the printed forms must not depend on it.
public class PartTests
{
    private static string[] Run(string part, string input)
    {
        var start = new ProcessStartInfo("dotnet", part + ".dll")
        {
            WorkingDirectory = AppContext.BaseDirectory,
            RedirectStandardInput = true,
            RedirectStandardOutput = true,
            RedirectStandardError = true,
            Environment = { ["LC_ALL"] = "de_DE.UTF-8" },
        };
        using Process process = Process.Start(start);
        // The three lines are read before any input is sent, so each part must print its heading,
        // loop and time before it waits.
        string[] lines = { process.StandardOutput.ReadLine(), process.StandardOutput.ReadLine(), process.StandardOutput.ReadLine() };
        // A false result means the part is still running after half a second, which shows it is
        // waiting for input rather than ending on its own.
        Assert.False(process.WaitForExit(500), "the program ended before the user's input");
        process.StandardInput.Write(input);
        // With null input nothing is written; closing standard input then gives the part end of
        // input, which must end it as well.
        if (input == null)
            process.StandardInput.Close();
        else
            process.StandardInput.Flush();
        Assert.True(process.WaitForExit(10000), "the program did not end after the user's input");
        Assert.Equal("", process.StandardError.ReadToEnd());
        Assert.Equal(0, process.ExitCode);
        // The second line is the loop count, which is the same for every part.
        Assert.Equal("Loop:100000000", lines[1]);
        return lines;
    }

    [Fact]
    public void JScriptPrintsTheLoopAndEndsOnEnter()
    {
        string[] lines = Run("001_part", "\n");
        Assert.Equal("【JScript.NET】", lines[0]);
        Assert.Matches(@"^Time:\d+(\.\d+)?\[s\]$", lines[2]);
    }

    [Fact]
    public void PhpPrintsTheLoopAndEndsOnALine()
    {
        string[] lines = Run("002_BenchmarkGetTime", "\n");
        Assert.Equal("【PHP】", lines[0]);
        Assert.Matches(@"^Time:\d+\.\d{3}\[s\]$", lines[2]);
    }

    [Theory]
    [InlineData("001_part")]
    [InlineData("002_BenchmarkGetTime")]
    [InlineData("003_part")]
    public void EndsWhenInputIsClosed(string part) => Run(part, null);

    [Fact]
    public void SmallBasicPrintsTheLoopAndEndsOnAKey()
    {
        string[] lines = Run("003_part", "x");
        Assert.Equal("【SmallBasic】", lines[0]);
        Assert.Matches(@"^Time:\d+(\.\d{1,3})?\[s\]$", lines[2]);
    }
}
