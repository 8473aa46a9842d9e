// Stand-in for the achievements/stats service behind Cheever (an outside platform service; not
// rebuilt). Written from its callers in src/: a plain MonoBehaviour that keeps the unlocks and the
// stats in memory, by name.
using System.Collections.Generic;
using UnityEngine;

public class Cheever : MonoBehaviour
{
    public bool initialized = false;
    public HashSet<string> unlocked = new HashSet<string>();
    public Dictionary<string, float> stats = new Dictionary<string, float>();

    public virtual void Initialize()
    {
        initialized = true;
    }

    public virtual void Unlock(Cheeve cheeve)
    {
        unlocked.Add(cheeve.ToString());
    }

    public virtual void IncStat(StatVonSteam stat, float amount)
    {
        AddToStat(stat.ToString(), amount);
    }

    public virtual void IncDeathStat(int level, int floor)
    {
        AddToStat("Deaths", 1f);
        AddToStat("DeathsAtLevel" + level, 1f);
        AddToStat("DeathsOnFloor" + floor, 1f);
    }

    public virtual void UnlockBeatenDepth(int depthBracket)
    {
        unlocked.Add("BeatenDepth" + depthBracket);
    }

    public virtual void UnlockStoryComplete(int raceIndex)
    {
        unlocked.Add("StoryComplete" + raceIndex);
    }

    public virtual void SetStoryProgressStat(int raceIndex, int storyProgress)
    {
        stats["StoryProgress" + raceIndex] = storyProgress;
    }

    public virtual void IncBeatenGameStat(int level, float playTime, int deaths)
    {
        AddToStat("GamesBeaten", 1f);
        stats["BeatenGameLevel"] = level;
        stats["BeatenGamePlayTime"] = playTime;
        stats["BeatenGameDeaths"] = deaths;
    }

    private void AddToStat(string name, float amount)
    {
        float value;
        stats.TryGetValue(name, out value);
        stats[name] = value + amount;
    }
}
