using System.Collections.Generic;
using LANTAVAN.Server;
using UnityEngine;
using Purchasing;
using JetBrains.Annotations;
using System;
using UserInterface;
using System.Security.Cryptography;
using System.Linq;
using UserInterface.System;

namespace Mediators.Tutorial {
    public class TutorialData {
        public const int UN_SPATULA = 7;
        public const int UN_FIREWORK = 8;
        public const int UN_POT = 9;
        public const int UN_MATCHBOX = 10;
        public const int UN_SWAP = 11;
        public const int UN_AIRDROP = 12;
        public const int UN_MULTI = 13;
        public const int UN_BLOWTORCH = 14;
        public static List <TutorialSet> LinearSets = new List <TutorialSet> (){
			new TutorialSet("intro", new List<TutorialStep>() {
				new TutorialStep()
				{
					GamePosition = GamePosition.Title,
					IsReady = delegate{return true;},
					action = delegate {
						#if UNITY_ANDROID
						GLUpgrade.gluInit();
						if(GLUpgrade.checkNetworkStatus() == 1)
						{
							GLUpgrade.SetGameId("YOUR_GAME_ID");
							GLUpgrade.SetChannelId("YOUR_CHANNEL_ID");
							GLUpgrade.SetDataSubmitUrl( "http://report.upgrade-service.example:8080/launchersubmit/eventInfoSubmit");
							GLUpgrade.SetVerCtrlUrl("https://patch.upgrade-service.example/apk_update/ver_ctrl.json");
							if (GLUpgrade.InitUpgrade("default") == 1)
							{
								GLUpgrade.startUpdate();
								UserInterface.System.PopupMachine.Spawn(new UserInterface.Popups.UpgradePopup(), true);
								return;
							}
						}
						#endif
                        if (SocialModule.SocialMediator.LoggedInToFenreNix())
                        {
                            return;
                        }

                        ShowTip(40, CloseTrigger.HandleSelf);
					}
				},
				new TutorialStep()
				{
					GamePosition = GamePosition.Landing,
					IsReady = delegate{return true;},
					action = delegate {
						ShowTip(0, CloseTrigger.NextTap, delegate() {
						LandingPanel panel =  UnityEngine.Object.FindObjectOfType<LandingPanel>();
						if (panel != null)
							panel.PlayFirstFlyIn();

							AudioController.Instance.PlaySound("FirstTimeSquareUnlocks");
						});
					}
				},

            }),
			new TutorialSet("level1", new List<TutorialStep>() {
				new TutorialStep()
				{
					GamePosition = GamePosition.GameStart,
					IsReady = delegate {
						return InLevel(0);
						},
					action = delegate {
						ControlAssistant.LockGameControl = true;
						ShowTip(1, CloseTrigger.NextMatch, lockGameOnEntry: false, lockGameOnExit: true);
						TutorialDarkener.Create("Level0A");
					}
				},
				new TutorialStep()
				{
					GamePosition = GamePosition.InGame,
					IsReady = delegate {
						return InLevel(0);
						},
					action = delegate {
						ControlAssistant.LockGameControl = true;
						ShowTip(2, CloseTrigger.NextMatch, lockGameOnEntry: false, lockGameOnExit: true);
						TutorialDarkener.Create("Level0B");
					}
				},
				new TutorialStep()
				{
					GamePosition = GamePosition.InGame,
					IsReady = delegate {
						return InLevel(0);
						},
					action = delegate {
						ShowTip(3, CloseTrigger.NextTap, lockGameOnEntry: true, lockGameOnExit: false);
					}
				},

			}, -1, () => { Bank.CreditCurrency(Currency.Standard, 100);}, ScreenPos.BottomCenter),
			new TutorialSet("level 2", new List<TutorialStep>() {
				new TutorialStep()
				{
					GamePosition = GamePosition.GameStart,
					IsReady = delegate {
						return InLevel(1);
						},
					action = delegate {
						ControlAssistant.LockGameControl = true;
						ShowTip(4, CloseTrigger.NextMatch, lockGameOnEntry: false, lockGameOnExit: true);
						TutorialDarkener.Create("Level1A");
					}
				},
				new TutorialStep()
				{
					GamePosition = GamePosition.InGame,
					IsReady = delegate {
						return InLevel(1);
						},
					action = delegate {
                        ControlAssistant.LockGameControl = true;
                        ShowTip(5, CloseTrigger.NextTap, lockGameOnEntry: true, lockGameOnExit: true, onRemove: delegate { CheckForStep(GamePosition.InGame); });
						TutorialDarkener.Create("Level1B");
					}
				},
				new TutorialStep()
				{
					GamePosition = GamePosition.InGame,
					IsReady = delegate {
						return InLevel(1);
						},
					action = delegate {
						ControlAssistant.LockGameControl = true;
						ShowTip(6, CloseTrigger.NextMatch, lockGameOnEntry: false, lockGameOnExit: true);
						TutorialDarkener.Create("Level1C");
					}
				},
				new TutorialStep()
				{
					GamePosition = GamePosition.InGame,
					IsReady = delegate {
						return InLevel(1);
						},
					action = delegate {
						ShowTip(7, CloseTrigger.NextTap, lockGameOnEntry: true, lockGameOnExit: false);
					}
				},


			}, 1, null, ScreenPos.BottomCenter),
			new TutorialSet("level4", new List<TutorialStep>() {
				new TutorialStep()
				{
					GamePosition = GamePosition.GameStart,
					IsReady = delegate {
						return InLevel(3);
						},
					action = delegate {
						ControlAssistant.LockGameControl = true;
						ShowTip(19, CloseTrigger.NextMatch, lockGameOnEntry: false, lockGameOnExit: false);
						TutorialDarkener.Create("Level3A");
					}
				},
			}, 3, null, ScreenPos.BottomCenter),
			new TutorialSet("level5", new List<TutorialStep>() {
				new TutorialStep()
				{
					GamePosition = GamePosition.GameStart,
					IsReady = delegate {
						return InLevel(4);
						},
					action = delegate {
						UserInterface.States.GameControl.SetBoostersInteractable(false);
						ControlAssistant.LockGameControl = true;
						ShowTip(20, CloseTrigger.NextMatch, lockGameOnEntry: false, lockGameOnExit: true);
						TutorialDarkener.Create("Level4A");
					}
				},
				new TutorialStep()
				{
					GamePosition = GamePosition.InGame,
					IsReady = delegate {
						return InLevel(4);
						},
					action = delegate {
						ShowTip(21, CloseTrigger.NextMatch, lockGameOnEntry: false, lockGameOnExit: false);
						TutorialDarkener.Create("Level4B");
					}
				},
				new TutorialStep()
				{
					GamePosition = GamePosition.InGame,
					IsReady = delegate {
						return InLevel(4);
						},
					action = delegate {
						ShowTip(22, CloseTrigger.NextTap, lockGameOnEntry: false, lockGameOnExit: false, onRemove: delegate { UserInterface.States.GameControl.SetBoostersInteractable(true); });
					}
				},


			}, 4, null, ScreenPos.BottomCenter, onRemove: delegate { UserInterface.States.GameControl.SetBoostersInteractable(true); }),
			new TutorialSet("spatula", new List<TutorialStep>() {
				new TutorialStep()
				{
					GamePosition = GamePosition.GameStart,
					IsReady = delegate {
						return InLevel(5);
						},
					action = delegate {
						UserInterface.States.GameControl.SetBoostersInteractable(false);
						ControlAssistant.LockGameControl = true;
						ShowTip(23, CloseTrigger.NextTap, lockGameOnEntry: true, lockGameOnExit: true, onRemove: delegate { CheckForStep(GamePosition.InGame); });
						TutorialDarkener.Create("Level5A");
					}
				},
				new TutorialStep()
				{
					GamePosition = GamePosition.InGame,
					IsReady = delegate {
						return InLevel(5);
						},
					action = delegate {
						ControlAssistant.LockGameControl = false;
						ShowTip(24, CloseTrigger.NextMatch, lockGameOnEntry: false, lockGameOnExit: false, onRemove: delegate { UserInterface.States.GameControl.SetBoostersInteractable(true); });
						TutorialDarkener.Create("Level5B");
					}
				},


			}, 5),
				new TutorialSet("firework", new List<TutorialStep>() {
				new TutorialStep()
				{
					GamePosition = GamePosition.PostGame,
					IsReady = delegate {
						return InLevel(7);
						},
					action = delegate {
                        //purposefully empty.
					}
				}


			}, 7),
			new TutorialSet("pot", new List<TutorialStep>() {
				new TutorialStep()
				{
					GamePosition = GamePosition.PostGame,
					IsReady = delegate {
						return InLevel(UN_SWAP);
						},
					action = delegate {
                        //purposefully empty.
					}
				}
			}, UN_SWAP),
			new TutorialSet("matchbox", new List<TutorialStep>() {
				new TutorialStep()
				{
					GamePosition = GamePosition.PostGame,
					IsReady = delegate {
						return InLevel(UN_MULTI);
						},
					action = delegate {
                        //purposefully empty.
					}
				}
			}, UN_MULTI),
			new TutorialSet("swap", new List<TutorialStep>() {
				new TutorialStep()
				{
					GamePosition = GamePosition.PostGame,
					IsReady = delegate {
						return InLevel(17);
						},
					action = delegate {
                        //purposefully empty.
					}
				}
			}, 17),
			new TutorialSet("airdrop", new List<TutorialStep>() {
				new TutorialStep()
				{
					GamePosition = GamePosition.PostGame,
					IsReady = delegate {
						return InLevel(21);
						},
					action = delegate {
                        //purposefully empty.
					}
				}
			}, 21),
      new TutorialSet("level30", new List<TutorialStep>() {
            new TutorialStep()
            {
                GamePosition = GamePosition.GameStart,
                IsReady = delegate {
                    return InLevel(29);
                    },
                action = delegate {
                    UserInterface.System.PopupMachine.Spawn(new TipPopup(31, CloseTrigger.NextTap));
                }
            },
            new TutorialStep()
            {
                GamePosition = GamePosition.SpecialDropped,
                IsReady = delegate {
                    return InLevel(29);
                    },
                action = delegate {
                    UserInterface.System.PopupMachine.Spawn(new TipPopup(32, CloseTrigger.ShortDelay));
                }
          },
           new TutorialStep()
           {
            GamePosition = GamePosition.SpecialDropped,
                IsReady = delegate {
                    return InLevel(29) && !(MatchMediator.DroppablesRemaining() > 3);
                    },
                action = delegate {
                    UserInterface.System.PopupMachine.Spawn(new TipPopup(33, CloseTrigger.ShortDelay));
                }
           }

            }, 29),

            new TutorialSet("multi", new List<TutorialStep>() {
                new TutorialStep()
                {
                    GamePosition = GamePosition.PostGame,
                    IsReady = delegate {
                        return InLevel(32);
                        },
                    action = delegate {
                        //empty.
                    }
                }
            }, 32, null),
            new TutorialSet("blowtorch", new List<TutorialStep>() {
                new TutorialStep()
                {
                    GamePosition = GamePosition.PostGame,
                    IsReady = delegate {
                        return InLevel(35);
                        },
                    action = delegate {
                        //empty.
                    }
                }
            }, 35, null),
            new TutorialSet("burnerIntro", new List<TutorialStep>() {
                new TutorialStep()
                {
                    GamePosition = GamePosition.GameStart,
                    IsReady = delegate {
                        return InLevel(91);
                        },
                    action = delegate {
                        ControlAssistant.LockGameControl = true;
                        ShowTip(41, CloseTrigger.NextTap, lockGameOnEntry: true, lockGameOnExit: false, onRemove: TutorialDarkener.Remove);
                        TutorialDarkener.Create("Level92A");
                    }
                }
            }, 91, null),
            new TutorialSet("bombObjective", new List<TutorialStep>() {
                new TutorialStep()
                {
                    GamePosition = GamePosition.GameStart,
                    IsReady = delegate {
                        return InLevel(134);
                        },
                    action = delegate {
                        ShowTip(42, CloseTrigger.NextTap, lockGameOnEntry: true, lockGameOnExit: false);
                    }
                }
            }, 134, null),
    };


