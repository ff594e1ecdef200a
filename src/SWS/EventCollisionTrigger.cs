using UnityEngine;
using UnityEngine.AI;
using UnityEngine.Events;

namespace SWS
{
    //This class works with collisions or triggers (change based on what you need)
    //gets attached to all triggers with an event setup should be attached to
    public class EventCollisionTrigger : MonoBehaviour
    {
        public UnityEvent myEvent;
        // should event proceed on trigger?
        public bool onTrigger = true;
        // should event proceed on collision
        public bool onCollision = true;

        //call the event with a trigger
		//only enabled when a trigger is entered (on trigger needs to be checked)
		void OnTriggerEnter (Collider other)
		{
			if(!onTrigger) return;
			myEvent.Invoke();
		}

        //call event with a collision
        void OnCollisionEnter(Collision other)
        {
            if (!onCollision) return;
            myEvent.Invoke();
        }

        /// <summary>
        /// Within 5 units, this stops navMove walkers and disables their NavMeshAgent. It then
        /// makes their collider solid so physics takes over. Such objects must carry a
        /// NavMeshAgent.
        /// </summary>
        public void ApplyForce(int power)
        {
            //Radius that spreads the ragdoll effect
            Vector3 explosionPos = transform.position;
            float radius = 5.0F;

            Collider[] colliders = Physics.OverlapSphere(explosionPos, radius);

            foreach (Collider hit in colliders)
            {
                navMove n = hit.GetComponent<navMove>();
                if (n != null)
                {
                    n.Stop();
                    hit.GetComponent<NavMeshAgent>().enabled = false;
                    hit.isTrigger = false;
                }

                Rigidbody rb = hit.GetComponent<Rigidbody>();

                // An upwards modifier of 100 places the blast far below, so bodies are thrown
                // mostly upward. power is the force.
                if (rb != null)
                    rb.AddExplosionForce(power, explosionPos, radius, 100.0f);
            }
        }
    }
}
