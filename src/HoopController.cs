/*
 * Runs the hoop course. In Start it collects each child hoop, hides it, gives it its index with
 * HoopTriggered as the callback, and then activates the first. The course advances when a hoop
 * reports a pass, or in FixedUpdate when the player drops 45 units below the current hoop, which
 * counts as a miss. Each advance fades all earlier hoops, shows the current and next hoops, and
 * aims the current hoop's arrow at the next. In free flight the whole object is disabled instead.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class HoopController : MonoBehaviour
{
    readonly List<GameObject> _hoops = new List<GameObject>();
    HashSet<int> _passedHoops = new HashSet<int>();

    private int _currentHoop = 0;
    private float _currentY = 0;
    private GameObject _parachute;

    [SerializeField] private Transform landingZone;
    private void Start()
    {
        if (Utils.FREE_FLIGHT)
        {
            gameObject.SetActive(false);
            return;
        }

        // Iterating a Transform yields its direct children, so each direct child must contain a
        // Hoop.
        foreach (Transform child in GetComponentInChildren<Transform>())
        {
            child.GetComponentInChildren<Hoop>().Init(_hoops.Count, HoopTriggered);
            child.gameObject.SetActive(false);
            _hoops.Add(child.gameObject);
        }
        
        SetHoop(0);

        _parachute = GameObject.FindGameObjectWithTag("Player");
        if (_parachute == null)
        {
            Debug.Log("Cannot find parachute object, please tag with Player");
        }
    }

    private void DisablePrevious()
    {
        for (int i = 0; i < _currentHoop; i++)
            _hoops[i].GetComponentInChildren<Hoop>().TriggerFade();
    }

    private void SetHoop(int index)
    {
        _currentHoop = index;

        DisablePrevious();

        if (index >= _hoops.Count)
        {
            // Past the last hoop, float.MinValue keeps the FixedUpdate height check from firing
            // again.
            _currentY = float.MinValue;
            return;
        }

        var currentGameObject = _hoops[index];
        currentGameObject.SetActive(true);
        // Example: for a hoop at y 300 the miss line is 255, so the hoop counts as missed once the
        // player's y is 255 or lower.
        _currentY = currentGameObject.transform.position.y - 45;

        Hoop currentHoop = currentGameObject.GetComponentInChildren<Hoop>();
        currentHoop.ActivateNextMaterial();

        if (index + 1 >= _hoops.Count)
        {
            if (landingZone != null)
            {
                Debug.Log("Landing zone");
            }
            return;
        }
        var nextGameObject = _hoops[index + 1];
        currentHoop.PointTowards(nextGameObject.transform.position);
        nextGameObject.SetActive(true);
    }

    public void HoopTriggered(int hoopId)
    {
        _passedHoops.Add(hoopId);
        Debug.Log("Hoop triggered: " + hoopId);
        
        // Passing the next hoop early skips ahead, and DisablePrevious fades the hoop that was
        // skipped.
        SetHoop(hoopId + 1);
    }

    public float PercentageHoops()
    {
        return ((float)_passedHoops.Count / _hoops.Count) * 100;
    }
    
    public int GetPassedHoops()
    {
        return _passedHoops.Count;
    }

    public int GetHoopCount()
    {
        return _hoops.Count;
    }


    public void FixedUpdate()
    {
        if (_currentY >= _parachute.transform.position.y)
        {
            Debug.Log("Missed hoop id: " + _currentHoop);
            SetHoop(_currentHoop + 1);
        }
    }
}
