using Solvador.Models;

namespace Solvador.Controls;

/// <summary>
/// Shows which video a source URL points at, as a thumbnail beside its title and channel.
/// It is hidden until there is something to show.
/// </summary>
public sealed class VideoPreviewView : Grid
{
    /// <summary>
    /// Nine sixteenths, so the thumbnail keeps a 16:9 shape.
    /// </summary>
    private const double AspectRatio = 0.5625;

    public VideoPreviewView()
    {
        ColumnDefinitions = new ColumnDefinitionCollection
        {
            new ColumnDefinition(GridLength.Auto),
            new ColumnDefinition(GridLength.Star),
        };
        ColumnSpacing = 10;
        IsVisible = false;

        _thumbnail = new Image { Aspect = Aspect.AspectFill, VerticalOptions = LayoutOptions.Start };

        _title = new Label
        {
            FontAttributes = FontAttributes.Bold,
            FontSize = 14,
            TextColor = Color.FromArgb("#202020"),
            MaxLines = 2,
            LineBreakMode = LineBreakMode.TailTruncation,
        };

        _subtitle = new Label
        {
            FontSize = 12,
            TextColor = Color.FromArgb("#606060"),
            LineBreakMode = LineBreakMode.TailTruncation,
        };

        var text = new VerticalStackLayout { Spacing = 2, VerticalOptions = LayoutOptions.Center };
        text.Children.Add(_title);
        text.Children.Add(_subtitle);

        this.Add(_thumbnail, 0, 0);
        this.Add(text, 1, 0);

        // The height follows from the width rather than being written down twice.
        ThumbnailWidth = 128;
    }

    private readonly Image _thumbnail;
    private readonly Label _title;
    private readonly Label _subtitle;

    private double _thumbnailWidth;

    /// <summary>
    /// Width of the thumbnail, in device-independent pixels. The height moves with it, at a
    /// 16:9 shape.
    /// </summary>
    public double ThumbnailWidth
    {
        get => _thumbnailWidth;
        set
        {
            _thumbnailWidth = value;
            _thumbnail.WidthRequest = value;
            // Rounded to whole units; the default width of 128 gives a height of 72.
            _thumbnail.HeightRequest = Math.Round(value * AspectRatio);
        }
    }

    /// <summary>
    /// Shows a URL straight away, from the id in it, with the title to follow if there is one.
    /// A URL with no id shows only the URL itself.
    /// </summary>
    public void Show(string url)
    {
        var id = YouTubeUrl.ExtractVideoId(url);

        // Without an id there is no thumbnail to fetch, so the image is hidden and its old source
        // dropped.
        if (id is null)
        {
            _thumbnail.IsVisible = false;
            _thumbnail.Source = null;
        }
        else
        {
            _thumbnail.IsVisible = true;
            _thumbnail.Source = ImageSource.FromUri(new Uri(VideoInfo.ThumbnailUrlFor(id)));
        }

        // The URL stands in as the title until Fill replaces it.
        _title.Text = url;
        _subtitle.Text = id is null ? string.Empty : "Loading…";
        // The "Loading…" line only appears when an id means a lookup can follow.
        _subtitle.IsVisible = id is not null;

        IsVisible = true;
    }

    /// <summary>Fills in the title and channel once the lookup has them.</summary>
    public void Fill(VideoInfo info)
    {
        _title.Text = info.Title;
        // The duration and its separator are only added when there is duration text, so no
        // trailing dot appears.
        _subtitle.Text = string.IsNullOrEmpty(info.DurationText)
            ? info.ChannelName
            : info.ChannelName + " · " + info.DurationText;
        _subtitle.IsVisible = true;

        IsVisible = true;
    }

    /// <summary>Back to nothing.</summary>
    public void Reset()
    {
        // The subtitle's visibility is left alone here; the next Show or Fill sets it again.
        IsVisible = false;
        _thumbnail.Source = null;
        _title.Text = string.Empty;
        _subtitle.Text = string.Empty;
    }
}
