/*
 * Pool entry for reward objects, reporting a PoolObjType derived from the IReward component on the
 * same GameObject.
 */
using UnityEngine;
using MyGame;

public class RewardPoolObj : PoolObj {
    private IReward _reward = null;


    public IReward reward {
        get {
            // Looked up once on first read and then cached; the setter can replace it.
            if (_reward == null) _reward = GetComponent<IReward>();
            return _reward;

        }
        set => _reward = value;
    }

    public override PoolObjType GetPoolObjType() {
        RewardType rewardType = reward.GetRewardType();

        switch (rewardType) {

            case RewardType.DIE:
                return PoolObjType.REWARD_DIE;

            case RewardType.PLUS:
                return PoolObjType.REWARD_PLUS;

            case RewardType.MINUS:
                return PoolObjType.REWARD_MINUS;

            // Any unmatched reward type falls back to the die pool type.
            default:
                return PoolObjType.REWARD_DIE;

        }
    }
}
