/*
 * Turns a Verdict into a row of tinted chips through Show, and into one comma-joined sentence
 * through Summarize; both check the same optional fields in the same order. Summarize also reports
 * the AI's confidence, which Show has no chip for. ColorFor maps each Band to one of the four
 * shared colours and inverts the scale for pressure.
 */
using Solvador.Models;
using Microsoft.Maui.Controls.Shapes;

namespace Solvador.Controls;

/// <summary>
/// The snapshot card's verdict line, drawn as colour-coded chips.
/// </summary>
public sealed class VerdictView : HorizontalStackLayout
{
    public VerdictView()
    {
        Spacing = 6;
    }

    /// <summary>Replaces the chips with one for each verdict value the AI gave.</summary>
    public void Show(Verdict? verdict)
    {
        // Clearing first means repeated calls replace the chips rather than adding to them.
        Children.Clear();

        if (verdict is null)
        {
            IsVisible = false;
            return;
        }

        IsVisible = true;

        // The ratio chip appears only when both counts are present; either one alone shows
        // nothing.
        if (verdict.Claims is { } claims && verdict.Corroborated is { } corroborated)
        {
            Add(Badge($"{corroborated} of {claims} corroborated", Neutral));
        }

        // A count of zero contradictions adds no chip, so only actual contradictions draw the Bad
        // colour.
        if (verdict.Contradicted is { } contradicted && contradicted > 0)
        {
            Add(Badge($"{contradicted} contradicted", Bad));
        }

        if (verdict.Pressure is { } pressure)
        {
            Add(Badge($"Pressure: {Word(pressure)}", ColorFor(pressure, highIsGood: false)));
        }

        if (verdict.Fairness is { } fairness)
        {
            Add(Badge($"Fairness: {Word(fairness)}", ColorFor(fairness, highIsGood: true)));
        }

        if (verdict.Checkable is { } checkable)
        {
            Add(Badge($"Checkable: {Word(checkable)}", ColorFor(checkable, highIsGood: true)));
        }
    }

    /// <summary>The same verdict as one line of text.</summary>
    public static string Summarize(Verdict? verdict)
    {
        if (verdict is null)
        {
            return "";
        }

        var parts = new List<string>();

        if (verdict.Claims is { } claims && verdict.Corroborated is { } corroborated)
        {
            parts.Add($"{corroborated} of {claims} claims corroborated");
        }

        if (verdict.Contradicted is { } contradicted && contradicted > 0)
        {
            parts.Add($"{contradicted} contradicted by sources");
        }

        if (verdict.Pressure is { } pressure)
        {
            parts.Add($"pressure {Word(pressure)}");
        }

        if (verdict.Fairness is { } fairness)
        {
            parts.Add($"fairness {Word(fairness)}");
        }

        if (verdict.Checkable is { } checkable)
        {
            parts.Add($"checkable {Word(checkable)}");
        }

        if (verdict.Confidence is { } confidence)
        {
            parts.Add($"the AI's own confidence {Word(confidence)}");
        }

        // When no field is set, the result is an empty string, the same as for a null verdict.
        return string.Join(", ", parts);
    }

    /// <summary>
    /// Any value cast to Band outside its four members reads as "unknown".
    /// </summary>
    private static string Word(Band band) => band switch
    {
        Band.None => "none",
        Band.Low => "low",
        Band.Medium => "medium",
        Band.High => "high",
        _ => "unknown",
    };

    /// <summary>Colours run against the value so that "good" is always the same colour.</summary>
    private static Color ColorFor(Band band, bool highIsGood)
    {
        // This relies on Band's default values, None=0 through High=3. For pressure, High gives
        // 3-3=0 (Bad) and Low gives 3-1=2 (Middling). For fairness, High gives 3 (Good).
        var strength = highIsGood ? (int)band : (int)Band.High - (int)band;

        return strength switch
        {
            >= (int)Band.High => Good,
            (int)Band.Medium => Middling,
            _ => Bad,
        };
    }

    private static Border Badge(string text, Color color)
    {
        var border = new Border
        {
            // Tinted rather than solid.
            BackgroundColor = color.WithAlpha(0.12f),
            Stroke = color.WithAlpha(0.35f),
            StrokeThickness = 1,
            Padding = new Thickness(8, 3),
            StrokeShape = new RoundRectangle { CornerRadius = 10 },
            Content = new Label { Text = text, FontSize = 12, TextColor = color },
        };

        return border;
    }

    internal static readonly Color Good = Color.FromArgb("#2E7D32");
    internal static readonly Color Middling = Color.FromArgb("#B26A00");
    internal static readonly Color Bad = Color.FromArgb("#A03030");
    internal static readonly Color Neutral = Color.FromArgb("#5A6572");
}
