using UnityEngine;
using System.IO;
using System.Linq;

namespace TimeManagerEngine
{
    /// <summary>
    /// Keeps the player's trophies, keys and level stars in a plain-text file, a line each; the
    /// player loads it as it wakes, so a new run starts from it.
    /// </summary>
    public class PlayerProfile : wqGlobalSingletonBehaviour<PlayerProfile>
    {
        string FilePath
        {
            get { return Path.Combine(Application.persistentDataPath, "profile.txt"); }
        }

        public void Load(Player player)
        {
            if (!File.Exists(FilePath))
                return;
            var lines = File.ReadAllLines(FilePath).Select(line => line.Split(' ').Select(int.Parse).ToArray()).ToArray();
            player.achievements = lines[0];
            player.keys = lines[1];
            player.levelStars = lines[2];
        }

        public void Save()
        {
            var player = Player.I;
            File.WriteAllLines(FilePath, new[] { player.achievements, player.keys, player.levelStars }.Select(values => string.Join(" ", values)));
        }
    }
}
