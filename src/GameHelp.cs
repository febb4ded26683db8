/*
 * Drives the in-game help button, which opens a popup describing the current level's goal. Start
 * reads the level profile once and stores a type word and a sprite resource name; with no profile
 * it hides the button. Help builds the popup's title, header and description keys from the type
 * word and loads the sprite by resource name.
 */
using UnityEngine;
using UserInterface.Popups;
using UserInterface.System;

public class GameHelp : MonoBehaviour
{
    private string _type = string.Empty;
    private string _resourceName = string.Empty;
    
    void Start()
    {
        if(MatchMediator.CurrentProfile == null)
        {
            // Without a profile there is nothing to describe, so the button is hidden for the rest
            // of the level.
            Debug.Log("Couldn't find level profile, deactivating help button");
            gameObject.SetActive(false);
            return;
        }

        SetType(MatchMediator.CurrentProfile);
    }


    public void Help()
    {
        // The type word is spliced into the keys: for a jelly level the header is "infoJelly" and
        // the description "infoJellyDesc". The sprite is loaded from Resources on each tap.
        PopupMachine.Spawn(new GenericPopup("infoTitle", "info" + _type + "Desc", CloseTrigger.HandleSelf).AddHeader("info" + _type).AddImage(Resources.Load<Sprite>(_resourceName)), true);
    }

    private void SetType(LevelProfile profile)
    {
        // The level's target wins: when it matches a case, the method returns and the limitation
        // is never looked at.
        switch (profile.target)
        {
            case FieldTarget.Jelly:
                _type = "Jelly";
                _resourceName = "HOil";
                return;
            case FieldTarget.SugarDrop:
                _type = "Drop";
                _resourceName = "HDrop";
                return;
            case FieldTarget.Color:
                _type = "Collect";
                _resourceName = "HCollect";
                return;
            case FieldTarget.Block:
                _type = "Block";
                _resourceName = "HDestroy";
                return;
            case FieldTarget.BombFire:
                _type = "Bomb";
                // The bomb goal shows the same image as the colour-collect goal.
                _resourceName = "HCollect";
                return;
        }

        // Only levels whose target matched no case fall through to describe the moves or time
        // limit; if neither matches, both fields keep their empty starting values.
        switch (profile.limitation)
        {
            case Limitation.Moves:
                _type = "Moves";
                _resourceName = "HMoves";
                break;
            case Limitation.Time:
                _type = "Time";
                _resourceName = "HTimer";
                break;
            default:
                break;
        }
    }
}
