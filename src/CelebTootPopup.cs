/*
 * Carries the data for the celebrity requirements popup, which loads "Ui_CelebToots". It holds the
 * celebrity id plus the seen and unseen requirement lists. The second constructor also sets
 * UnveilPopup and the index in the seen list whose tick should be animated. CelebTootsControl
 * reads all of these when it builds its panels.
 */
using System.Collections.Generic;
using UnityEngine;
using UserInterface.System;

public class CelebTootPopup : Popup
{
    /// <summary>
    /// for the seen toots, can instantiate them as ticked off
    /// </summary>
    public CelebTootPopup(int celeb, List<CelebrityRequirement> seen, List<CelebrityRequirement> unseen)
    {
        SeenReq = seen;
        UnseenReq = unseen;
        CelebId = celeb;
    }

    public CelebTootPopup(int celeb, List<CelebrityRequirement> seen,
        List<CelebrityRequirement> unseen, int requirementUnveiled)
    {
        SeenReq = seen;
        UnseenReq = unseen;
        CelebId = celeb;
        // An index into the seen list; CelebTootsControl compares it with each seen entry's
        // position.
        toUnveil = requirementUnveiled;
        UnveilPopup = true;
    }

    protected override string UiToLoad
    {
        get { return "Ui_CelebToots"; }
    }

    public List<CelebrityRequirement> SeenReq { get; private set; }

    public List<CelebrityRequirement> UnseenReq { get; private set; }

    public int CelebId { get; private set; }

    public bool UnveilPopup;
    public int toUnveil;
}
