/*
 * Turns 2D trigger and collision contacts on an actor's object into world events. A Destination
 * trigger posts a reach-destination event. A DeathArea trigger or collision posts a death event. A
 * PickUp trigger calls that pickup's own handler. Nothing happens once the actor is dead.
 */
using GalriTec.GameApplications;
using GalriTec.GameScripts.PickUps;
using GalriTec.GameWorld.Modules;
using GalriTec.SkillSystem;
using UnityEngine;

namespace GalriTec.GameScripts
{
    public class ActorChecker : MonoBehaviour
    {
        private Actor _actor;

        private void Awake()
        {
            // Awake caches the Actor on the same object, and both callbacks read it with no null
            // check, so this component must sit beside an Actor.
            _actor = GetComponent<Actor>();
        }

        private void OnTriggerEnter2D(Collider2D other)
        {
            if (_actor.IsDeath)
            {
                return;
            }

            // A Destination touch after the actor has already arrived matches none of the
            // branches, so it posts nothing more.
            if (!_actor.IsReachDestination && other.CompareTag("Destination"))
            {
                GameApplication.ActiveWorld.EventDispatcher.PostEvent(new ReachDestinationEvent());
            }
            else if (other.CompareTag("DeathArea"))
            {
                GameApplication.ActiveWorld.EventDispatcher.PostEvent(new DeathEvent());
            }
            else if (other.CompareTag("PickUp"))
            {
                var pickUp = other.GetComponent<PickUpBase>();
                if (pickUp == null)
                {
                    Debug.LogError("No Pick up component added");
                    return;
                }

                pickUp.PickUp();
            }
        }

        private void OnCollisionEnter2D(Collision2D other)
        {
            if (_actor.IsDeath)
            {
                return;
            }

            if (other.gameObject.CompareTag("DeathArea"))
            {
                GameApplication.ActiveWorld.EventDispatcher.PostEvent(new DeathEvent());
            }
        }
    }
}
