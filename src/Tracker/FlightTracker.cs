using UnityEngine;

namespace Tracker
{
    /// <summary>
    /// Records the flight of the object tagged Player: time, distance, average speed and deploy
    /// height.
    /// </summary>
    public class FlightTracker : ParachuteBehaviour
    {
        private float _startTime;
        private float _endTime;
        private float _distance;
        private Vector3? _lastPosition;
        private float _deployLocation = -1;

        /// <summary>
        /// Parachute.Start calls this, possibly before this Start has found the Player, so it only
        /// reads the clock.
        /// </summary>
        public void StartTimer()
        {
            _startTime = Time.time;
        }

        public FlightTracker EndTimer()
        {
            _endTime = Time.time;
            return this;
        }

        /// <summary>
        /// Whole seconds from StartTimer to EndTimer.
        /// </summary>
        public long GetTime()
        {
            return (long) (_endTime - _startTime);
        }

        /// <summary>
        /// Called every physics step; adds the way the Player moved since the last call.
        /// </summary>
        public void UpdateParachutePosition()
        {
            Vector3 position = parachute.transform.position;
            if (_lastPosition.HasValue)
            {
                _distance += Vector3.Distance(_lastPosition.Value, position);
            }
            _lastPosition = position;
        }

        public float GetDistance()
        {
            return _distance;
        }

        /// <summary>
        /// Metres per second over the flight time, in km/h.
        /// </summary>
        public float GetAverageSpeed()
        {
            return _distance / (_endTime - _startTime) * 3.6f;
        }

        public void SetDeployLocation()
        {
            _deployLocation = parachute.transform.position.y;
        }

        /// <summary>
        /// The Player's height at deploy, or -1 before it.
        /// </summary>
        public float GetDeployLocation()
        {
            return _deployLocation;
        }
    }
}
