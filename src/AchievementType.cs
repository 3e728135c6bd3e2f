/*
 * Names the trophies; Player.achievements holds one int per value, indexed by (int)type, where 1
 * marks a trophy as earned.
 */
namespace TimeManagerEngine
{
    public enum AchievementType
    {
        AllTrophies,
        MusicLover,
        EachResource50,
        AnyResource100,
        Builder,
        Worker,
        Humourist,
        Sinker,
        FirstJackLantern,
        SecondJackLantern,
        ThirdJackLantern,
        FourthJackLantern,
        FifthJackLantern,
        SixthJackLantern,
        SeventhJackLantern,
        Key,
        Expert01,
        Expert02,
        Expert03,
        TimeMasters,
        Pupil,
        Boatman,
    }
}
