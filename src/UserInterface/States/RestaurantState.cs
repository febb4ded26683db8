/*
 * UI state for the restaurant scene. It is built either for a friend's restaurant from supplied
 * data and visit info, or for the player's own restaurant loaded through RestaurantStateAssistant.
 * It names the scene, the UI, the sound package and the celebrity wall to preload. Beginning the
 * state shows the currency bar and allows landscape once the restaurant tutorial checkpoint is
 * cleared. Ending the state turns landscape off again.
 */
using LANTAVAN.Server;
using UnityEngine;

namespace UserInterface.States
{
    /// <summary>
    /// Restaurant overview and navigation
    /// </summary> 
    public class RestaurantState : System.UiState
    {
        public RestaurantState(
                RestaurantBuilding.RestaurantData data, 
                RestaurantVisitControl.FriendVisitInformation visitInfo)
        {
            Restaurant = data;
            VisitInfo = visitInfo;
            
            IsViewingFriend = true;
        }

        public RestaurantState()
        {
            // VisitInfo keeps its default struct value for the player's own restaurant.
            Restaurant = RestaurantStateAssistant.Load();
            IsViewingFriend = false;
        }
        
        public override string SceneToLoad { get { return "Restaurant"; } }
        protected override string UiToLoad { get { return "Ui_Restaurant"; } }
        protected override string SoundPackageToLoad { get { return "SoundPackages/RestaurantSoundPackage"; } }

        protected override string[] GetPreloadResources()
        {
            return new[]
            {
                "Ui_CelebWall"
            };
        }

        public bool IsViewingFriend { get; private set; }
        
        public RestaurantBuilding.RestaurantData Restaurant { get; private set; }
        public RestaurantVisitControl.FriendVisitInformation VisitInfo { get; private set; }

        /// <summary>
        /// Read inside the InitState wrapper, so it must be set before base initialisation finishes
        /// to take effect.
        /// </summary>
        public bool InstantLoadCelebs { get; set; }

        public override void BeginState()
        {
            base.BeginState();

            Overlays.CurrencyBar.Instance.Show(true);

            if(Mediators.Tutorial.TutorialMediator.CheckPointsCleared.Contains("restaurant"))
                ScreenRotation.AllowLandscape = true;
            
            AnalyticsMediator.FireEvent("States:RestaurantState");
        }

        public override void EndState()
        {
            base.EndState();

            ScreenRotation.AllowLandscape = false;
        }
        
        public override void InitState(global::System.Action callback)
        {
            // The wrapper runs after base initialisation. With InstantLoadCelebs, the callback
            // goes to CelebWallPopup; otherwise it is invoked directly if present.
            base.InitState(delegate
            {
                if(InstantLoadCelebs)
                {
                    System.PopupMachine.Spawn(new CelebWallPopup(callback), true);
                }
                else if(callback != null)
                {
                    callback();
                }
            });
        }

        public override void Escape()
        {
            base.Escape();

            // Escape also triggers the control's back button when a RestaurantControl is present.
            RestaurantControl control = GetControl<RestaurantControl>();
            if(control != null)
            {
                control.ButtonBack();
            }
        }
    }
}
