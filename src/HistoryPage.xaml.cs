/*
 * Shows the analysis history as a list of cards that is rebuilt from HistoryStore.Records each
 * time the page appears. Each card shows a kind marker, the title, a details line and either a
 * verdict view or a waiting note. Tapping the text part opens a detail page for that record's id,
 * and the ✕ button deletes the entry after confirmation. Deleting one entry and clearing all
 * entries both ask for confirmation, change HistoryStore, then call Refresh so the cards match the
 * store again. Every handler runs through SafeUi.Safely.
 */
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Shapes;
using Solvador.Controls;
using Solvador.Models;
using Solvador.Services;

namespace Solvador;

public partial class HistoryPage : ContentPage
{
	public HistoryPage()
	{
		InitializeComponent();
	}

	protected override void OnAppearing()
	{
		base.OnAppearing();
		// Rebuilding on each appearance means the list reflects the store's current contents, not
		// the contents from when the page was built.
		Refresh();
	}

	private void Refresh()
	{
		// Clearing first keeps repeated refreshes from stacking duplicate cards.
		EntriesList.Children.Clear();

		IReadOnlyList<AnalysisRecord> records = HistoryStore.Records;
		EmptyState.IsVisible = records.Count == 0;
		ClearButton.IsVisible = records.Count > 0;

		// Taking the time once measures every row's relative time against the same moment.
		DateTimeOffset now = DateTimeOffset.Now;
		foreach (AnalysisRecord record in records)
		{
			EntriesList.Add(Row(record, now));
		}
	}

	private View Row(AnalysisRecord record, DateTimeOffset now)
	{
		var lines = new VerticalStackLayout { Spacing = 6 };

		lines.Add(new Label
		{
			Text = Marker(record.Kind) + "  " + record.Title,
			FontSize = 16,
			FontAttributes = FontAttributes.Bold,
			TextColor = Color.FromArgb("#202020"),
			MaxLines = 2,
			LineBreakMode = LineBreakMode.TailTruncation
		});

		lines.Add(new Label
		{
			Text = Details(record, now),
			FontSize = 13,
			TextColor = Color.FromArgb("#606060")
		});

		// A verdict takes precedence; a record that has a result but no verdict gets neither a
		// verdict view nor the waiting note.
		if (record.Verdict is not null)
		{
			var verdict = new VerdictView();
			verdict.Show(record.Verdict);
			lines.Add(verdict);
		}
		else if (!record.HasResult)
		{
			lines.Add(new Label
			{
				Text = "Waiting for the answer",
				FontSize = 13,
				TextColor = Color.FromArgb("#8A94A6"),
				FontAttributes = FontAttributes.Italic
			});
		}

		var line = new Grid
		{
			ColumnDefinitions = new ColumnDefinitionCollection
			{
				new ColumnDefinition(GridLength.Star),
				new ColumnDefinition(GridLength.Auto)
			},
			ColumnSpacing = 8
		};

		line.Add(lines);

		var delete = new Button
		{
			Text = "✕",
			FontSize = 16,
			BackgroundColor = Colors.Transparent,
			TextColor = Color.FromArgb("#A03030"),
			Padding = 0,
			WidthRequest = 40,
			HeightRequest = 40,
			VerticalOptions = LayoutOptions.Start
		};
		// Each row's lambda captures its own record, so the ✕ deletes that entry only.
		delete.Clicked += (_, _) => SafeUi.Safely(this, () => DeleteAsync(record));
		line.Add(delete, 1, 0);

		var card = new Border
		{
			BackgroundColor = Colors.White,
			Stroke = Color.FromArgb("#C4D2E2"),
			StrokeThickness = 1,
			Padding = 14,
			StrokeShape = new RoundRectangle { CornerRadius = 10 },
			Content = line
		};

		// Only the text part opens it: the ✕ next to it is for removal
		var open = new TapGestureRecognizer();
		open.Tapped += (_, _) => SafeUi.Safely(this, () => OpenAsync(record.Id));
		lines.GestureRecognizers.Add(open);

		return card;
	}

	private async Task DeleteAsync(AnalysisRecord record)
	{
		bool confirmed = await DisplayAlertAsync(
			"Delete this entry?",
			record.HasResult
				? $"\"{record.Title}\"{Environment.NewLine}{Environment.NewLine}The saved {PromptNames.Result(record.IsSummary)} will be lost. This cannot be undone."
				: $"\"{record.Title}\"{Environment.NewLine}{Environment.NewLine}This entry will be removed. This cannot be undone.",
			"Delete",
			"Cancel");

		if (!confirmed)
		{
			return;
		}

		// Removal is by Id, and Refresh then rebuilds the whole list rather than dropping only
		// this card.
		HistoryStore.Remove(record.Id);
		Refresh();
	}

	private Task OpenAsync(string id)
	{
		return Navigation.PushAsync(new HistoryDetailPage(id));
	}

	private void OnClearClicked(object sender, EventArgs e)
	{
		SafeUi.Safely(this, async () =>
		{
			// When the store is empty, this returns without showing an alert.
			if (HistoryStore.Records.Count == 0)
			{
				return;
			}

			int prompts = HistoryStore.Records.Count;
			int saved = HistoryStore.Records.Count(r => r.HasResult);

			// For example, with 5 entries of which 1 has a result, the message reads "All 5
			// entries will be removed, including 1 saved answer."
			string message = saved == 0
				? $"All {prompts} entries will be removed."
				: $"All {prompts} entries will be removed, including {saved} saved "
				    + (saved == 1 ? "answer." : "answers.");

			bool confirmed = await DisplayAlertAsync(
				"Clear the history?",
				message + Environment.NewLine + Environment.NewLine + "This cannot be undone.",
				"Clear",
				"Cancel");

			if (!confirmed)
			{
				return;
			}

			HistoryStore.Clear();
			Refresh();
		});
	}

	private static string Marker(AnalysisKind kind)
	{
		// Any kind other than Video or MultiVideo gets the ¶ marker.
		return kind switch
		{
			AnalysisKind.Video => "▶",
			AnalysisKind.MultiVideo => "▦",
			_ => "¶"
		};
	}

	private static string Details(AnalysisRecord record, DateTimeOffset now)
	{
		var parts = new List<string>();

		if (!string.IsNullOrWhiteSpace(record.Subtitle))
		{
			parts.Add(record.Subtitle!);
		}

		if (record.IsSummary)
		{
			parts.Add("summary");
		}

		parts.Add(RelativeTime.Describe(record.CreatedAt, now));

		// A subtitle that is null or whitespace is skipped; a summary with subtitle "Intro" gives
		// "Intro  ·  summary  ·  " followed by the RelativeTime text.
		return string.Join("  ·  ", parts);
	}
}
