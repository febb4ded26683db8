/*
 * Holds one friend entry: position, name, score, id and a current-user flag.
 */
using UnityEngine;

public struct FriendPanelData
{
  public int position;
  public string name;
  public int score;
  public string id;
  public bool isUser;
}
