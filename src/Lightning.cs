/*
 * Flashes the scene's directional light on a random timer while enabled. OnEnable schedules
 * StartLighning, each flash tweens the light's intensity and schedules the next flash when it
 * completes, and disabling or destroying the object stops the timer and tween and restores the
 * saved intensity.
 */
using System;
using DG.Tweening;
using UnityEngine;

public class Lightning : MonoBehaviour
{
    float defaultValue;
    public float startValue;
    public float endValue;
    public float singletime;
    public AnimationCurve curve;
    private Light sunLight;
    private Tween t;
    private const string timerName = "LightningTimer";

    private void OnDestroy()
    {
        EndLightning();
    }

    private void OnEnable()
    {
        // Integer Range excludes 6, so the delay is 2, 3, 4 or 5 s.
        TimerManager.AddDelayTimer(timerName,UnityEngine.Random.Range(2, 6), StartLighning);
    }

    public void StartLighning(object[] args)
    {
        if (sunLight == null)
        {
            // The light is found by name on the first flash and then cached.
            GameObject obj = GameObject.Find("Directional Light");
            sunLight = obj.GetComponent<Light>();
        }

        // Saved on every flash so that EndLightning can restore it.
        defaultValue = sunLight.intensity;
        SetLight();
        SoundControl.Instance.PlaySound("sound_thunder", 1);
    }

    private void EndLightning(params object[] args)
    {

        if (TimerManager.IsHaveTimer(timerName))
        {
            TimerManager.Destroy(timerName);
        }
            
        t.Kill();
        
        if (sunLight!=null)
        {
            sunLight.intensity = defaultValue;
        }
    }
    
    private void SetLight()//定义函数
    {
        float m_value = startValue;
        // The later SetEase(curve) replaces InCubic, and SetLoops(2) runs the tween twice, each
        // pass lasting singletime.
        t = DOTween.To(() => m_value, x => m_value = x, endValue, singletime).SetEase(Ease.InCubic)
            .OnUpdate(delegate()
                {
                    sunLight.intensity = m_value;
                })
            .SetEase(curve).SetLoops(2).OnComplete(() =>
            {
                TimerManager.AddDelayTimer(timerName, UnityEngine.Random.Range(2, 6), StartLighning);
            });
    }

    private void OnDisable()
    {
        EndLightning();
    }
}
