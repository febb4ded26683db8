/*
 * Knob slider that maps the pointer's angle around the control's center to a volume from 0 to 1.
 * Entering the control starts a coroutine that polls while a button is held, and exiting stops it,
 * so dragging outside leaves the knob where it was. Each polled frame scales the angle between
 * angleBottom and angleTop, rotates the knob and updates music or sound volume.
 * SetPositionFromVolume goes the other way: it sets the knob from a given volume without telling
 * the audio controller.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System.Collections;

public class RadialSlider : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler, IPointerDownHandler, IPointerUpHandler
{
    private bool isPointerDown;

    public Image knob;

    public float angleBottom = 30;
    public float angleTop = 300;
    public bool isSound;
    public bool isMusic;

    public float volume;

    public void OnPointerEnter(PointerEventData eventData)
    {
        StartCoroutine("TrackPointer");
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        StopCoroutine("TrackPointer");
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        isPointerDown = true;
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        isPointerDown = false;
    }

    IEnumerator TrackPointer()
    {
        GraphicRaycaster ray = GetComponentInParent<GraphicRaycaster>();
        StandaloneInputModule input = FindObjectOfType<StandaloneInputModule>();

        if (ray != null && input != null)
        {
            while (Application.isPlaying)
            {
                if (isPointerDown)
                {
                    Vector2 localPos;
                    RectTransformUtility.ScreenPointToLocalPointInRectangle(transform as RectTransform, Input.mousePosition, ray.eventCamera, out localPos);

                    // Atan2 of (-y, x) in degrees lies in -180..180; adding 180 and dividing by
                    // 360 gives 0..1. E.g. a point straight below center gives 90 + 180 = 270
                    // degrees, so the volume is (270 - 30) / 270, about 0.89.
                    float angle = (((Mathf.Atan2(-localPos.y, localPos.x) * 180 / Mathf.PI) + 180) / 360);

                    float rotation = angle * 360f;

                    float newVol = Mathf.Clamp((rotation - angleBottom) / (angleTop - angleBottom), 0, 1);

                    // A reading more than 0.15 away from the current volume is dropped, so the
                    // knob only follows a drag that stays near its present position and cannot
                    // leap across the range.
                    if (Mathf.Abs(newVol - volume) < 0.15f)
                    {
                        RectTransform rect = knob.rectTransform;
                        // The knob angle is clamped to the same range as the volume, so it stops
                        // at either end instead of following the pointer into the gap.
                        rect.rotation = Quaternion.Euler(0, 0, -Mathf.Clamp(rotation, angleBottom, angleTop));
                        volume = newVol;

                        if (isMusic)
                        {
                            AudioController.Instance.ChangeMusicVolume(volume, false);
                        }
                        if (isSound)
                        {
                            AudioController.Instance.ChangeSoundVolume(volume, false);
                        }
                    }
                }

                yield return 0;
            }
        }
        else
        {
            Debug.LogWarning("Could not find GraphicRaycaster and/or StandaloneInputModule");
        }
    }

    public void SetPositionFromVolume(float setVolume)
    {
        // Inverse of the drag mapping: with the defaults, 0.5 gives 30 + 270 * 0.5 = 165 degrees.
        float rotval = angleBottom + (angleTop - angleBottom) * setVolume;

        RectTransform rect = knob.rectTransform;
        rect.rotation = Quaternion.Euler(0, 0, -rotval);
        volume = setVolume;
    }
}
