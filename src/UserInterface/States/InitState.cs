/*
 * Runs the game's startup state: it checks reachability, loads config and checks the version, then
 * brings up online services one after another while a loading bar shows their progress. BeginState
 * first resets the InitControl counter and starts its loading coroutine, then waits for
 * reachability before PreInit. Each startup step reports through FinishLoad, which raises the
 * counter that InitControl polls. InitControl, not this class, changes to the title state once the
 * counter reaches INITS_START. Purchasing, run after the product check, wires store purchases to
 * receipts, saves and analytics.
 */
#region Using Statements

using System;
using System.Collections.Generic;
using Mediators.Tutorial;
using UnityEngine;
using UserInterface.Popups;
using UserInterface.System;
using Mediators;
using LANTAVAN.Server;
using LANTAVAN.Server.Core.LocalData;
using Purchasing;
using SocialModule;
using BraleTix.Net;
using LANTAVAN.Utilities;

#endregion

namespace UserInterface.States
{
    /// <summary>
    /// The initialization/login state for the game.
    /// </summary>
    /// <remarks>
    /// At some point login will likely not be required, thus this will become
    /// nothing more than an automatic init state.
    /// </remarks>
    public class InitState : UiState
    {
        #region Constants

        public override string SceneToLoad
        {
            get { return "Menu"; }
        }

        protected override string UiToLoad
        {
            get { return "Ui_Init"; }
        }

        protected override string SoundPackageToLoad
        {
            // No sound package is loaded for this state.
            get { return null; }
        }
        
        #endregion

        #region Overrides

        public override void BeginState()
        {
            base.BeginState();

            //We do a reachability init here before doing anything
            BeginInit();
            // BeginInit runs first so _initControl and its counter exist before any step can call
            // FinishLoad.
            Reachability.Init(PreInit);
        }
        #endregion

        #region Player Init
        private void PreInit()
        {
            FileValidater.ValidateAll();
            AnalyticsMediator.Init();
            // The language is set here, before any server call.
            LanguageGlobal.Change("Chinese(Simplified)");
            // Config and the version check are only tried when the network is reachable; offline
            // starts go straight to the service chain.
            if (Reachability.IsReachable(false))
            {
                //需要知道版本信息
                ConfigAssistant.RetrieveConfig((ServerResult retrieveResult) =>
                {
                    // A config failure is only logged, and the version check still runs.
                    if (!retrieveResult.isSuccessful)
                    {
                        Debug.LogWarning(string.Format("InitState - Failed to retrieve config, {0} : {1}", retrieveResult.statusCode, retrieveResult.error));
                    }

                    // When the version check returns true, only the loading bar is hidden and the
                    // service chain never starts, so the counter stays below INITS_START and the
                    // screen does not move on.
                    if (VersionCheckPopup.VersionCheck(true))
                    {
                        _initControl.DisableLoadingBar();
                    }
                    else
                    {
                        Initialize();
                    }
                });
                
            }
            else
            {
                Initialize();
            }
        }

        /// <summary>
        /// The steps run one after another, each starting in the previous one's callback. Each step
        /// calls FinishLoad once whether it succeeds or not, and game services call it twice,
        /// making up the eight in INITS_START.
        /// </summary>
        private void Initialize()
        {
            // The store is set up before login, ahead of any step that touches purchases.
            Store.Init(new PurchaseContract());
            UserLogin(delegate
            {
                ProductAssistantCheck(delegate
                {
                    EventAssistantInit(delegate
                    {
                        SocialMediatorInitialize(delegate
                        {
                            LoadSignAwards(delegate
                            {
                                LoadAnnounces(delegate
                                {
                                    GameServiceInitialize(FinishedInitialization);
                                });
                            });
                        });
                    });
                });
            });
        }

        #endregion

        #region Init Functions

