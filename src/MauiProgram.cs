/*
 * Builds the MAUI app host with App as its root application, registering two Open Sans font files
 * under short aliases before building it.
 */
using Solvador.Services;
using Microsoft.Extensions.Logging;

namespace Solvador;

public static class MauiProgram
{
    public static MauiApp CreateMauiApp()
    {
        var builder = MauiApp.CreateBuilder();
        builder
            .UseMauiApp<App>()
            .ConfigureFonts(fonts =>
            {
                fonts.AddFont("OpenSans-Regular.ttf", "OpenSansRegular");
                fonts.AddFont("OpenSans-Semibold.ttf", "OpenSansSemibold");
            });

        return builder.Build();
    }
}
