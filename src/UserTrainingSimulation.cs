/*
 * Tallies, for each profile slot, how many training sessions it took part in and how many
 * opponents of each difficulty it faced, but only while PlayerManager.instance.debugTraining is
 * set. Each new UserTrainingSimulation points the static arrays at its own instance arrays.
 * TrainingSession constructors therefore update the most recently built instance, and they throw
 * if none exists yet. a must lie in 0–52, as must any non-negative b.
 */
using System;
using System.Xml.Serialization;
using System.Collections.Generic;

[System.Serializable]
public class UserTrainingSimulation {

    [System.Serializable]
    public class TrainingSession{
        public int userA;
        public int userB;

        public TrainingSession(int a, int b)
        {
            userA = a;
            userB = b;

            if (PlayerManager.instance.debugTraining)
            {
                staticSessionCounter[a]++;
                // A negative b encodes a difficulty: -1 becomes slot 50 easy, -2 becomes 51
                // medium, and any other negative counts as hard in 52. Only the local copy changes;
                // userB keeps the negative value.
                if (b < 0)
                {
                    b = Math.Min(((b + 1) * -1) + 50, 52);
                    if (b == 50)
                    {
                        staticDifficultyCounter[a].easy += 1;
                    }
                    else if (b == 51)
                    {
                        staticDifficultyCounter[a].medium += 1;
                    }
                    else
                    {
                        staticDifficultyCounter[a].hard += 1;
                    }
                }
                else if (b < 16)
                {
                    // A non-negative slot below 16 counts as easy, 16–32 as medium and 33 and up
                    // as hard; a's tally for b below uses the same bands.
                    staticDifficultyCounter[a].easy += 1;
                }
                else if (b < 33)
                {
                    staticDifficultyCounter[a].medium += 1;
                }
                else
                {
                    staticDifficultyCounter[a].hard += 1;
                }
                
                // b is the remapped slot here, so a difficulty of -2 adds to slot 51's session
                // count.
                staticSessionCounter[b]++;
                if (a < 16)
                {
                    staticDifficultyCounter[b].easy += 1;
                }
                else if (a < 33)
                {
                    staticDifficultyCounter[b].medium += 1;
                }
                else
                {
                    staticDifficultyCounter[b].hard += 1;
                }
            }
        }
    }
    [System.Serializable]
    public class FightCounter
    {
        public int easy = 0;
        public int medium = 0;
        public int hard = 0;
    }

    public List<TrainingSession> simulations;

    /// <summary>
    /// There are 53 slots, 0 to 52, and the top three receive the difficulties that a negative b
    /// encodes.
    /// </summary>
    public int[] sessionCounter = new int[53];
    public static int[] staticSessionCounter;
    public FightCounter[] difficultyCounter = new FightCounter[53];
    public static FightCounter[] staticDifficultyCounter = null;

    public UserTrainingSimulation()
    {
        this.simulations = new List<TrainingSession>();
        
        // new FightCounter[53] holds nulls, so each slot needs its own object; the int counters
        // already start at zero.
        for (int i = 0; i < this.difficultyCounter.Length; i++)
        {
            this.difficultyCounter[i] = new FightCounter();
        }

        staticSessionCounter = this.sessionCounter;
        staticDifficultyCounter = this.difficultyCounter;
    }
}