        /// <summary>
        /// Passes through to InitControl so timed steps also move the loading bar while they run.
        /// </summary>
        private void AsyncWithTimeout<T>(Action<Action<T>> toCall, Action<bool, T> callback, int timeout)
        {
            _initControl.AsyncWithTimeout<T>(toCall, callback, timeout);
        }

        private void UserLogin(Action finalCallback)
        {
            UserAssistant.Login(delegate(ServerResult loginResult)
            {
                if (!loginResult.isSuccessful)
                {
                    Debug.LogWarning(string.Format("InitState : Login() - Login failed, {0} : {1}", loginResult.statusCode, loginResult.error));
                    // This equality test against the timeout constant picks out timeouts from
                    // other failures, so only they send the analytics event.
                    if(loginResult == Constants.TIME_OUT_RESULT)
                    {
                        AnalyticsMediator.FireEvent("Initialization:UserLogin:TimedOut");
                    }
                }

                // The step is counted before the local achievement table is loaded and the chain
                // continues, even when login failed.
                FinishLoad();

                AchievementAssistant.LoadLocalCSV();

                if (finalCallback != null)
                {
                    finalCallback();
                }
            });
        }

        private void ProductAssistantCheck(Action finalCallback)
        {
            ProductAssistant.CheckForUpdates(delegate(ServerResult<bool> productResult)
            {
                if (!productResult.isSuccessful)
                {
                    Debug.LogWarning(string.Format("InitState : ProductAssistantCheck() - Product Update failed, {0} : {1}", productResult.statusCode, productResult.error));
                    // Timeouts here are detected by comparing status codes with the timeout
                    // constant.
                    if(productResult.statusCode == Constants.TIME_OUT_RESULT.statusCode)
                    {
                        AnalyticsMediator.FireEvent("Initialization:ProductAssistantCheck:TimedOut");
                    }
                }

                FinishLoad();

                // Purchase setup runs even when the product update failed, using whatever product
                // lists ProductAssistant already holds.
                Purchasing();

                if (finalCallback != null)
                {
                    finalCallback();
                }
            });
        }

        private void EventAssistantInit(Action finalCallback)
        {
            EventAssistant.Init(delegate(ServerResult eventResult)
            {
                // A no-connection result is not treated as a failure here, so offline starts log
                // no warning for events.
                if (!eventResult.isSuccessful && eventResult != Constants.NO_CONNECTION_RESULT)
                {
                    Debug.LogWarning(string.Format("InitState : EventAssistantCheck() - Event Update failed, {0} : {1}", eventResult.statusCode, eventResult.error));
                    if(eventResult == Constants.TIME_OUT_RESULT)
                    {
                        AnalyticsMediator.FireEvent("Initialization:EventAssistantInit:TimedOut");
                    }
                }

                FinishLoad();

                if (finalCallback != null)
                {
                    finalCallback();
                }
            });
        }

        private void SocialMediatorInitialize(Action finalCallback)
        {
            // The 10 is the timeout passed to Coroutiner; a timeout and a failure are handled
            // alike except for the timeout event.
            AsyncWithTimeout<Result>(SocialMediator.Init,
                delegate(bool timedOut, Result result)
                {
                    if(timedOut || !result.Succeeded)
                    {
                        Debug.LogWarning("InitState : SocialMediatorInitialize() - " + (timedOut ? 
                            "Timed out" : "Failed: " + result.error));
                        if (timedOut)
                        {
                            AnalyticsMediator.FireEvent("Initialization:SocialMediatorInitialize:TimedOut");
                        }
                    }

                    FinishLoad();

                    if(finalCallback != null)
                    {
                        finalCallback();
                    }
                }, 10);
        }

