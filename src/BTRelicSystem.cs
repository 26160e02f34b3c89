/*
 * Picks a rank from five weighted tiers. Init must run first to build the cumulative thresholds.
 */
using UnityEngine;

public class BTRelicSystem
{
    private const int MAX_RANK_IN_GACHA = 5;
    private float[] ratio;
    private float totalRatio;
    private int[] ratios = { 2, 10, 20, 30, 50 }; // 0번: 레어, 4번: 노말
    public BTRelicSystem() { }
    public void Init()
    {
        totalRatio = 0f;
        for (int i = 0; i < MAX_RANK_IN_GACHA; i++)
        {
            totalRatio += ratios[i];
        }

        ratio = new float[MAX_RANK_IN_GACHA];

        // With weights 2, 10, 20, 30, 50 the thresholds are 2, 12, 32, 62, 112, and totalRatio is
        // 112.
        for (int i = 0; i < MAX_RANK_IN_GACHA; i++)
        {
            if (i == 0)
            {
                ratio[i] = ratios[i];
            }
            else
            {
                ratio[i] = ratios[i];
                ratio[i] += ratio[i - 1];
            }
        }
    }

    public int GetRankRandom()
    {
        float rand = UnityEngine.Random.Range(0.0f, totalRatio); // 어떤 유물 뽑을지 확률 구하기

        for (int i = 0; i < MAX_RANK_IN_GACHA; i++)
        {
            if (rand <= ratio[i])
            {
                // Index 0 returns rank 4 and index 4 returns rank 0. For example, rand 20 first
                // falls under 32 at index 2 and returns 2.
                return MAX_RANK_IN_GACHA - (i + 1);
            }
        }

        return 1;
    }
}
