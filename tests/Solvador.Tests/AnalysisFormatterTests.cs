/*
 * Checks that the formatter turns a tagged answer into HTML and wraps it in a page. The fragment
 * test compares the whole output, so any change to markup, escaping or colors means updating the
 * expected text. The page test checks only the lang attribute, the title and the charset.
 */
namespace Solvador.Tests;

/// <summary>
/// The saved answer laid out from its tags.
/// </summary>
public class AnalysisFormatterTests
{
    [Fact]
    public void Fragment_LaysOutEveryTag()
    {
        // The input has one line of each kind: headings, a caution, tagged and untagged list
        // items, tagged paragraphs, plain text, and a SOLVADOR line, which the expected output
        // drops.
        var html = AnalysisFormatter.ToHtmlFragment("""
            [SECTION] Overall <impression>
            [SUB] Sub & heading
            [CAUTION] Check https://example.org/a?b=1&c=2.
            - [MOSTLY_EXACT] Mostly - the budget grew
            - [MIXED] Mixed "evidence" at "https://example.org/m"
            - plain item
            [NOT_CORROBORATED] Not corroborated - a line
            [OUTDATED] Outdated - a line
            Closing words.
            SOLVADOR: claims=1; corroborated=1
            """, "Spanish", false);

        // Escaping happens before linking: & and quotes become entities, yet each URL still
        // becomes a link. A trailing period or closing quote stays outside the link. Replace
        // normalizes line endings.
        Assert.Equal("""
            <h2>Overall &lt;impression&gt;</h2>
            <h3>Sub &amp; heading</h3>
            <p class="caution">Check <a href="https://example.org/a?b=1&amp;c=2">https://example.org/a?b=1&amp;c=2</a>.</p>
            <ul>
            <li style="color:#2E7D32">Mostly - the budget grew</li>
            <li style="color:#B26A00">Mixed &quot;evidence&quot; at &quot;<a href="https://example.org/m">https://example.org/m</a>&quot;</li>
            <li>plain item</li>
            </ul>
            <p style="color:#A03030">Not corroborated - a line</p>
            <p style="color:#5A6572">Outdated - a line</p>
            <p>Closing words.</p>

            """.Replace("\r\n", "\n"), html);
    }

    [Fact]
    public void Page_NamesItsLanguageAndKind()
    {
        var page = AnalysisFormatter.ToHtml("Text", "Portuguese", isSummary: true);

        Assert.Contains("<html lang=\"pt\">", page);
        Assert.Contains("<title>Summary</title>", page);
        Assert.Contains("<meta charset=\"utf-8\">", page);
        // An unknown language name gives a bare html tag with no lang attribute.
        Assert.Contains("<html>", AnalysisFormatter.ToHtml("Text", "Klingon", isSummary: false));
    }
}