        private void GameServiceInitialize(Action finalCallback)
        {
            // GetInt returns 0 when the key is absent, so game services are tried until a timeout
            // sets the flag to 1.
            int notNow = PlayerPrefs.GetInt("IgnoreGameServiceLogin");
            // With the flag set, both game-service counts are added at once so the total still
            // reaches INITS_START.
            if(notNow == 1)
            {
                //Because we don't do another attempt, we finish these two
                FinishLoad();
                FinishLoad();

                if (finalCallback != null)
                {
                    finalCallback();
                }
                return;
            }

            // Init and login are the two counted halves: each path below adds exactly two counts
            // before the chain's final callback.
            AsyncWithTimeout<Result>(SocialMediator.GameService.Init,
                delegate (bool timedOut, Result result)
                {
                    if (timedOut || !result.Succeeded)
                    {
                        if (timedOut)
                        {
                            Debug.LogWarning("InitState : GameServiceInitialize() - Timed out");
                            // Only a timeout, not a plain failure, sets the flag that skips game
                            // services on later launches.
                            PlayerPrefs.SetInt("IgnoreGameServiceLogin", 1);
                            AnalyticsMediator.FireEvent("Initialization:GameServiceInit:TimedOut");
                        }

                        // A failed or timed-out init skips login and counts both halves here.
                        FinishLoad();
                        
                        FinishLoad();

                        if (finalCallback != null)
                        {
                            finalCallback();
                        }
                    }
                    else
                    {
                        // The init half is counted now; the login half is counted in the callback
                        // below.
                        FinishLoad();

                        AsyncWithTimeout<Result>(SocialMediator.GameService.Login,
                            delegate (bool loginTimedOut, Result loginResult)
                            {
                                // A login failure without a timeout is not logged and is counted
                                // like a success.
                                if (loginTimedOut)
                                {
                                    Debug.LogWarning("InitState : GameServiceLogin() - Timed out");
                                    PlayerPrefs.SetInt("IgnoreGameServiceLogin", 1);
                                    AnalyticsMediator.FireEvent("Initialization:GameServiceLogin:TimedOut");
                                }

                                // Counted on every login outcome, so the chain always reaches
                                // FinishedInitialization.
                                FinishLoad();

                                if (finalCallback != null)
                                {
                                    finalCallback();
                                }
                            },10);
                    }
                }, 10);
        }

        /// <summary>
        /// Failures are logged and the chain moves on either way.
        /// </summary>
        private void LoadSignAwards(Action finalCallback)
        {
            SignAwardsAssistant.LoadSignAwards(delegate(ServerResult signAwardsResult)
            {
                if (!signAwardsResult.isSuccessful)
                {
                    Debug.LogWarning(string.Format("InitState : LoadSignAwards() - Product Update failed, {0} : {1}", signAwardsResult.statusCode, signAwardsResult.error));
                }

                FinishLoad();

                if (finalCallback != null)
                {
                    finalCallback();
                }
            });
        }

        /// <summary>
        /// The last server step before game services; failure is logged and ignored.
        /// </summary>
        private void LoadAnnounces(Action finalCallback)
        {
            AnnounceAssistant.LoadAnnounces(delegate (ServerResult announceResult)
            {
                if (!announceResult.isSuccessful)
                {
                    Debug.LogWarning(string.Format("InitState : LoadAnnounces() - Product Update failed, {0} : {1}", announceResult.statusCode, announceResult.error));
                }

                FinishLoad();

                if (finalCallback != null)
                {
                    finalCallback();
                }
            });
        }

        /// <summary>
        /// Runs at the end of the chain; the screen change happens separately, through
        /// InitControl's counter.
        /// </summary>
        private void FinishedInitialization()
        {
            AnalyticsMediator.SetupDimensions();
            NetManager.Instance.StartNet();
            Debug.Log("Initialization Finished");
        }

        #endregion

