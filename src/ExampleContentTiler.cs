/*
 * Demonstrates ElementTiler with 36 generated Person rows. Start builds the pool, keeps each
 * panel's DemoTilablePanel and fills panel i with row i; after that the tiler calls UpdatePanel
 * for each recycled panel.
 */
using UnityEngine;

public class ExampleContentTiler : MonoBehaviour 
{

	public ElementTiler tiler;

	private DemoTilablePanel[] panels;
	private Person[] names = new Person[]{new Person("a"), new Person("b"),new Person("c"),new Person("d"),new Person("e"),new Person("f"),
											new Person("g"), new Person("h"),new Person("i"),new Person("j"),new Person("k"),new Person("l"),
											new Person("m"), new Person("n"),new Person("o"),new Person("p"),new Person("q"),new Person("r"),
											new Person("s"), new Person("t"),new Person("u"),new Person("v"),new Person("w"),new Person("x"),
											new Person("y"), new Person("z"),new Person("1"), new Person("2"),new Person("3"),new Person("4"),
											new Person("5"), new Person("6"),new Person("7"), new Person("8"),new Person("9"), new Person("10")};


	void Start()
	{
		// SetUp calls no ContentUpdater itself, so panels is assigned before any tiling refill.
		panels = GetPanelBehaviours(tiler.SetUp(names.Length, UpdatePanel));
		
		for (int i = 0; i < panels.Length; i++)
		{
			UpdatePanel(i, i);
		}
	}
	
	private DemoTilablePanel[] GetPanelBehaviours(GameObject[] panels)
	{
		DemoTilablePanel[] tilers = new DemoTilablePanel[panels.Length];
		
		for (int i = 0; i < panels.Length; i++)
		{
			tilers[i] = panels[i].GetComponent<DemoTilablePanel>();
		}
		
		return tilers;
	}
	
	/// <summary>
	/// panel indexes the pool array and content indexes names; both must be in range.
	/// </summary>
	public void UpdatePanel(int panel, int content)
	{
		panels[panel].SetUp(names[content]);
	}
}


public class Person
{

	public string firstName;
	public string lastName;
	
	/// <summary>
	/// With "a", the first name becomes a-a-a-a-a-a-a and the last name a^a^a^a^a^a.
	/// </summary>
	public Person(string name) 
	{
        firstName = string.Format("{0}-{0}-{0}-{0}-{0}-{0}-{0}", name);
        lastName = string.Format("{0}^{0}^{0}^{0}^{0}^{0}", name);
	}
}
