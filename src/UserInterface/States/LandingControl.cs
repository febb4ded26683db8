/*
 * Handles the landing screen's UI. Its button handlers open the options, achievement, daily
 * sign-in and debug popups, switch to the restaurant state, or swap the nav bar buttons. On start
 * it does four things. It schedules an event progress check after 1.5 seconds unless the chapter
 * intro is due, then checks whether to ask for a rating, shows the nav bar and shows
 * announcements.
 */
using SocialModule;
using LANTAVAN.EventSystem;
using LANTAVAN.Server;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Events;
using UserInterface.System;
using BraleTix;
using BraleTix.Net;

using System.Collections;

namespace UserInterface.States
{
    public class LandingControl : UiControl
    {
        [SerializeField]
        private Transform _contentParent;

        [SerializeField]
        private LandingPanel _panelPrefab;

        [SerializeField]
        private ScrollRect _scroller;

        [SerializeField]
        private Animator _restaurantButtonAnim;

        [SerializeField]
        private GameObject _endingPanelPrefab;

        [SerializeField]
        private GameObject _putAwayButton;

        [SerializeField]
        private GameObject _packUpButton;

        public void TapOptions()
        {
            // Passing false matches the other calls that spawn popups without the default flag.
            PopupMachine.Spawn(new Popups.OptionsPopup(), false);
        }

        public void TapAchievement()
        {
            PopupMachine.Spawn(new AchievementPopup());
        }

        public void TapDailySignin()
        {
            PopupMachine.Spawn(new DailySigninPopup());
        }

   

        public void ButtonRestaurant()
        {
            StateMachine.LoadNewState(new RestaurantState());
        }

        private void Start()
        {
            int panelNextId = Mediators.ProgressionMediator.GetCompletedRegions() + 1;

            int amount = ChapterMediator.GetChapterAmount();
            if (ChapterMediator.ShowChapterIntro == false)
            {
                // The delayed event check is skipped while the chapter intro is due.
                StartCoroutine(DelayEventCheck());
            }
           
            RateRequestPopup.CheckRatePopup(false);
            ShowNavBar();
            AnnounceAssistant.ShowAnnounce();
        }

        public void TapPackUp()
        {
            HideNavbar();
        }

        public void TapPutAway()
        {
            ShowNavBar();
        }

        private void ShowNavBar()
        {
            // Exactly one of the pack-up and put-away buttons is shown at a time; ShowNavBar shows
            // pack-up and HideNavbar shows put-away.
            _packUpButton.SetActive(true);
            _putAwayButton.SetActive(false);
        }

        private void HideNavbar()
        {
            _packUpButton.SetActive(false);
            _putAwayButton.SetActive(true);
        }

        public void OpenDebugPopup()
        {
            Popups.GameDebugPopup.SpawnSelf();
        }

        public void OpenTestPopup()
        {
            // Only the confirm button carries an action, which opens the debug popup.
            PopupMachine.Spawn(new GenericPopup("Hey", "Wanna open the debug panel?", CloseTrigger.HandleSelf)
                .AddButton("Nooooo", ButtonStyle.Reject)
                .AddButton("Yea Okay", ButtonStyle.Confirm, OpenDebugPopup)
                .HideCloseButton(), false);
        }

        public void JiggleRestaurant(bool jiggle = true)
        {
            // Sets the animator's Jiggle flag; pass false to stop the jiggle.
            _restaurantButtonAnim.SetBool("Jiggle", jiggle);
        }

        private IEnumerator DelayEventCheck()
        {
            yield return new WaitForSeconds(1.5f);

            EventMediator.CheckEventProgress();
        }
    }
}
