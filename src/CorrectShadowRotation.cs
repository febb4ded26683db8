/*
 * Each late frame rotates a fixed shadow offset by the negative of the target's z rotation, so the
 * shadow keeps the same screen direction while its element spins.
 */
using UnityEngine;
using UnityEngine.UI;

public class CorrectShadowRotation : MonoBehaviour
{
    [SerializeField]
    private Vector2 _baseShadowRotation;

    [SerializeField]
    private Shadow _targetShadow;

    [SerializeField]
    private Transform _targetTransform;
	
    //LateUpdate
    private void LateUpdate()
    {
        if (_targetShadow == null)
        {
            return;
        }

        if(_targetTransform == null)
        {
            _targetTransform = transform;
        }

        CorrectShadowVector(_targetTransform.localEulerAngles.z);
    }

    private void CorrectShadowVector(float degrees)
    {
        // Rotation by -degrees, e.g. base (2,-2) at 90 degrees becomes (-2,-2).
        float sine = Mathf.Sin(-degrees * Mathf.Deg2Rad);
        float cos = Mathf.Cos(-degrees * Mathf.Deg2Rad);

        _targetShadow.effectDistance = new Vector2(
            cos * _baseShadowRotation.x - sine * _baseShadowRotation.y,
            sine * _baseShadowRotation.x + cos * _baseShadowRotation.y);
    }
}
