/*
 * Base for collectable rewards. A collider tagged Player that enters it raises OnTrigger first and
 * then passes the hit to GameCollisionHandler.
 */
using System;
using UnityEngine;

namespace MyGame {
    public abstract class Reward : MonoBehaviour, IReward {
        public event Action<IReward, Collider2D> OnTrigger;

        public bool used {
            // Used is the inverse of the GameObject's own active flag, so marking a reward used
            // deactivates it.
            get => !gameObject.activeSelf;
            set => gameObject.SetActive(!value);
        }

        private void OnTriggerEnter2D(Collider2D other) {
            if (other.CompareTag("Player")) {
                if (OnTrigger != null) OnTrigger(this, other);
                GameCollisionHandler.instance.OnRewardCollision(this, other);
            }
        }

        Transform IUnityObj.transform => transform;

        GameObject IUnityObj.gameObject => gameObject;

        public abstract RewardType GetRewardType();
    }
}
