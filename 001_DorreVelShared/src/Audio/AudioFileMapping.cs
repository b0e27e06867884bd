/*
 * Translates logical sound-event keys used by the game into sound file names through a fixed
 * static table. Callers pass a key such as "cannon/shot" and get back the mapped file name with
 * the prefix in front. A key not in the table gives an empty string.
 */
using System.Collections.Generic;

namespace DorreVel.Shared.Audio
{
    public class AudioFileMapping
    {
        /// <summary>
        /// Keys are slash-separated event paths, and several keys may share one file, as
        /// "crossword/intro" and "crossword/grid/drop_starting" do.
        /// </summary>
        private static IDictionary<string, string> _map = new Dictionary<string, string>()
        {
            { "background_music", "129_loop4_deep-in-the-ocean_0020" },
            { "crossword/intro", "Introductions Sound" },
            { "button_click", "0051_drip_drop_plop" },
            { "crossword/call/revealed", "plunger-suction-3" },
            { "crossword/call/mult/revealed", "0034_magical_shimmer" },
            { "crossword/grid/drop_starting", "Introductions Sound" },
            { "crossword/grid/revealed", "bubble-pop-11" },
            { "crossword/grid/invalid", "0013_wrong_selection_10" },
            { "crossword/grid/bonus/revealed", "Bonus Token" },
            { "crossword/grid/word_revealed", "On-Board Word Complete" },
            { "crossword/grid/treasure_letter_revealed", "0013_collectable_04" },
            { "crossword/grid/treasure_word_revealed", "0009_magic_element_light_g" },
            { "crossword/hint", "0024_ui_feedback_21" },
            { "bonus_game/unlocked", "0009_magic_element_light_h" },
            { "crossword/instant/revealed", "0051_bubble_gurgle" },
            { "game_over", "0013_mission_complete_11" },
            { "cannon/submarine_movement", "submarine" },
            { "cannon/lock_on", "submarine-sonar-ping-2" },
            { "cannon/shot", "0050_cannon_fire" },
            { "cannon/box_break", "crash-wood-crack-break" }
        };

        /// <summary>
        /// Prepended to each mapped name; as set here it is empty, so results equal the table
        /// values.
        /// </summary>
        private static string _filePrefix = "";

        public static string GetSoundFileName(string name)
        {
            if (!_map.ContainsKey(name))
            {
                return string.Empty;
            }

            return _filePrefix + _map[name];
        }
    }
}
