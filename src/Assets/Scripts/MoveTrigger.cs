/*
 * One-shot room button. The first 2D trigger contact flips IsActive to false, and the paired
 * RoomDetector sees this, records the move and sets IsActive back after its cooldown.
 */
using System;
using UnityEngine;
using Object = System.Object;

namespace Assets.Scripts
{
    public class MoveTrigger : MonoBehaviour
    {
        public ParticleSystem MyParticles;
        public bool IsActive = true;

        // Use this for initialization
        private void Start()
        {
        }

        // Update is called once per frame
        private void Update()
        {
        }

        private void OnTriggerEnter2D(Collider2D other)
        {
            if (IsActive)
            {
                
                IsActive = false;
            }
        }
    }
}
