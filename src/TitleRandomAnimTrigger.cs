/*
 * A random-effect receiver that fires an Animator trigger on each call. It falls back to the
 * Animator on its own object, and does nothing without one.
 */
using UnityEngine;

public class TitleRandomAnimTrigger : TitleRandomReciever
{
    [SerializeField]
    private Animator _animator;
    [SerializeField]
    private string _trigger = "Effect";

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

        _animator.SetTrigger(_trigger);
    }
}
