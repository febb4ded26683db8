/*
 * Puts a wall on the border between two board cells. With h set, the wall sits between slot (x, y)
 * and its top neighbour at y+1; otherwise it sits between (x, y) and its right neighbour at x+1.
 * Each of the two slots records the wall on its facing side. If either slot is missing, the wall
 * object destroys itself, so Initialize must run after the field's slots exist.
 */
using UnityEngine;

public class Wall : MonoBehaviour
{

	public bool h;
	public GameObject vSprite;
	public GameObject hSprite;
	public int x = 4;
	public int y = 3;
	public float initScale = 0.67f;


    public void Initialize()
    {
        
        if(hSprite!=null)
            hSprite.SetActive(h);
        if(vSprite!=null)
            vSprite.SetActive(!h);
		transform.localScale = new Vector3(initScale, initScale, initScale);

		if (h)
		{
            if (FieldAssistant.main.field.GetSlot(x, y) && FieldAssistant.main.field.GetSlot(x, y + 1))
            {
                FieldAssistant.main.GetNearSlot(x, y, Side.Top).SetWall(Side.Bottom);
                FieldAssistant.main.GetSlot(x, y).SetWall(Side.Top);
            }
            else
            {
                Destroy(gameObject);
            }
		}

		if (!h)
		{
            if (FieldAssistant.main.field.GetSlot(x, y) && FieldAssistant.main.field.GetSlot(x + 1, y))
            {
                FieldAssistant.main.GetNearSlot(x, y, Side.Right).SetWall(Side.Left);
                FieldAssistant.main.GetSlot(x, y).SetWall(Side.Right);
            }
            else
            {
                Destroy(gameObject);
            }
		}
	}
}
