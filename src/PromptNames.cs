namespace Solvador
{
    /// <summary>
    /// The two prompts, named once.
    /// </summary>
    internal static class PromptNames
    {
        /// <summary>
        /// These strings appear in user-facing alerts and receipts; changing one changes every
        /// place that names the prompt.
        /// </summary>
        public const string Summary = "Quick Summary";
        public const string FullAnalysis = "Full Analysis";

        /// <summary>The name for the summary or full analysis prompt.</summary>
        public static string Of(bool isSummary) => isSummary ? Summary : FullAnalysis;

        /// <summary>The one-line receipt shown when a prompt is copied.</summary>
        public static string CopiedTitle(bool isSummary) => "✓  " + Of(isSummary) + " prompt copied";

        /// <summary>The noun for the answer: "summary" or "analysis".</summary>
        public static string Result(bool isSummary) => isSummary ? "summary" : "analysis";

        /// <summary>
        /// Kept beside Result so both forms stay in step when the wording changes.
        /// </summary>
        public static string ResultCapitalized(bool isSummary) => isSummary ? "Summary" : "Analysis";
    }
}
