using System.Diagnostics;
using Xunit;

/// <summary>Starts the host as README says, feeds it commands and hands back what it printed; no script may throw.</summary>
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
        Assert.DoesNotContain("Exception in ", err.Result);
        return output.Result;
    }

    /// <summary>The value of one public field from an inspect line, such as "Health".</summary>
    public static string Field(string output, string field)
    {
        string line = output.Split('\n').Last(l => l.Contains(" " + field + "="));
        string rest = line.Substring(line.IndexOf(" " + field + "=") + field.Length + 2);
        return rest.Split(' ')[0];
    }

    /// <summary>A PlayerPrefs file holding these ';' separated key=value lines.</summary>
    public static string Prefs(string lines)
    {
        string p = NewPrefs();
        File.WriteAllText(p, lines.Replace(";", "\n") + "\n");
        return p;
    }

    /// <summary>Mission n opened from the menu with these prefs, then the commands.</summary>
    public static string Mission(int n, string commands, string prefs)
    {
        return Run("click MissionsButton;click Mission" + n + ";" + commands, Prefs(prefs));
    }

    /// <summary>The elements each `show` listed, one list per show.</summary>
    public static List<List<string>> Screens(string output)
    {
        var s = new List<List<string>>();
        foreach (string l in output.Split('\n'))
            if (l.StartsWith("scene ") && !l.StartsWith("scene loaded")) s.Add(new List<string>());
            else if (l.StartsWith("  ") && s.Count > 0) s[^1].Add(l.Trim());
        return s;
    }

    /// <summary>spec: elements separated by '|'; "-Name" must not be shown.</summary>
    public static void Check(List<string> screen, string spec)
    {
        foreach (string e in spec.Split('|'))
            if (e.StartsWith("-")) Assert.DoesNotContain(screen, l => l == e[1..] || l.StartsWith(e[1..] + " "));
            else Assert.Contains(e, screen);
    }

    /// <summary>Each `inspect NAME` in order: its lines, or "-" when NAME was not active.</summary>
    public static List<string> Seen(string output, string name)
    {
        var r = new List<string>();
        string[] ls = output.Split('\n');
        for (int i = 0; i < ls.Length; i++)
            if (ls[i].StartsWith(name + " position="))
            {
                string b = ls[i];
                while (i + 1 < ls.Length && ls[i + 1].StartsWith("  ")) b += "\n" + ls[++i];
                r.Add(b);
            }
            else if (ls[i] == "error: no active object " + name) r.Add("-");
        return r;
    }
}
