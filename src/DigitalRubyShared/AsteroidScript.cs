/*
 * Destroys its own game object once its renderer is no longer visible to any camera; Start and
 * Update are empty.
 */
using UnityEngine;


    namespace DigitalRubyShared
    {
        public class AsteroidScript : MonoBehaviour
        {
            void Start()
            {

            }

            void Update()
            {

            }

            void OnBecameInvisible()
            {
                Destroy(gameObject);
            }
        }
    }
