/*
 * Holds gameplay tuning values set in the Unity inspector and exposes them read-only, including a
 * reward table looked up by 1-based rank.
 */
using UnityEngine;

public class GamePlayConfig : MonoBehaviourSingleton<GamePlayConfig>
{
    [System.Serializable]
    public class GameRewardInfo
    {
        public int rewardGold;
        public int rewardExp;
        public int rewardRankPoint;
    }

    [SerializeField] private int playerGemAmount = 1;
    [SerializeField] private float HPRecoveryRatio;
    [SerializeField] private float damageReduce = 0.2f;
    [SerializeField] private GameRewardInfo[] rankPoint;

    [SerializeField] private float characterScaleByGem;

    public float GetHPRecoveryRatio => HPRecoveryRatio;
    public float GetCharacterScaleByGem => characterScaleByGem;
    public int GetPlayerGemAmount => playerGemAmount;
    public float GetPlayerDamageReduce => damageReduce;
    public int GetRankPointCount => rankPoint.Length;

    public GameRewardInfo GetRankPoint(int rank)
    {
        // Ranks are 1-based: with three entries, rank 1 returns rankPoint[0] and rank 3 returns
        // rankPoint[2], while rank 0, negative ranks or rank 4 return null.
        if (rank > 0 && rank <= rankPoint.Length)
        {
            return rankPoint[rank - 1];
        }

        return null;
    }
}
