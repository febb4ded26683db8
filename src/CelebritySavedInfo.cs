/*
 * Pairs a date with a chosen Celebrity and a puzzles-seen count, which defaults to zero when
 * omitted.
 */
using UnityEngine;

public class CelebritySavedInfo
{
	public System.DateTime date;
	public Celebrity chosenCelebrity;
	public int puzzlesSeen;

	public CelebritySavedInfo()
	{

	}

	public CelebritySavedInfo(System.DateTime targetDate, Celebrity celebrity, int seenAmnt = 0)
	{
		puzzlesSeen = seenAmnt;
		date = targetDate;
		chosenCelebrity = celebrity;
	}
}
