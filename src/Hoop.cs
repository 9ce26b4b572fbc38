/*
 * One ring in the hoop course. Init gives it an index and a callback. The first trigger entry
 * reports that index, marks the ring passed and plays the pass sound. TriggerFade switches to the
 * inactive texture and plays the miss sound if the ring was never passed. After a three-second
 * delay, Update floats the model 1500 units upward and then hides it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Hoop : MonoBehaviour
{
    private int _id;
    private bool _wait = true;
    private Action<int> _collisionTrigger;
    private bool passed;
    
    [SerializeField] private Texture _activeTexture;
    [SerializeField] private Texture _inactiveTexture;
    [SerializeField] private GameObject _ring;
    [SerializeField] private GameObject _arrow;
    [SerializeField] private GameObject _model;
    [SerializeField] private AudioClip _missSound;
    [SerializeField] private AudioClip _passSound;

    private bool _fading;
    private bool _doneFading;
    private Vector3 _fadeTarget;
    private float _fadeDistance;

    /// <summary>
    /// Init must run before any trigger entry or fade, because it sets the callback and takes the
    /// fade target from the model's current world position.
    /// </summary>
    public void Init(int id, Action<int> trigger)
    {
        _id = id;
        _collisionTrigger = trigger;

        Vector3 startPosition = _model.transform.position;
        _fadeTarget = Utils.cloneVector(startPosition);
        _fadeTarget.y += 1500;

        // Only y changes, so the distance is 1500. Update moves a tenth of it per second, so the
        // rise takes about ten seconds.
        _fadeDistance = Vector3.Distance(_fadeTarget, startPosition);
    }

    public void PointTowards(Vector3 target)
    {
        _arrow.transform.rotation = Quaternion.LookRotation(target - _arrow.transform.position);
    }

    public void ActivateNextMaterial()
    {
        Debug.Log("Activate next");
        _ring.GetComponent<Renderer>().material.SetTexture("_BaseMap", _activeTexture);
    }

    private void OnTriggerEnter(Collider other)
    {
        // passed makes the callback and the sound fire once, even if several colliders enter.
        if (!passed) {
            _collisionTrigger?.Invoke(_id);
            passed = true;
            AudioSource source = GetComponent<AudioSource>();
            source.clip = _passSound;
            source.Play();
        }
    }

    public void TriggerFade()
    {
        // This guard matters because HoopController's DisablePrevious calls TriggerFade on every
        // earlier hoop each time the course advances.
        if (_fading)
            return;
        
        if (!passed) {
            AudioSource source = GetComponent<AudioSource>();
            source.clip = _missSound;
            source.Play();
        }
        
        _ring.GetComponent<Renderer>().material.SetTexture("_BaseMap", _inactiveTexture);
        _fading = true;
        StartCoroutine(SetDelay());
    }

    private IEnumerator SetDelay()
    {
        yield return new WaitForSeconds(3.0f);
        Debug.Log("Done waiting");
        _wait = false;
    }

    public void Update()
    {
        if (_fading == false || _doneFading || _wait) return;

        _model.transform.position = Vector3.MoveTowards(
            _model.transform.position, _fadeTarget,
            _fadeDistance / 10f * Time.deltaTime);
        
        if (Vector3.Distance(_model.transform.position, _fadeTarget) < 1.0f)
        {
            _doneFading = true;
            _model?.SetActive(false);
        }
    }
}
