/*
 * Builds the home page that routes tapped cards to analysis pages and keeps the chosen response
 * language in app preferences. The language is read once at construction and written on each
 * picker change, both under the same key.
 */
namespace Solvador
{
    public partial class MainPage : ContentPage
    {
        /// <summary>
        /// Shared by load and save; renaming it orphans previously stored choices.
        /// </summary>
        private const string ResponseLanguageKey = "ResponseLanguage";
        private const string DefaultLanguage = "English";

        public MainPage()
        {
            InitializeComponent();
            LoadSavedLanguage();
            // Multi-video and text cards show only when the Pro edition flag is set.
            MultiVideoCard.IsVisible = SolvadorEdition.IsPro;
            TextCard.IsVisible = SolvadorEdition.IsPro;
        }

        private void OnVideoAnalysisTapped(object sender, TappedEventArgs e)
        {
            this.Safely(async () => await Shell.Current.GoToAsync("//VideoAnalysisPage"));
        }

        private void OnMultiVideoAnalysisTapped(object sender, TappedEventArgs e)
        {
            this.Safely(async () =>
            {
                await Task.CompletedTask;
            });
        }

        private void OnTextAnalysisTapped(object sender, TappedEventArgs e)
        {
            this.Safely(async () =>
            {
                await Task.CompletedTask;
            });
        }
        private void LoadSavedLanguage()
        {
            var saved = Preferences.Default.Get(ResponseLanguageKey, DefaultLanguage);
            var picker = this.FindByName<Picker>("LanguagePicker");
            // With no picker of that name, the saved language is never applied to the UI.
            if (picker == null) return;

            var index = picker.Items.IndexOf(saved);
            // A saved name not among the items gives -1, so the first item is selected instead.
            picker.SelectedIndex = index >= 0 ? index : 0;
        }

        private void OnLanguageChanged(object? sender, EventArgs e)
        {
            if (sender is Picker picker && picker.SelectedItem != null)
            {
                // Stores the item's string form, which is what IndexOf compares against on the
                // next load.
                var selectedLanguage = picker.SelectedItem.ToString() ?? DefaultLanguage;
                Preferences.Default.Set(ResponseLanguageKey, selectedLanguage);
            }
        }
    }
}
