/*
 * Identifies sounds and music; each AudioClipEntity's Id ties its clip to one value.
 */
namespace TimeManagerEngine
{
    public enum AudioClipId
    {
        sound_btn_click,
        sound_humorist_start_walk,
        music_menu,
        music_game,
    }
}
