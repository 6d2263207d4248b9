/*
 * Reward contract: a trigger event, a used flag and a RewardType of PLUS, MINUS or DIE.
 */
using System;
using UnityEngine;

namespace MyGame {
    public interface IReward : IUnityObj {

        event Action<IReward, Collider2D> OnTrigger;

        bool used { get; set; }

        RewardType GetRewardType();
    }
    public enum RewardType {
        PLUS,
        MINUS,
        DIE
    }

}
