using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using Solvador.Controls;
using Solvador.Services;

namespace Solvador;

/// <summary>
/// Lays a saved answer out as HTML from the tags the prompts ask the AI to put at the start of a
/// line: [SECTION], [SUB], [CAUTION], "- " list items, and the claim codes in brackets.
/// </summary>
public static class AnalysisFormatter
{
    static readonly Regex ClaimCode = new(
        @"^\[(EXACT|MOSTLY_EXACT|MISLEADING|MIXED|NOT_CORROBORATED|CONTRADICTED|UNCHECKED|UNVERIFIABLE|OUTDATED)\]\s*");

    static readonly Regex WebAddress = new(@"https?://[^\s<>""]*[^\s<>"".,;:!?)\]]");

    /// <summary>The picker's six response languages and their HTML language codes.</summary>
    static readonly Dictionary<string, string> LanguageCodes = new()
    {
        ["English"] = "en", ["Spanish"] = "es", ["French"] = "fr",
        ["German"] = "de", ["Italian"] = "it", ["Portuguese"] = "pt",
    };

    /// <summary>The answer's body, without page or stylesheet; colours are written inline so they
    /// survive being pasted elsewhere.</summary>
    public static string ToHtmlFragment(string result, string? language, bool isSummary)
    {
        var html = new StringBuilder();
        var inList = false;
        foreach (var raw in result.Split('\n'))
        {
            var line = raw.Trim();
            // Consecutive items make one list; anything else closes it.
            var isItem = line.StartsWith("- ", StringComparison.Ordinal);
            if (inList && !isItem)
            {
                html.Append("</ul>\n");
                inList = false;
            }

            if (line.Length == 0 || ResultCapture.IsMachineLine(line))
                continue;

            if (Tagged(line, "[SECTION]") is { } section)
                html.Append("<h2>").Append(Inline(section)).Append("</h2>\n");
            else if (Tagged(line, "[SUB]") is { } sub)
                html.Append("<h3>").Append(Inline(sub)).Append("</h3>\n");
            else if (Tagged(line, "[CAUTION]") is { } caution)
                html.Append("<p class=\"caution\">").Append(Inline(caution)).Append("</p>\n");
            else if (isItem)
            {
                if (!inList)
                    html.Append("<ul>\n");
                inList = true;
                html.Append(Claim("li", line[1..].Trim()));
            }
            else
                html.Append(Claim("p", line));
        }

        if (inList)
            html.Append("</ul>\n");
        return html.ToString();
    }

    /// <summary>The answer as a whole page, named by what it is and in its response language.</summary>
    public static string ToHtml(string result, string? language, bool isSummary)
    {
        var lang = language is not null && LanguageCodes.TryGetValue(language, out var code) ? $" lang=\"{code}\"" : "";
        return $$"""
            <!DOCTYPE html>
            <html{{lang}}>
            <head>
            <meta charset="utf-8">
            <meta name="viewport" content="width=device-width, initial-scale=1">
            <title>{{PromptNames.ResultCapitalized(isSummary)}}</title>
            <style>
            body { font-family: sans-serif; font-size: 15px; color: #202020; line-height: 1.45; margin: 0; }
            h2 { font-size: 18px; color: #0365B1; margin: 18px 0 6px; }
            h3 { font-size: 16px; margin: 14px 0 4px; }
            .caution { background: #FFF4E0; border-left: 4px solid #B26A00; padding: 8px 10px; }
            a { color: #0365B1; }
            </style>
            </head>
            <body>
            {{ToHtmlFragment(result, language, isSummary)}}</body>
            </html>
            """;
    }

    /// <summary>The text after the tag, or null when the line does not start with it.</summary>
    static string? Tagged(string line, string tag) =>
        line.StartsWith(tag, StringComparison.Ordinal) ? line[tag.Length..].Trim() : null;

    /// <summary>A paragraph or item, coloured by its claim code, which itself is not shown.</summary>
    static string Claim(string element, string text)
    {
        var match = ClaimCode.Match(text);
        if (!match.Success)
            return $"<{element}>{Inline(text)}</{element}>\n";

        var color = ColorFor(match.Groups[1].Value).ToArgbHex();
        return $"<{element} style=\"color:{color}\">{Inline(text[match.Length..])}</{element}>\n";
    }

    /// <summary>The same colours as the verdict chips, so a thing is the same colour wherever the
    /// reader meets it.</summary>
    static Color ColorFor(string code) => code switch
    {
        "EXACT" or "MOSTLY_EXACT" => VerdictView.Good,
        "MISLEADING" or "MIXED" => VerdictView.Middling,
        "NOT_CORROBORATED" or "CONTRADICTED" => VerdictView.Bad,
        _ => VerdictView.Neutral,
    };

    /// <summary>Escaped text with its web addresses made into links. The addresses are found
    /// before escaping, so a quotation mark after one is not taken into it.</summary>
    static string Inline(string text)
    {
        var html = new StringBuilder();
        var at = 0;
        foreach (Match address in WebAddress.Matches(text))
        {
            var url = WebUtility.HtmlEncode(address.Value);
            html.Append(WebUtility.HtmlEncode(text[at..address.Index])).Append($"<a href=\"{url}\">{url}</a>");
            at = address.Index + address.Length;
        }

        return html.Append(WebUtility.HtmlEncode(text[at..])).ToString();
    }
}
