/*
 * One test launches the app signed out and checks the start state: the home page over the
 * crossword game page, an empty greeting, the music-on image, and background_music.mp3 playing.
 */
using System.Linq;
using DorreVel.Shared.Pages;
using DorreVel.Shared.Renderers.Games.Crossword;
using DorreVel.Shared.ViewModels;
using Xunit;
using static DorreVel.Tests.Jobs.AppHost;

namespace DorreVel.Tests.Jobs
{
    public class StartTests
    {
        [Fact]
        public void MainActivityOpensTheHomePageOverTheGamePage()
        {
            Launch();
            SignOut();
            // Launching again after SignOut makes the start happen signed out.
            Launch();
            Assert.True(Until(() => Top is MainPage));
            Assert.IsType<CrosswordGamePage>(Stack[0]);
            var vm = (MainPageViewModel)Top.BindingContext;
            Assert.True(string.IsNullOrEmpty(vm.Name));
            Assert.Equal("btn_music_on.png", vm.MusicImageSource);
            Assert.Equal("background_music.mp3", App.MusicPlayer.CurrentFile);
            Assert.True(App.MusicPlayer.IsPlaying);
        }
    }
}
