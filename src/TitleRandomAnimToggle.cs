/*
 * A random-effect receiver that flips an Animator bool on each call. It uses the Animator on its
 * own object when none is assigned, and does nothing without one.
 */
using UnityEngine;

public class TitleRandomAnimToggle : TitleRandomReciever
{
    [SerializeField]
    private Animator _animator;
    [SerializeField]
    private string _boolTrigger = "Effect";

    void Start()
    {
        if(_animator == null)
        {
            _animator = GetComponent<Animator>();
        }
    }

    public override void RecieveEffect()
    {
        if(_animator == null)
        {
            return;
        }

        _animator.SetBool(_boolTrigger, !_animator.GetBool(_boolTrigger));
    }
}
