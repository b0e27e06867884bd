// The start: does the Android host's part for DorreVel.Droid.MainActivity and no more. It creates
// the activity, runs OnCreate, OnStart and OnResume, pumps the main-thread queue, prints the page on
// top (with its texts) and the music state as they change (the host stand-in prints each alert),
// and ends on Ctrl-C or when the app ends its process.
using System;
using System.Linq;
using System.Threading;
using DorreVel.Droid;
using Rg.Plugins.Popup.Services;
using SOLRANEX.Forms.Android.Services.Sound;
using Xamarin.Forms;
using Forms = Xamarin.Forms.Platform.Android.Forms;

static class Program
{
    static void Main()
    {
        var stop = false;
        Console.CancelKeyPress += (s, e) => { e.Cancel = true; stop = true; };
        Android.OS.Process.ProcessKilled += () => stop = true;

        var activity = new MainActivity();
        activity.PerformCreate(null);
        activity.PerformStart();
        activity.PerformResume();

        string shown = null;
        while (!stop)
        {
            Forms.Pump(TimeSpan.FromMilliseconds(200));
            var now = Describe();
            if (now != shown)
                Console.WriteLine(shown = now);
        }
        activity.PerformPause();
        activity.PerformStop();
    }

    // The navigation stack bottom to top, then the texts of the page on top, then the music.
    static string Describe()
    {
        var nav = Application.Current?.MainPage?.Navigation;
        if (nav == null)
            return "PAGE: (none)";
        var pages = nav.NavigationStack.Concat(nav.ModalStack).Concat(PopupNavigation.Instance.PopupStack).ToList();
        var top = pages.LastOrDefault();
        var texts = top == null ? Enumerable.Empty<string>() : ((IElementController)top).LogicalChildren.SelectMany(Texts);
        return "PAGE: " + string.Join(" > ", pages.Select(p => p.GetType().Name))
            + Environment.NewLine + "  " + string.Join(" | ", texts.Where(t => !string.IsNullOrWhiteSpace(t)))
            + Environment.NewLine + "  MUSIC: " + Music(DorreVel.Shared.App.Instance?.MusicPlayer);
    }

    static string Music(SoundService player) => player?.CurrentFile == null ? "none"
        : $"{player.CurrentFile} {(player.IsPlaying ? "playing" : "paused")}{(player.IsLooping ? ", looping" : "")}, volume {player.Volume}";

    static System.Collections.Generic.IEnumerable<string> Texts(Element element)
    {
        if (element is VisualElement v && !v.IsVisible)
            yield break;
        if (element is Label label)
            yield return label.Text ?? label.FormattedText?.ToString();
        if (element is Button button)
            yield return "[" + button.Text + "]";
        foreach (var child in ((IElementController)element).LogicalChildren.SelectMany(Texts))
            yield return child;
    }
}
