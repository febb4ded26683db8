namespace LANTAVAN.Server
{
    using Parse;
    using LANTAVAN.Server.Core.ServerData;
    using UnityEngine;
    using UserInterface.System;

    /// <summary>
    /// Class that initializes Parse, responsible for setting up pertinent information for Parse to spin up.
    /// </summary>
    public class ServerInitialization : MonoBehaviour
    {
        /// <summary>
        /// Called when the instance is active
        /// </summary>
        private void Awake()
        {
            // Don't let this object be killed
            DontDestroyOnLoad(this);

            // Reference Parse
            ParseInitializeBehaviour parseReference = GetComponent<ParseInitializeBehaviour>();

            // Establish application and server URL
            parseReference.applicationID = "YOUR_PARSE_APPLICATION_ID";
            // Both values must be set before ParseInitializeBehaviour starts up, which is why they
            // are assigned here in Awake.
            parseReference.serverURL = "http://backend.example/parse/";

            // Subclasses
            ParseObject.RegisterSubclass<User>();
            ParseObject.RegisterSubclass<GameState>();
            ParseObject.RegisterSubclass<Wallet>();
            ParseObject.RegisterSubclass<Support>();
            ParseObject.RegisterSubclass<Messages>();
            ParseObject.RegisterSubclass<UserInfo>();
            ParseObject.RegisterSubclass<ServerAchievement>();
            ParseObject.RegisterSubclass<ConsumableProductInfo>();
            ParseObject.RegisterSubclass<DurableProductInfo>();
            ParseObject.RegisterSubclass<CompositeProductInfo>();
            ParseObject.RegisterSubclass<RestaurantProductInfo>();
            ParseObject.RegisterSubclass<AssetMetaData>();
            ParseObject.RegisterSubclass<EventMetaData>();
            ParseObject.RegisterSubclass<GLogReg>();
            ParseObject.RegisterSubclass<GLogActive>();
            ParseObject.RegisterSubclass<GLogCharacterLogin>();
            ParseObject.RegisterSubclass<GLogCharacterLogout>();
            ParseObject.RegisterSubclass<SubmitQuestion>();
            ParseObject.RegisterSubclass<AnnounceServer>();
            ParseObject.RegisterSubclass<SignAwardsServer>();

            // Hook onto states ending
            StateMachine.OnStateEnding += OnStateEnd;

            // Initialize the threadmanager
            ThreadManager.Init();
        }

        /// <summary>
        /// Responsible for serialization when state changes
        /// </summary>
        /// <param name="state">The state that is ending</param>
        private static void OnStateEnd(IState state)
        {
            // Saves only when a puzzle or restaurant state ends; leaving any other state writes
            // nothing.
            if (state is UserInterface.States.GameState || state is UserInterface.States.RestaurantState)
            {
                UserAssistant.Save();
            }
        }
    }
}
