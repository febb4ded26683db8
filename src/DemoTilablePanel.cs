/*
 * Copies a person's first and last names into this panel's two text fields.
 */
using UnityEngine;
using UnityEngine.UI;

public class DemoTilablePanel : MonoBehaviour
{
	public Text firstName;
	public Text lastName;

	public void SetUp(Person person)
	{
		firstName.text = person.firstName;
		lastName.text = person.lastName;
	}

}
