/*
 * A reward that LevelManager turns into a timed PLUS block mode.
 */
using MyGame;

public class PlusReward : Reward
{
    public override RewardType GetRewardType()
    {
        return RewardType.PLUS;
    }
}
