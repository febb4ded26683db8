/*
 * Shows one feed message with a patron head, plays the in and out animations, then destroys
 * itself. Hint and post-visit celebrity messages show a celebrity head and set the static Freeze
 * flag; the message stays until Tapped or SetFreeze clears it. Other messages show a random patron
 * head and leave after eight seconds. Display first waits for any active popup to close.
 * Destruction also clears the handler's current feed object.
 */
using UnityEngine;
using System.Collections;
using LANTAVAN.AssetLibrary;
using UnityEngine.UI;
using LANTAVAN.Localization;
using UserInterface.System;
using UserInterface.States;
using UserInterface.Popups;
using System;

public class TooterFeedPopUp : MonoBehaviour 
{
    public Animator animator;
    public Text messageText;
    public Text genericMessageText;

    private Coroutine _animateCoroutine;

    public AnimationClip dootInAnimation;
    public AnimationClip dootOutAnimation;

    public Transform patronHeadPosition;

    public Transform celebrityPatronHeadPosition;

    private FeedHandler _handler;

    public GameObject celebBackground;
    public GameObject normalBackground;

    public Button button;

    /// <summary>
    /// Static, so every instance shares one freeze state.
    /// </summary>
    public static bool Freeze = false;

    /// <summary>
    /// Highest patron prefab number; heads are picked from 0 up to this value.
    /// </summary>
    private int _patronMaxId = 5;

    public void TriggerFeedMessage( FeedMessage message , FeedHandler handler )
    {
        // A null message destroys this object at once, with no animation.
        if (message == null)
        {
            DestroyMessage();
            return;
        }

        _handler = handler;

        if (FeedMessageInformation.GetTootType(message.id) == FeedHandler.FeedType.Hint ||
			FeedMessageInformation.GetTootType(message.id) == FeedHandler.FeedType.PostVisitCeleb)
        {
            celebBackground.SetActive(true);
            normalBackground.SetActive(false);

            SpawnCelebrityPatronHead(message);
            Freeze = true;

            messageText.text = message.Message;

            AudioController.Instance.PlaySound("Toot", soundDelay: 0.2f); 
        }
        else
        {
            Freeze = false;

            AudioController.Instance.PlaySound("GenericToot", soundDelay: 0.2f); 
            genericMessageText.text = string.Format("{0} {1}", LocalizationMediator.Localize("tootHandle"), message.Message);

            SpawnPatronHead();
        }

        // Only hint messages can be tapped; post-visit celebrity messages freeze but stay
        // non-interactive.
        button.interactable = (FeedMessageInformation.GetTootType(message.id) == FeedHandler.FeedType.Hint);

        animator.SetTrigger("TootIn");

        _animateCoroutine = StartCoroutine( FeedMessageDisplay() );
    }

    private IEnumerator FeedMessageDisplay()
    {
        //Let the popup go off and create the ones you need to wait on
        while ( PopupMachine.IsPopupActive )
        {
            yield return null;
        }

        //Celebrity tooters have to go away from the perspective the player tapped the message
        if( Freeze )
        {
            while ( Freeze )
            {
                yield return null;
            }
        }
        else
        {
            // Non-celebrity messages stay eight seconds after popups have cleared.
            yield return new WaitForSeconds(8);
        }

        animator.SetTrigger("TootOut");

        // Waits for the length of the out clip so the animation finishes before destruction.
        yield return new WaitForSeconds(dootOutAnimation.length);

        DestroyMessage();
    }

    public void DestroyMessage()
    {
        if (_animateCoroutine != null)
        {
            // Stops the display coroutine so that an early destroy does not play the out animation
            // afterward.
            StopCoroutine(_animateCoroutine);
        }

        if (_handler != null)
        {
            _handler.currentFeedObject = null;
        }

        Destroy(gameObject);
    }

    private void SpawnPatronHead()
    {
        GameObject patronObj = Instantiate(AssetLibraryAssistant.Load<GameObject>(ReturnRandomPatron()), Vector3.zero, Quaternion.identity) as GameObject;
        PatronBuilder patron = patronObj.GetComponent<PatronBuilder>();
        patron.BuildPatronHead();
        patronObj.transform.SetParent(patronHeadPosition, true);
        patronObj.transform.localScale = new Vector3(8, 8, 8);
        patronObj.transform.localPosition = new Vector3(29.5f, -64.9f, 0);
    }

    private void SpawnCelebrityPatronHead(FeedMessage message)
    {
        var celebrity = FeedMessageInformation.DetermineTweetOwnership(message.id);
        // Celebrity heads load by celebrity id; id 4 loads "Patron_Celebrity_4".
        string celebPrefab = "Patron_Celebrity_" + celebrity.id;

        GameObject patronObj = Instantiate(AssetLibraryAssistant.Load<GameObject>(celebPrefab), Vector3.zero, Quaternion.identity) as GameObject;
        PatronBuilder patron = patronObj.GetComponent<PatronBuilder>();
        patron.BuildPatronHead();
        patronObj.transform.SetParent(celebrityPatronHeadPosition, true);
        patronObj.transform.localScale = new Vector3(12, 12, 12);
        patronObj.transform.localPosition = new Vector3(48, -95, 0);
    }

    private string ReturnRandomPatron()
    {
        // Even chance of a male or female head; integer Random.Range excludes its maximum, so
        // numbers run from 0 to _patronMaxId, for example "Patron_F_5".
        if (UnityEngine.Random.Range(0, 100) < 50)
        {
            return "Patron_M_" + UnityEngine.Random.Range(0, _patronMaxId + 1);
        }
        return "Patron_F_" + UnityEngine.Random.Range(0, _patronMaxId + 1);
    }

    public void SetFreeze(bool freeze = false)
    {
        Freeze = freeze;
    }

    public void Tapped()
    {
		var newState = new RestaurantState ();
		newState.InstantLoadCelebs = true;
		StateMachine.LoadNewState (newState);
        // Clearing Freeze lets a waiting display coroutine go on to the out animation.
        Freeze = false;
		AnalyticsMediator.FireEvent( "Celebrity:TappedToot" );
    }
}
