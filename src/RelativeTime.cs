using System.Globalization;

namespace Solvador;

/// <summary>
/// When something happened, said the short way a list shows it: "5 minutes ago", "yesterday".
/// </summary>
public static class RelativeTime
{
    /// <summary>
    /// Measured from <paramref name="now"/>, the current time by default; a list passes one moment
    /// for all its rows. Past a week it is the date.
    /// </summary>
    public static string Describe(DateTimeOffset when, DateTimeOffset? now = null)
    {
        var elapsed = (now ?? DateTimeOffset.Now) - when;

        if (elapsed < TimeSpan.FromMinutes(1))
            return "just now";
        if (elapsed < TimeSpan.FromHours(1))
            return Count((int)elapsed.TotalMinutes, "minute");
        if (elapsed < TimeSpan.FromDays(1))
            return Count((int)elapsed.TotalHours, "hour");
        if (elapsed < TimeSpan.FromDays(2))
            return "yesterday";
        if (elapsed < TimeSpan.FromDays(7))
            return $"{(int)elapsed.TotalDays} days ago";

        return when.ToString("MMM d, yyyy", CultureInfo.InvariantCulture);
    }

    static string Count(int n, string unit) => n == 1 ? $"1 {unit} ago" : $"{n} {unit}s ago";
}
