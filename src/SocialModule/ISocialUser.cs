/*
 * A social user's id, name and link, plus a settable avatar texture and network association.
 */
using UnityEngine;
using SocialModule.Network;

namespace SocialModule
{
  public interface ISocialUser
  {
    string Id { get; }
    string Name { get; }
    Texture2D Avatar { get; set; }
    string Link { get; }
    string NetworkAssociation { get; set; }
  }
}
