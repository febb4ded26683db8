/*
 * On Start, sets an Animator's speed to _setSpeed. If no Animator is assigned it takes the one on
 * the same object, and it does nothing when there is none.
 */
using UnityEngine;

public class AnimatorStartSpeedMod : MonoBehaviour
{
    [SerializeField]
    private Animator _animator;
    [SerializeField]
    private float _setSpeed = 1;

    void Start()
    {
        if (_animator == null)
        {
            _animator = GetComponent<Animator>();
        }

        if (_animator == null)
            return;
        _animator.speed = _setSpeed;
    }
}
