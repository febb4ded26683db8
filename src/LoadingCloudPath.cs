/*
 * Scrolls a loading-screen shape to the left at a steady speed and wraps it back to the right edge
 * once it passes the left limit.
 */
using UnityEngine;

public class LoadingCloudPath : MonoBehaviour
{
    [SerializeField]
    private Transform _form;

    [SerializeField]
    private float _left;

    [SerializeField]
    private float _right;

    [SerializeField]
    private float _speed;

    void Update()
    {
        // Moves _speed local units per second; with _left -10, _right 10 and speed 2, one crossing
        // takes 10 seconds.
        _form.localPosition += new Vector3(-_speed * Time.deltaTime, 0, 0);

        if (_form.localPosition.x < _left)
        {
            // Wrapping snaps to _right and drops any overshoot past _left; y and z are kept.
            _form.localPosition = new Vector3(_right, _form.localPosition.y, _form.localPosition.z);
        }
    }
}