        public static List<TutorialSet> NonLinearSets = new List<TutorialSet>() {
            new TutorialSet("celebUnlock", new List<TutorialStep>()
            {
                new TutorialStep()
                {
                    GamePosition = GamePosition.Celeb,
                    IsReady = delegate { 
                        int celebsunlocked = CelebrityHandler.CelebsUnlocked.Count;
                        return celebsunlocked == 1 && CelebrityHandler.VisitingCelebrity != null && CelebrityHandler.VisitingCelebrity.chosenCelebrity != null && CelebrityHandler.VisitingCelebrity.chosenCelebrity.id == 0; },
                    action = delegate { ShowTip(36, CloseTrigger.NextTap, delegate { Coroutiner.WaitTimeThenAction(delegate { CheckForStep(GamePosition.Celeb); }, 0.4f); }, true); }
                },
                new TutorialStep()
                {
                    GamePosition = GamePosition.Celeb,
                    IsReady = delegate { return true; /*These ifs should functionally appear as 'else if' to the last step. Because CheckForStep will only consider the first matching step, we can trust that we can put a 'looser' IsReady second. We put it second because we need that condition to fire*/},
                    action = delegate { ShowTip(37, CloseTrigger.NextTap, delegate {  GlobalJiggleTrigger.StartJiggle("celebWallBack"); UserInterface.States.RestaurantControl.PulseBackButton();}, true); }
                }
            }),
            new TutorialSet("celebCamera", new List<TutorialStep>()
            {
                new TutorialStep()
                {
                    GamePosition = GamePosition.RestaurantFromCelebWall,
                    IsReady = delegate { return TutorialMediator.CheckPointsCleared.Contains("celeb"); },
                    action = delegate {ScreenRotation.AllowLandscape = false; ShowTip(39, CloseTrigger.HandleSelf, concurrent: true); }
                },
                new TutorialStep()
                {
                    GamePosition = GamePosition.RestaurantFromCelebPopup,
                    IsReady = delegate { return CelebrityHandler.VisitingCelebrity != null; },
                    action = delegate {ShowTip(38, CloseTrigger.HandleSelf, concurrent: true); }
                }
            }),
            new TutorialSet("horizontalCamera", new List<TutorialStep>()
            {
                new TutorialStep()
                {
                    GamePosition = GamePosition.Restaurant,
                    IsReady = delegate { return TutorialMediator.CheckPointsCleared.Contains("restaurant") && Screen.width > Screen.height; },
                    action = delegate { ShowTip(18, CloseTrigger.NextTap);}
                }
            }),
            new TutorialSet("spatulaTutTip", new List<TutorialStep>()
            {
                new TutorialStep()
                {
                    GamePosition = GamePosition.GameStart,
                    IsReady = delegate { return GameStateAssistant.IsNonLinTuteComplete(UN_SPATULA) && TutorialMediator.CheckPointsCleared.Contains("spatula"); },
                    action = delegate {if (GameStateAssistant.IsNonLinTuteComplete(UN_SWAP)) return; UserInterface.States.GameControl.ShowBoosterTutTip("boosterSpatulaDesc"); }
                }
            }),
            new TutorialSet("swapTutTip", new List<TutorialStep>()
            {
                new TutorialStep()
                {
                    GamePosition = GamePosition.GameStart,
                    IsReady = delegate { return GameStateAssistant.IsNonLinTuteComplete(UN_SWAP); },
                    action = delegate {if (GameStateAssistant.IsNonLinTuteComplete(UN_AIRDROP)) return; UserInterface.States.GameControl.ShowBoosterTutTip("boosterSwapDesc"); }
                }
            }),
            new TutorialSet("airdropTutTip", new List<TutorialStep>()
            {
                new TutorialStep()
                {
                    GamePosition = GamePosition.GameStart,
                    IsReady = delegate { return GameStateAssistant.IsNonLinTuteComplete(UN_AIRDROP); },
                    action = delegate {if (GameStateAssistant.IsNonLinTuteComplete(UN_BLOWTORCH)) return; UserInterface.States.GameControl.ShowBoosterTutTip("boosterAirdropDesc"); }
                }
            }),
            new TutorialSet("blowtorchTutTip", new List<TutorialStep>()
            {
                new TutorialStep()
                {
                    GamePosition = GamePosition.GameStart,
                    IsReady = delegate { return GameStateAssistant.IsNonLinTuteComplete(UN_BLOWTORCH); },
                    action = delegate {if (CompletedLevels() > 40) return; UserInterface.States.GameControl.ShowBoosterTutTip("boosterBlowtorchDesc"); }
                }
            }),
            new TutorialSet("spatulaUnlock", new List<TutorialStep>()
            {
                new TutorialStep()
                {
                    GamePosition = GamePosition.PostGame,
                    IsReady = delegate { return InOrAboveLevel(3); },
                    action = delegate { PopupMachine.Spawn(new BoosterUnlockedPopup("Spatula", BoosterType.Spatula, 3)); }
                }
            }),
            new TutorialSet("fireworkUnlock", new List<TutorialStep>()
            {
                new TutorialStep()
                {
                    GamePosition = GamePosition.PostGame,
                    IsReady = delegate { return InOrAboveLevel(6); },
                    action = delegate { PopupMachine.Spawn(new BoosterUnlockedPopup("Firework", BoosterType.Firework, 3)); }
                }
            }),
            new TutorialSet("potUnlock", new List<TutorialStep>()
            {
                new TutorialStep()
                {
                    GamePosition = GamePosition.PostGame,
                    IsReady = delegate { return InOrAboveLevel(UN_AIRDROP); },
                    action = delegate { PopupMachine.Spawn(new BoosterUnlockedPopup("Pot", BoosterType.Pot, 3)); }
                }
            }),
            new TutorialSet("matchboxUnlock", new List<TutorialStep>()
            {
                new TutorialStep()
                {
                    GamePosition = GamePosition.PostGame,
                    IsReady = delegate { return InOrAboveLevel(15); },
                    action = delegate { PopupMachine.Spawn(new BoosterUnlockedPopup("Matchbox", BoosterType.Matchbox, 3)); }
                }
            }),
            new TutorialSet("swapUnlock", new List<TutorialStep>()
            {
                new TutorialStep()
                {
                    GamePosition = GamePosition.PostGame,
                    IsReady = delegate { return InOrAboveLevel(26); },
                    action = delegate { PopupMachine.Spawn(new BoosterUnlockedPopup("Swap", BoosterType.Swap, 3)); }
                }
            }),
            new TutorialSet("airdropUnlock", new List<TutorialStep>()
            {
                new TutorialStep()
                {
                    GamePosition = GamePosition.PostGame,
                    IsReady = delegate { return InOrAboveLevel(30); },
                    action = delegate { PopupMachine.Spawn(new BoosterUnlockedPopup("Airdrop", BoosterType.Airdrop, 3)); }
                }
            }),
            new TutorialSet("multiUnlock", new List<TutorialStep>()
            {
                new TutorialStep()
                {
                    GamePosition = GamePosition.PostGame,
                    IsReady = delegate { return InOrAboveLevel(21); },
                    action = delegate { PopupMachine.Spawn(new BoosterUnlockedPopup("Multi", BoosterType.Multi, 3)); }
                }
            }),
            new TutorialSet("blowtorchUnlock", new List<TutorialStep>()
            {
                new TutorialStep()
                {
                    GamePosition = GamePosition.PostGame,
                    IsReady = delegate { return InOrAboveLevel(36); },
                    action = delegate { PopupMachine.Spawn(new BoosterUnlockedPopup("Blowtorch", BoosterType.Blowtorch, 3)); }
                }
            }),
            new TutorialSet("oldTutorialTransfer", new List<TutorialStep> ()
            {
                new TutorialStep()
                {
                    GamePosition = GamePosition.Transfer,
                    IsReady = delegate { return true; },
                    action = delegate { TutorialMediator.TransferOldTutorialBoosters(); }
                }
            }),
           new TutorialSet("firstBombMixObjective", new List<TutorialStep>() {
                new TutorialStep()
                {
                    GamePosition = GamePosition.GameStart,
                    IsReady = delegate {
                        return InLevel(152);
                        },
                    action = delegate {
                        ShowTip(43, CloseTrigger.NextTap, true, false);
                    }
                }
            }, -1, null)

            };
        static void ShowTip(int index, CloseTrigger trigger, [CanBeNull] Action onRemove = null, bool concurrent = false) {
            UserInterface.System.PopupMachine.Spawn(new TipPopup(index, trigger, onRemove: onRemove), concurrent);
        }
        static void ShowTip(int index, CloseTrigger trigger,bool lockGameOnEntry, bool lockGameOnExit, [CanBeNull] Action onRemove = null, bool concurrent = false) {
            UserInterface.System.PopupMachine.Spawn(new TipPopup(index, trigger, lockGameOnEntry, lockGameOnExit, onRemove: onRemove), concurrent);
        }
        private static void DebugCompleteLevel(int level) {
            ProgressionMediator.CompleteLevel(level, 999999, 3);
            Bank.CreditCurrency(Currency.Standard, 100);
        }
        private static void CheckForStep(GamePosition gamePosition) {
            TutorialMediator.CheckForStep(gamePosition);
        }
        private static bool InLevel(int level) {
            return MatchMediator.CurrentLevelIndex == level;
        }
        private static bool InOrAboveLevel(int level) {
            return MatchMediator.CurrentLevelIndex >= level;
        }
        private static int CompletedLevels() {
            return ProgressionMediator.GetCompletedLevels();
        }
    }
}
