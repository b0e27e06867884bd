/*
 * Tests Monitor, which calls each subscriber's method named in a dispatch and passes on the
 * dispatch's arguments, and tests the case-blind state names of AGameObject. Listener writes each
 * handler call into Got, so the tests compare which calls arrived and in what order. A
 * subscription may be limited to one observable, and the handle that Subscribe returns ends it.
 */
using System.Collections.Generic;
using SOLRANEX.Games;
using SOLRANEX.Games.Monitor;
using SOLRANEX.Games.Utilities.States;
using Xunit;

namespace DorreVel.Tests.Games
{
    public class Sender { }
    public class Button : Sender { }

    public class Listener
    {
        public List<string> Got = new List<string>();
        /// <summary>
        /// Writes the sender's runtime type name, so a Button shows as "Button".
        /// </summary>
        public void onTouch(Sender s, string a, int b) { Got.Add($"{s.GetType().Name} {a} {b}"); }
        public void onPlaySoundEffect(string key) { Got.Add(key); }
        public void onMusicToggled(bool on) { Got.Add($"music {on}"); }
        public void onStopMusic() { Got.Add("stop"); }
        /// <summary>
        /// Its false result is what dispatch hands back to the caller.
        /// </summary>
        public bool onBeforeClose(Sender s) { return false; }
        public Monitor<object> Monitor;
        /// <summary>
        /// Subscribes again from inside a handler, while the dispatch is still running.
        /// </summary>
        public void onJoin() { Got.Add("join"); Monitor.Subscribe(this, new Sender()); }
    }

    [Collection("Monitor")]
    public class MonitorTests
    {
        readonly Monitor<object> monitor = new Monitor<object>();
        readonly Listener listener = new Listener();

        [Fact]
        public void Subscriber_gets_only_its_observables_dispatches()
        {
            Sender a = new Sender(), b = new Sender();
            // Only this subscription is kept, so that it can be ended later on its own.
            var fromA = monitor.Subscribe(listener, a);
            monitor.Subscribe(listener, b);
            monitor.dispatch(a, "onTouch", "a", 1);
            monitor.dispatch(new Sender(), "onTouch", "x", 0);
            fromA.Dispose();
            monitor.dispatch(a, "onTouch", "a", 2);
            monitor.dispatch(b, "onTouch", "b", 3);
            // Traced: "a 1" arrives, the unknown sender's "x 0" reaches no one, "a 2" comes after
            // its subscription was ended, and "b 3" arrives.
            Assert.Equal(new[] { "Sender a 1", "Sender b 3" }, listener.Got);
        }

        [Fact]
        public void Dispatch_reaches_the_named_handler_with_its_arguments()
        {
            // With no observable given, the listener gets dispatches from any sender, and those
            // with no sender too.
            monitor.Subscribe(listener);
            monitor.dispatch(new Button(), "onTouch", "down", 7);
            // An object array is spread into the handler's arguments, just as separate arguments
            // are.
            monitor.dispatch(new Button(), "onTouch", new object[] { "up", 8 });
            monitor.dispatch("onPlaySoundEffect", "crossword/hint");
            monitor.dispatch("onMusicToggled", true);
            monitor.dispatch("onStopMusic");
            Assert.False(monitor.dispatch(new Sender(), "onBeforeClose"));
            Assert.Equal(new[] { "Button down 7", "Button up 8", "crossword/hint", "music True", "stop" }, listener.Got);
        }

        [Fact]
        public void A_generic_handler_may_subscribe_its_observer_during_the_dispatch()
        {
            listener.Monitor = monitor;
            monitor.Subscribe(listener);
            // The void handler's dispatch gives true, and the subscription added during it does
            // not receive that same dispatch, so "join" appears once.
            Assert.True(monitor.dispatch("onJoin"));
            Assert.Equal(new[] { "join" }, listener.Got);
        }

        [Fact]
        public void States_are_added_removed_and_counted_by_name()
        {
            AGameObject a = new AGameObject(), b = new AGameObject();
            Assert.True(a.Add("hint"));
            // State names compare without regard to case, so "HINT" duplicates "hint" and is
            // refused.
            Assert.False(a.Add("HINT"));
            b.Add("Hint");
            // StateCount counts the objects that hold the state: a and b make 2.
            Assert.Equal(2, new[] { a, b }.StateCount("HINT"));
            Assert.True(a.Remove("Hint"));
            Assert.False(a.Contains("HINT"));
            // Removing with yet another casing takes "hint" off a, leaving only b.
            Assert.Equal(1, new[] { a, b }.StateCount("hint"));
        }
    }
}