        #region Purchase
        /// <summary>
        /// Fills the store's product list and hooks the purchase and user-update events, then
        /// starts the restaurant tier and chapter mediators.
        /// </summary>
        private void Purchasing()
        {
            List<ConsumableProductInfo> consumableInfo = ProductAssistant.ConsumableProductInfo.info;
            List<DurableProductInfo> durableInfo = ProductAssistant.DurableProductInfo.info;
            List<CompositeProductInfo> compositeInfo = ProductAssistant.CompositeProductInfo.info;
            List<RestaurantProductInfo> restaurantInfo = ProductAssistant.RestaurantProductInfo.info;
            // global:: is needed because inside this class the name Purchasing refers to this
            // method rather than the namespace.
            global::Purchasing.ProductList.Init(consumableInfo, durableInfo, compositeInfo, restaurantInfo );

            // Each call adds another handler; the handler records receipts, saves the user and
            // sends analytics for every completed purchase.
            Store.OnPurchaseComplete += delegate (PurchaseResult result, Receipt receipt)
            {
                // Premium-currency receipts are kept for any result except CantAfford.
                if (receipt.currency == Currency.Premium && result != PurchaseResult.CantAfford)
                {
                    WalletAssistant.AddVirtualReceipt(receipt.Compress());
                }

                // Fiat receipts are kept whatever the result, but only a success fires the
                // purchase event, forces a server save and updates the feed.
                if (receipt.currency == Currency.Fiat)
                {
                    WalletAssistant.AddFiatReceipt(receipt.Compress()); 
                    if (result == PurchaseResult.Succeeded)
                    {
                        AnalyticsMediator.FirePurchaseEvent(receipt.productId, string.Empty, receipt.storeReciept, receipt.signature, receipt.price, string.Empty, true);
                        UserAssistant.Save(forceServerSave: true, callback: null);

                        FeedHandler.Instance.UpdateTootPriorityInformation(decor: true);
                    }
                }
                else
                {
                    // A successful purchase in any other currency is saved without forcing a
                    // server save.
                    if (result == PurchaseResult.Succeeded)
                    {
                        UserAssistant.Save(forceServerSave: false, callback: null);
                    }
                }

                // A premium purchase the player can't afford gets its own error event; every other
                // case builds an event of currency, result and product id, such as
                // "Purchase:Fiat-Succeeded:" followed by the id.
                if (receipt.currency == Currency.Premium && result == PurchaseResult.CantAfford)
                {
                    AnalyticsMediator.FireEvent("Purchase:Error:Cant-Afford");
                }
                else
                {
                    AnalyticsMediator.FireEvent(string.Format("Purchase:{0}-{1}:{2}", receipt.currency, result, receipt.productId));
                }
            };

            // After each user update the bank is refreshed and tutorial state reset.
            UserAssistant.UserUpdatedEvent += Bank.Refresh;
            UserAssistant.UserUpdatedEvent += TutorialMediator.Reset;

            RestaurantTierMediator.Init();
            ChapterMediator.Init();
        }

        #endregion

        #region User Feedback
        /// <summary>
        /// The only writer of loadsFinished in this class; each startup step must call it the
        /// counted number of times or the loading screen never finishes.
        /// </summary>
        private void FinishLoad()
        {
            ++_initControl.loadsFinished;
        }

        #endregion

        #region Control

        /// <summary>
        /// The control is looked up once from the spawned UI and cached.
        /// </summary>
        private void FindControl()
        {
            if ( _initControl == null )
            {
                _initControl = SpawnedUi.GetComponent<InitControl>();
            }
        }

        private void BeginInit()
        {
            FindControl();
            // The total is set before the coroutine starts, so Load never compares against a stale
            // or zero total.
            _initControl.loadsInProgress = INITS_START;
            _initControl.loadsFinished = 0;
            _initControl.BeginLoad();
        }

        #endregion

        /// <summary>
        /// One step each for login, products, events, social, sign awards and announces, plus two
        /// for game services; the 8 must follow the number of FinishLoad calls.
        /// </summary>
        private const int INITS_START = 8;

        /// <summary>
        /// Shared by BeginInit, FinishLoad, AsyncWithTimeout and PreInit's version-check path; set
        /// in FindControl.
        /// </summary>
        private InitControl _initControl;
    }
}
