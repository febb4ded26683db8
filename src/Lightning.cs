/*
 * A pooled lightning flash between two points (a wild bomb and each chip it takes). It sits at the
 * midpoint, faces along the line and goes back to its pool after a short moment.
 */
using System.Collections;
using UnityEngine;

public class Lightning : PoolableMonoBehaviour
{
    [SerializeField]
    private float _lifeTime = 0.3f;

    public override void Begin()
    {
        base.Begin();
        gameObject.SetActive(true);
    }

    public void Strike(Vector3 from, Vector3 to)
    {
        transform.position = (from + to) * 0.5f;
        Vector3 d = to - from;
        transform.rotation = Quaternion.Euler(0f, 0f, Mathf.Atan2(d.y, d.x) * Mathf.Rad2Deg);
        StartCoroutine(Fade());
    }

    private IEnumerator Fade()
    {
        yield return new WaitForSeconds(_lifeTime);
        Return();
    }
}
