/*
 * Holds one computer opponent's profile and simulates its play: how long it takes to answer, which
 * card it picks, and whether it answers right. Its subcategories sit in good, medium and bad
 * lists, which shape both the card choice and the answer odds. bestNormalOrWorst can override
 * those odds with fixed outcomes.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class Bot
{
    public string nick;
    public string difficulty = "easy";
    /// <summary>
    /// Chance from 0 to 1 that getAnsweringTime returns a long time in mode 1.
    /// </summary>
    public float goodAnsweringTimePropability;
    public List<CategoryType> subcategoriesGood;
    public List<CategoryType> subcategoriesMedium;
    public List<CategoryType> subcategoriesBad;
    public int bestNormalOrWorst = 1; //1 - good or normal, 0 - allways good, 2 - allways bad mode, 3 - middle
    public ColorType avatarColor;
    public int gamesToPlay;
    public int[] gamesToPlayArray;
    public int xpPoints;

    public Bot()
    {

    }

    public Bot(string pnick,string pdifficulty, List<CategoryType> psubcategoriesBad, List<CategoryType> psubcategoriesMedium, List<CategoryType> psubcategoriesGood, ColorType pavatarColor, int pgamesToPlay)
    {
        nick = pnick;
        difficulty = pdifficulty;
        subcategoriesGood = psubcategoriesGood;
        subcategoriesMedium = psubcategoriesMedium;
        subcategoriesBad = psubcategoriesBad;
        avatarColor = pavatarColor;
        gamesToPlay = pgamesToPlay;
        
    }

    /// <summary>
    /// Builds new lists, so changing the copy's categories leaves the original's untouched.
    /// bestNormalOrWorst, gamesToPlayArray and xpPoints are not taken and keep their initial
    /// values. A null source list throws at its Count.
    /// </summary>
    public Bot(Bot toCopy)
    {
        nick = toCopy.nick;
        difficulty = toCopy.difficulty;
        CategoryType[] goodSubCategories = new CategoryType[toCopy.subcategoriesGood.Count];
        CategoryType[] mediumSubCategories = new CategoryType[toCopy.subcategoriesMedium.Count];
        CategoryType[] badSubCategories = new CategoryType[toCopy.subcategoriesBad.Count];
        subcategoriesGood = new List<CategoryType>();
        subcategoriesMedium = new List<CategoryType>();
        subcategoriesBad = new List<CategoryType>();
        toCopy.subcategoriesGood.CopyTo(goodSubCategories);
        toCopy.subcategoriesMedium.CopyTo(mediumSubCategories);
        toCopy.subcategoriesBad.CopyTo(badSubCategories);
        for (int i = 0; i < goodSubCategories.Length; i++)
            subcategoriesGood.Add(goodSubCategories[i]);
        for (int i = 0; i < mediumSubCategories.Length; i++)
            subcategoriesMedium.Add(mediumSubCategories[i]);
        for (int i = 0; i < badSubCategories.Length; i++)
            subcategoriesBad.Add(badSubCategories[i]);
        avatarColor = toCopy.avatarColor;
        gamesToPlay = toCopy.gamesToPlay;
        goodAnsweringTimePropability = toCopy.goodAnsweringTimePropability;
    }

    /// <summary>
    /// Mode 1 rolls an integer from 0 to 99 against the probability times 100, so 0.7 gives a 70%
    /// chance. The integer Range excludes its upper end, giving 11 to 19 or 1 to 9. Mode 0 returns
    /// 16 and every other mode returns 8.
    /// </summary>
    public int getAnsweringTime()
    {
        if(bestNormalOrWorst == 1)
        {
            if (UnityEngine.Random.Range(0, 100) < goodAnsweringTimePropability * 100)
            {
                return UnityEngine.Random.Range(11, 20);
            }
            else
            {
                return UnityEngine.Random.Range(1, 10);
            }
        }
        else if(bestNormalOrWorst == 0)
        {
            return 16;
        }
        else
        {
            return 8;
        }

    }

    /// <summary>
    /// Returns the first good index at once; otherwise the first medium one, otherwise the first of
    /// the rest. For [bad, medium, medium] it returns 1, and an empty array gives 0. A lower
    /// questionScore marks a better pick found so far.
    /// </summary>
    public int chooseCard(CategoryType[] subcategory)
    {
        int bestChoice = 0;
        int questionScore = 3;
        for (int i = 0; i < subcategory.Length; i++)
        {
            
            if (isSubcategoryGood(subcategory[i]))
            {
                bestChoice = i;
                questionScore = 0;
                return bestChoice;
            }
            if (isSubcategoryMedium(subcategory[i]))
            {         
                if(questionScore > 1)
                {
                    bestChoice = i;
                    questionScore = 1;
                }
            }
            else
            {
                if(questionScore > 2)
                {
                    bestChoice = i;
                    questionScore = 2;
                }
            }
                
        }

        return bestChoice;
    }

    private bool isSubcategoryGood(CategoryType subcategory)
    {
        if (subcategoriesGood.Contains(subcategory)) return true;
        else return false;
    }

    private bool isSubcategoryMedium(CategoryType subcategory)
    {
        if (subcategoriesMedium.Contains(subcategory)) return true;
        else return false;
    }

    /// <summary>
    /// Modes 0 and 2 give fixed results. Other modes roll three times against a per-category chance
    /// and succeed with at least two hits.
    /// </summary>
    public bool answerQuestion(UserAccount user, CategoryType subcategory, int difficulty)
    {
        if (bestNormalOrWorst == 0)
        {
            return true;
        }
        else if (bestNormalOrWorst == 2)
        {
            return false;
        }

        // A hard bot gains 0.05 per roll; question difficulty 1 adds 0.1 and difficulty 3
        // subtracts 0.1.
        float modifier = 0;
        if (this.difficulty == "hard") modifier += 0.05f;
        if (difficulty == 1) modifier += 0.1f;
        else if (difficulty == 3) modifier -= 0.1f;
        int questionScore = 3;
        int successToleration = 2;
        bool b = false;

        // Example: a good subcategory, a hard bot and difficulty 1 give 0.9 per roll, so two or
        // more hits out of three come with chance 3 x 0.81 x 0.1 + 0.729 = 0.972.
        if (subcategoriesGood.Contains(subcategory))
        {
            int score = 0;
            for (int i = 0; i < questionScore; i++)
            {
                if (UnityEngine.Random.value < 0.75f + modifier) score++;
            }

            if (score >= successToleration) b = true;
        }
        else if (subcategoriesMedium.Contains(subcategory))
        {
            int score = 0;
            for (int i = 0; i < questionScore; i++)
            {
                if (UnityEngine.Random.value < 0.5f + modifier) score++;
            }

            if (score >= successToleration) b = true;
        }
        else
        {
            // A subcategory in neither list counts as bad. At 0.25 per roll, two of three hits
            // happen 15.6% of the time.
            int score = 0;
            for (int i = 0; i < questionScore; i++)
            {
                if (UnityEngine.Random.value < 0.25f + modifier) score++;
            }

            if (score >= successToleration) b = true;
        }


        return b;
    }
}
