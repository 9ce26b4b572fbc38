/*
 * Shows the end-of-flight results panel and plays landing feedback once a landing is reported.
 * Landed picks a verdict from the landing-zone flag and the summed angle and speed scores, then
 * fills the score labels. It then calls UpdateUI to pull flight statistics from the tracker and
 * hoop controller, and shows the panel through _toggle. The active state of _toggle is the shared
 * flag that stops a landing being reported twice, and TriggerBackToMenu clears it.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.XR.Interaction.Toolkit;

namespace Tracker
{
    public class OffboardingUI : ParachuteBehaviour
    {

        private GameObject _parachute;

        [SerializeField] private PlayerController playerController;

        [SerializeField] private FlightTracker _tracker;
        [SerializeField] private HoopController _hoopController;

        [SerializeField] private TextMeshProUGUI _header;

        [SerializeField] private TextMeshProUGUI _landingZoneScore;
        [SerializeField] private TextMeshProUGUI _angleScore;
        [SerializeField] private TextMeshProUGUI _speedScore;

        [SerializeField] private TextMeshProUGUI _flightTime;
        [SerializeField] private TextMeshProUGUI _distance;
        [SerializeField] private TextMeshProUGUI _avgSpeed;
        [SerializeField] private TextMeshProUGUI _hoopsPercentage;

        [SerializeField] private AudioSource badLanding;
        [SerializeField] private AudioSource okLanding;
        [SerializeField] private AudioSource decentLanding;
        [SerializeField] private AudioSource greatLanding;
        [SerializeField] private AudioSource waterLanding;

        [SerializeField] private GameObject _border;

        [SerializeField] private TextMeshProUGUI _deploy;

        [SerializeField] private GameObject _toggle;

        public VoiceOverManager voiceOverManager;
        public AudioClip landedSucces;

        private void UpdateUI()
        {
            // The timer value is treated as whole seconds: 125 gives seconds = 5 and minutes = 2,
            // shown as "2:05 minutes".
            long time = _tracker.EndTimer().GetTime();
            int seconds = (int) (time % 60);
            int minutes = Mathf.FloorToInt(time / 60f);

            _flightTime.text = minutes + ":" + seconds.ToString("00") + " minutes";
            _distance.text = Mathf.RoundToInt(_tracker.GetDistance()) + " m";
            _avgSpeed.text = Mathf.RoundToInt(_tracker.GetAverageSpeed()) + " km/h";
            // A deploy location of -1 marks a flight where the parachute never opened, so it is
            // shown as text instead of a distance.
            _deploy.text = (_tracker.GetDeployLocation() == -1) ? "Not Deployed" : Mathf.RoundToInt(_tracker.GetDeployLocation()) + " m";

            // In free flight there is no hoop course, so the hoop count is replaced by "disabled".
            _hoopsPercentage.text = Utils.FREE_FLIGHT ? "disabled" : (_hoopController.GetPassedHoops() + "/" + _hoopController.GetHoopCount());
           
        }

        public void TriggerBackToMenu()
        {
            // Hiding the panel also re-arms Landed, because its guard checks this object's active
            // state.
            _toggle.SetActive(false);
        }

        public void Landed(bool inLandingZone, int angleGood, int speedGood, bool water=false)
        {
            // While the results panel is showing, any further landing report is ignored. This
            // keeps the per-frame water check in Update from replaying sounds every frame.
            if (_toggle.activeSelf)
            {
                return;
            }
            playerController.SwitchInteractionMode();



            // The success voice line needs both a landing-zone hit and a non-free-flight run; it
            // is forced before the verdict sounds start.
            if (inLandingZone && !Utils.FREE_FLIGHT)
            {
                voiceOverManager.ForceClip(landedSucces);
            }

            if (water)
            {
                _header.text = "Landed in the water!";
                waterLanding.Play();
                // A time scale of zero freezes physics and scaled timers while the water result is
                // shown.
                Time.timeScale = 0;
            } 
            else if (inLandingZone && (angleGood + speedGood) <= 3)
            {
                _header.text = "Great Landing!";
                greatLanding.Play();
                // Colour components are given on a 0–255 scale and divided by 255, because Color
                // expects 0–1. The Decent branch leaves the border colour as it was.
                _border.GetComponent<Image>().color = new Color(46f / 255f, 204f / 255f, 113f / 255f);
            }
            else if ((!inLandingZone && (angleGood + speedGood) <= 3) || ((inLandingZone && (angleGood + speedGood) <= 5)))
            {
                _header.text = "Decent Landing!";
                decentLanding.Play();
            }
            else if (!inLandingZone && (angleGood + speedGood) <= 5)
            {
                _header.text = "OK Landing!";
                _border.GetComponent<Image>().color = new Color(241f / 255f, 196f / 255f, 15f / 255f);
                okLanding.Play();
            }
            else if ((speedGood + angleGood) > 5)
            {
                _header.text = "Bad Landing!";
                _border.GetComponent<Image>().color = new Color(231f / 255f, 76f / 255f, 60f / 255f);
                badLanding.Play();
            }

            if (inLandingZone)
            {
                _landingZoneScore.text = "Hit";
            } else
            {
                _landingZoneScore.text = "Missed";
            }

            // The water path passes -1 for both scores, so neither switch matches and the angle
            // and speed labels keep their previous text.
            switch(angleGood)
            {
                case 1:
                    _angleScore.text = "Good";
                    break;
                case 2:
                    _angleScore.text = "Decent";
                    break;
                case 3:
                    _angleScore.text = "Fell on back";
                    break;
                case 4:
                    _angleScore.text = "Faceplant";
                    break;
            }

            switch (speedGood)
            {
                case 1:
                    _speedScore.text = "Good";
                    break;
                case 2:
                    _speedScore.text = "Decent";
                    break;
                case 3:
                    _speedScore.text = "Slightly too fast";
                    break;
                case 4:
                    _speedScore.text = "Way too fast";
                    break;
            }

            UpdateUI();
            _toggle.SetActive(true);
        }

        void Update()
        {
            // A parachute below height zero is taken as a water landing. This check runs every
            // frame until the panel guard in Landed takes over.
            if (parachute.transform.position.y < 0)
            {
                Landed(false, -1,-1, true);
            }
        }
    }
}
