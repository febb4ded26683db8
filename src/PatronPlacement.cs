using System.Collections.Generic;
using LANTAVAN.AssetLibrary;
using UnityEngine;
using UserInterface.States;

/// <summary>
/// Seats patrons at the restaurant's tables. Tables register their two seats as they are built;
/// one patron sits per restaurant level, up to the number of seats, and a visiting celebrity takes
/// the first seat of the player's own restaurant. Lives on the restaurant object beside
/// RestaurantBuilder.
/// </summary>
public class PatronPlacement : MonoBehaviour
{
	public static PatronPlacement Instance;

	/// <summary>
	/// Patron_M_0..5 and Patron_F_0..5, as TooterFeedPopUp uses them.
	/// </summary>
	private const int PatronVariants = 6;

	private readonly List<Transform> _seats = new List<Transform>();
	private readonly List<GameObject> _patrons = new List<GameObject>();

	private void Awake()
	{
		Instance = this;
	}

	private void OnDestroy()
	{
		if (Instance == this)
		{
			Instance = null;
		}
	}

	/// <summary>
	/// Forgets every seat before the tables are rebuilt, and removes the patrons sitting there.
	/// </summary>
	public void ClearTransforms()
	{
		RemovePatrons();
		_seats.Clear();
	}

	public void AddPatronPosition(Transform seat, RestaurantComponentExtras owner)
	{
		if (seat == null || _seats.Contains(seat))
		{
			return;
		}
		_seats.Add(seat);
	}

	/// <summary>
	/// Seats or removes patrons until there is one per restaurant level, filling seats in the
	/// order the tables registered them.
	/// </summary>
	public void AdjustPatronList()
	{
		_seats.RemoveAll(s => s == null);
		_patrons.RemoveAll(p => p == null);

		int wanted = Mathf.Min(_seats.Count, PatronQueue.Level);
		while (_patrons.Count > wanted)
		{
			Destroy(_patrons[_patrons.Count - 1]);
			_patrons.RemoveAt(_patrons.Count - 1);
		}
		while (_patrons.Count < wanted)
		{
			GameObject patron = SpawnPatron(_patrons.Count == 0 ? CelebrityPatronName() : null, _seats[_patrons.Count]);
			if (patron == null)
			{
				break;
			}
			_patrons.Add(patron);
		}
	}

	/// <summary>
	/// Seats everyone again, e.g. after a celebrity is unlocked.
	/// </summary>
	public void RefreshPatrons()
	{
		RemovePatrons();
		AdjustPatronList();
	}

	private void RemovePatrons()
	{
		for (int i = 0; i < _patrons.Count; i++)
		{
			if (_patrons[i] != null)
			{
				Destroy(_patrons[i]);
			}
		}
		_patrons.Clear();
	}

	/// <summary>
	/// The visiting celebrity's prefab, or null when nobody visits or a friend's restaurant is shown.
	/// </summary>
	private static string CelebrityPatronName()
	{
		RestaurantState state = UserInterface.System.StateMachine.State as RestaurantState;
		if (CelebrityHandler.VisitingCelebrity == null || (state != null && state.IsViewingFriend))
		{
			return null;
		}
		return "Patron_Celebrity_" + CelebrityHandler.VisitingCelebrity.chosenCelebrity.id;
	}

	private GameObject SpawnPatron(string prefabName, Transform seat)
	{
		if (prefabName == null)
		{
			prefabName = (Random.Range(0, 2) == 0 ? "Patron_M_" : "Patron_F_") + Random.Range(0, PatronVariants);
		}
		if (!AssetLibraryAssistant.AssetExists(prefabName))
		{
			Debug.LogWarning("PatronPlacement - missing patron " + prefabName);
			return null;
		}

		GameObject patron = Instantiate(AssetLibraryAssistant.Load<GameObject>(prefabName));
		patron.transform.SetParent(seat, false);
		patron.transform.localPosition = Vector3.zero;
		PatronBuilder builder = patron.GetComponent<PatronBuilder>();
		if (builder != null)
		{
			builder.BuildPatron();
		}
		return patron;
	}
}
