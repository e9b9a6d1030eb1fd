using Solvador.Services;

namespace Solvador;

/// <summary>
/// What to do when Solvador Free's history is full and a new analysis would
/// go out of it.
///
/// The offer is to make room — or step back from keeping this one — and never
/// to make room without being asked.
/// </summary>
internal static class HistoryLimitDialog
{
	const string DeleteOldest = "Delete the oldest entry";
	const string ClearAll = "Clear the whole history";
	const string Cancel = "Cancel";

	/// <summary>
	/// True when there is room for this analysis — already, or made —
	/// and false when the answer was to step back.
	///
	/// <paramref name="page"/> is where the sheet is shown; the record is not
	/// saved here, so what this promises is a freed place, not a saved one.
	/// </summary>
	public static async Task<bool> EnsureRoomAsync(Page page)
	{
		int? max = SolvadorEdition.HistoryLimit;

		// A null limit means no cap, and the answer is then always true without asking.
		if (max is not int limit || HistoryRecorder.HasRoom(max))
		{
			return true;
		}

		int excess = HistoryRecorder.ExcessFor(limit);
		// The button text is also what the chosen answer is compared against, so both must come
		// from this single string.
		string deleteOldest = excess == 1
			? DeleteOldest
			: $"Delete the {excess} oldest entries";

		string choice = await page.DisplayActionSheetAsync(
			$"Your history is full. Solvador Free keeps up to {limit} analyses. " + "To save this one:",
			Cancel,
			null,
			deleteOldest,
			ClearAll);

		if (choice == deleteOldest)
		{
			HistoryRecorder.MakeRoom(limit);
			return true;
		}

		if (choice == ClearAll && await ConfirmClearAsync(page))
		{
			// Clear, not MakeRoom: a cleared history should be empty
			HistoryStore.Clear();
			return true;
		}

		// Cancel, dismissing the sheet, or declining the clear confirmation all count as stepping
		// back.
		return false;
	}

	static async Task<bool> ConfirmClearAsync(Page page)
	{
		int prompts = HistoryStore.Records.Count;
		int saved = HistoryStore.Records.Count(r => r.HasResult);

		string message = saved == 0
			? $"All {prompts} entries will be removed."
			: $"All {prompts} entries will be removed, including {saved} saved "
			    + (saved == 1 ? "answer." : "answers.");

		return await page.DisplayAlertAsync(
			"Clear the history?",
			message + Environment.NewLine + Environment.NewLine + "This cannot be undone.",
			"Clear",
			Cancel);
	}
}
