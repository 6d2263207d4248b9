using MyGame;

public class DieReward : Reward
{
    public override RewardType GetRewardType()
    {
        // Costs a life.
        return RewardType.DIE;
    }
}
