/*
 * Tests how answer text becomes a Verdict and a capture status. ReadVerdict parses the SOLVADOR
 * line into counts and bands. Reject screens clipboard text before it is saved. Answer attaches
 * text to a record, and OutcomeOf reports the status. Apply reports a record that has been removed
 * from the history.
 */
using Solvador.Models;
using Solvador.Services;
using static Solvador.Tests.TestDevice;

namespace Solvador.Tests;

/// <summary>
/// Reading the SOLVADOR line, and what an answer on the clipboard becomes.
/// </summary>
public class ResultCaptureTests
{
    [Fact]
    public void MachineLine_IsReadInFull()
    {
        // Of two machine lines, the later one is used. The prefix and keys match whatever their
        // case, and spaces around = and ; are allowed. Words map to bands: severe becomes None and
        // INTENSE becomes High.
        var verdict = ResultCapture.ReadVerdict(
            "SOLVADOR: claims=1; corroborated=9\nText\n solvador:CLAIMS = 7 ; corroborated=5; contradicted=2; fairness=severe; pressure=INTENSE; checkable=NONE; confidence=High\n");

        Assert.Equal(new Verdict
        {
            Claims = 7, Corroborated = 5, Contradicted = 2,
            Fairness = Band.None, Pressure = Band.High, Checkable = Band.None, Confidence = Band.High,
        }, verdict);
    }

    [Fact]
    public void MachineLine_LeavesOutMissingAndUnknownValues()
    {
        // Values that don't parse, such as SOMEWHAT or many, leave that field unset without
        // rejecting the line. MINOR and NOTABLE both map to Medium.
        Assert.Equal(new Verdict { Claims = 4, Fairness = Band.Medium, Pressure = Band.Medium },
            ResultCapture.ReadVerdict("SOLVADOR: claims=4; fairness=MINOR; pressure=NOTABLE; checkable=SOMEWHAT; corroborated=many"));
        // A line where no value parses gives null, as does text with no line at all.
        Assert.Null(ResultCapture.ReadVerdict("SOLVADOR: fairness=GREAT; nonsense"));
        Assert.Null(ResultCapture.ReadVerdict("No machine line at all."));
    }

    [Fact]
    public void Reject_RefusesWhatIsNoAnswer()
    {
        var prompt = "The prompt " + new string('x', 300);

        Assert.Equal(CaptureStatus.Empty, ResultCapture.Reject(" \n", prompt)?.Status);
        // The prompt wrapped in whitespace still counts as the prompt, so the comparison ignores
        // surrounding whitespace.
        Assert.Equal(CaptureStatus.StillThePrompt, ResultCapture.Reject("\n" + prompt + "  ", prompt)?.Status);
        Assert.Equal(CaptureStatus.TooShort, ResultCapture.Reject(new string('a', ResultCapture.MinimumAnswerLength - 1), prompt)?.Status);
        // With no prompt to compare against, the same text passes as an answer, which also shows
        // it is longer than the minimum.
        Assert.Null(ResultCapture.Reject(prompt, null));
        Assert.Null(ResultCapture.Reject(Answer, prompt));
    }

    [Fact]
    public void OutcomeOf_TellsVerdictSummaryAndMissingLineApart()
    {
        var analysis = ResultCapture.Answer(Entry("analysis"), Answer);
        var summary = ResultCapture.Answer(Entry("summary") with { IsSummary = true }, Answer);
        var bare = ResultCapture.Answer(Entry("bare"), "An answer with no machine line.");

        Assert.Equal(new CaptureOutcome(CaptureStatus.Saved, analysis.Verdict), ResultCapture.OutcomeOf(analysis));
        Assert.NotNull(analysis.Verdict);
        // A summary without a verdict still counts as Saved. Only a non-summary missing its
        // SOLVADOR line gets SavedWithoutVerdict.
        Assert.Equal(new CaptureOutcome(CaptureStatus.Saved, null), ResultCapture.OutcomeOf(summary));
        Assert.Equal(new CaptureOutcome(CaptureStatus.SavedWithoutVerdict, null), ResultCapture.OutcomeOf(bare));
    }

    [Fact]
    public void Apply_ReportsARemovedRecord()
    {
        Fresh();
        var record = Entry("gone");
        HistoryStore.Add(record);
        HistoryStore.Remove(record.Id);

        // The record is added and then removed, so Apply cannot find its id and reports
        // RecordGone.
        Assert.Equal(CaptureStatus.RecordGone, ResultCapture.Apply(record.Id, Answer, null).Status);
    }
}
