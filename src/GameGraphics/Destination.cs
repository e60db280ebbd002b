/*
 * Plays the ReachDestination animation whenever the active world posts a ReachDestinationEvent,
 * subscribing in Start and unsubscribing in OnDestroy.
 */
using System.Collections.Generic;
using IWorldEvent = GalriTec.GameWorld.IWorldEvent;
using GalriTec.GameApplications;
using GalriTec.GameWorld.Modules;
using UnityEngine;

namespace GalriTec.GameGraphics
{
    public class Destination : MonoBehaviour
    {
        public Animator Animator;

        void Start()
        {
            // If no world is active at Start, no handler is registered and the animation never
            // plays.
            GameApplication.ActiveWorld?.EventDispatcher?.Listen<ReachDestinationEvent>(OnReachDestination);
        }

        void OnDestroy()
        {
            GameApplication.ActiveWorld?.EventDispatcher?.Remove<ReachDestinationEvent>(OnReachDestination);
        }

        private void OnReachDestination(ReachDestinationEvent e)
        {
            Animator.Play("ReachDestination");
        }
    }
}
