/*
 * A reward that LevelManager turns into a timed MINUS block mode.
 */
using MyGame;

public class MinusReward : Reward
{
    public override RewardType GetRewardType()
    {
        return RewardType.MINUS;
    }

}
