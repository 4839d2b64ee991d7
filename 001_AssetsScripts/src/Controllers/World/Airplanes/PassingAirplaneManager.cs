/*
 * Init records each airplane's scene position and hides every airplane. ActivateAirplane starts a
 * coroutine that puts the chosen airplane back at its start, shows it, moves it along its forward
 * axis at Speed every frame until FlightTime has passed, and then hides it again.
 */
using System.Collections;
using UnityEngine;

namespace Assets.Scripts.Controllers.World.Airplanes
{
    /// <summary>
    /// Airplanes that pass over the island, one per call, each along its own forward axis from
    /// where the scene placed it, for FlightTime seconds.
    /// </summary>
    public class PassingAirplaneManager : MonoBehaviour
    {
        public Transform[] Airplanes;
        public float Speed = 80f;
        public float FlightTime = 60f;

        private Vector3[] _startPositions;

        public void Init(GameManager gameManager)
        {
            _startPositions = new Vector3[Airplanes.Length];
            for (int i = 0; i < Airplanes.Length; i++)
            {
                _startPositions[i] = Airplanes[i].position;
                Airplanes[i].gameObject.SetActive(false);
            }
        }

        public void ActivateAirplane(int listIndex)
        {
            // The index refers to the Airplanes array; the coroutine runs on this component, so
            // flights stop if the component is disabled or destroyed.
            StartCoroutine(Fly(listIndex));
        }

        private IEnumerator Fly(int listIndex)
        {
            var airplane = Airplanes[listIndex];
            // The airplane is put back at its start so that each flight covers the same path.
            airplane.position = _startPositions[listIndex];
            airplane.gameObject.SetActive(true);
            var flightTime = 0f;
            while (flightTime < FlightTime)
            {
                flightTime += Time.deltaTime;
                // A flight covers about Speed × FlightTime, which is 80 × 60 = 4800 units with the
                // default values.
                airplane.position += airplane.forward * (Speed * Time.deltaTime);
                yield return null;
            }
            airplane.gameObject.SetActive(false);
        }
    }
}
