using UnityEngine;

/// <summary>
/// Puts a patron prefab together: one variant of its head and of its body is shown at random.
/// BuildPatronHead shows the head alone (the toot avatar); BuildPatron the whole seated patron.
/// </summary>
public class PatronBuilder : MonoBehaviour
{
	[SerializeField] private GameObject[] _heads;
	[SerializeField] private GameObject[] _bodies;

	public void BuildPatronHead()
	{
		ShowOne(_heads);
		ShowOne(_bodies, false);
	}

	public void BuildPatron()
	{
		ShowOne(_heads);
		ShowOne(_bodies);
	}

	/// <summary>
	/// Shows one random entry of the group and hides the rest; show false hides them all.
	/// </summary>
	private static void ShowOne(GameObject[] group, bool show = true)
	{
		if (group == null || group.Length == 0)
		{
			return;
		}
		int chosen = show ? Random.Range(0, group.Length) : -1;
		for (int i = 0; i < group.Length; i++)
		{
			if (group[i] != null)
			{
				group[i].SetActive(i == chosen);
			}
		}
	}
}
