/*
 * Keeps one race's drawn stories, each pairing a story definition with an AI car and an applied
 * flag. BeginRaceStories rebuilds the list from the game data's story assets. ApplyStories sets
 * the flag on stories whose category matches the stage it is given, and CarHasEffect looks only at
 * flagged stories. EndRaceStories empties the list, so a race runs begin, then apply for each
 * stage, then queries, then end.
 */
using System.Collections.Generic;

namespace DORNEMEX
{
    /// <summary>
    /// The race's background stories. BeginRaceStories draws stories from the league's story
    /// categories (weighted by their chances, up to each category's maximum) and gives each one a
    /// target car among the AI field; ApplyStories puts the stories of a stage of the day in force,
    /// and CarHasEffect tells which cars they mark.
    /// </summary>
    public class RaceStoryManager : DORNEMEX.Types.BaseSingleton<RaceStoryManager>
    {
        private class Story : IRaceStory
        {
            public IRaceStoryDefinition def;
            public int target_car;
            public bool applied;

            public int GetTargetCar() { return target_car; }
            public string GetCategory() { return def.GetCategory() == null ? string.Empty : def.GetCategory().GetName(); }
            public string GetTitle() { return def.GetTitle(); }
            public string GetEffectText() { return def.GetDesc(); }
            public RaceStoryEffect GetEffect() { return def.GetEffect(); }
        }

        private List<Story> m_stories = new List<Story>();
        private System.Random m_random = new System.Random();

        public RaceStoryManager()
        {
            s_instance = this;
        }

        /// <summary>
        /// Draws an index with odds in proportion to each chance, counting negative chances as
        /// zero; returns -1 for an empty list or when every weight is zero. Example: chances 3, 0,
        /// 1 give a total of 4; k = 2 drops to -1 at index 0, and k = 3 reaches -1 only at index 2,
        /// so a zero-weight entry is never picked.
        /// </summary>
        private static int pick_weighted<T>(IList<T> l, System.Func<T, int> chance, System.Random r)
        {
            int total = 0;
            foreach (T t in l)
            {
                total += System.Math.Max(0, chance(t));
            }
            if (total <= 0)
            {
                return -1;
            }
            int k = r.Next(total);
            for (int i = 0; i < l.Count; ++i)
            {
                k -= System.Math.Max(0, chance(l[i]));
                if (k < 0)
                {
                    return i;
                }
            }
            return -1;
        }

        public void BeginRaceStories()
        {
            m_stories.Clear();
            DORNEMEX.GameState.IGameState gs = DORNEMEX.GameState.GSProxy.gameState;
            // Without a game state or data provider the list stays empty and no story is drawn.
            IRaceStoryAssetManager am = gs == null || gs.GetGameDataProvider() == null ? null : gs.GetGameDataProvider().raceStoryAssetManager;
            if (am == null)
            {
                return;
            }
            List<int> ai_cars = new List<int>();
            CarList cl = CarList.GetGlobal();
            for (int i = 0; i < cl.GetRacingCarCount(); ++i)
            {
                if (!cl[i].IsPlayerCar())
                {
                    ai_cars.Add(i);
                }
            }
            foreach (IRaceStoryCategory cat in am.GetCategories())
            {
                // The category's chance is read as a percentage: a chance of 30 lets the category
                // through when Next(100) gives 0 to 29.
                if (m_random.Next(100) >= cat.GetChance())
                {
                    continue;
                }
                List<IRaceStoryDefinition> defs = new List<IRaceStoryDefinition>(cat.GetStoryDefs());
                for (int n = 0; n < cat.GetMaximumInstances() && defs.Count > 0 && ai_cars.Count > 0; ++n)
                {
                    int d = pick_weighted(defs, x => x.GetChance(), m_random);
                    if (d < 0)
                    {
                        break;
                    }
                    int c = m_random.Next(ai_cars.Count);
                    m_stories.Add(new Story { def = defs[d], target_car = ai_cars[c] });
                    // Removing the drawn definition and car keeps a category from repeating a
                    // story and keeps any car from getting a second story in any category.
                    defs.RemoveAt(d);
                    ai_cars.RemoveAt(c);
                }
            }
        }

        /// <summary>
        /// Puts the stories due at this time in force.
        /// </summary>
        public void ApplyStories(RaceStoryApplyTime t)
        {
            foreach (Story s in m_stories)
            {
                IRaceStoryCategory cat = s.def.GetCategory();
                // A story without a category is put in force by the first ApplyStories call,
                // whatever stage it names.
                if (cat == null || cat.GetApplyTime() == t)
                {
                    s.applied = true;
                }
            }
        }

        public bool CarHasEffect(int car_idx, RaceStoryEffect e)
        {
            foreach (Story s in m_stories)
            {
                if (s.applied && s.target_car == car_idx && s.GetEffect() == e)
                {
                    return true;
                }
            }
            return false;
        }

        public IList<IRaceStory> GetStories()
        {
            // Returns a new list, so callers cannot reorder or remove the manager's own stories.
            return m_stories.ConvertAll(s => (IRaceStory)s);
        }

        public void EndRaceStories()
        {
            m_stories.Clear();
        }
    }
}
