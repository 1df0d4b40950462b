using System.Diagnostics;

/// <summary>Starts the host as README says, feeds it commands and hands back what it printed.</summary>
public static class HostRun
{
    public static string NewPrefs() { return Path.GetTempFileName(); }

    public static string Run(string commands, string prefs = null)
    {
        var psi = new ProcessStartInfo("dotnet", "exec \"" + Path.Combine(AppContext.BaseDirectory, "Host.dll") + "\" --prefs \"" + (prefs ?? NewPrefs()) + "\"")
        {
            RedirectStandardInput = true,
            RedirectStandardOutput = true,
            RedirectStandardError = true,
        };
        using var p = Process.Start(psi);
        var err = p.StandardError.ReadToEndAsync();
        var output = p.StandardOutput.ReadToEndAsync();
        p.StandardInput.Write(commands.Replace(";", "\n") + "\n");
        p.StandardInput.Close();
        if (!p.WaitForExit(120000)) { p.Kill(); throw new TimeoutException(commands); }
        return output.Result;
    }

    /// <summary>The value of one public field from an inspect line, such as "Health".</summary>
    public static string Field(string output, string field)
    {
        string line = output.Split('\n').Last(l => l.Contains(" " + field + "="));
        string rest = line.Substring(line.IndexOf(" " + field + "=") + field.Length + 2);
        return rest.Split(' ')[0];
    }
}
