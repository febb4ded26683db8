/*
 * Handles server messages on the main thread. Each frame, Update pulls up to ten received
 * hashtables from the network manager. ParseMessage then switches on their type byte and applies
 * the effect: popups, server clock updates, sign-in rewards, premium currency sync, or reloading
 * announcements and messages. The object survives scene loads. loginCallback passes the user id
 * and result code of a login response to other code. Each table must carry a "type" byte, and most
 * types also need an "obj" payload of the matching response class.
 */
using System;
using System.Collections;
using BraleTix;
using BraleTix.Net;
using SocialModule;

public class NetControl : MonoSingleton<NetControl> {
    
    /// <summary>
    /// Reused as the ref target for GetOneNetRecvData and cleared after each message is handled.
    /// </summary>
    Hashtable table;
    /// <summary>
    /// Caps the messages handled in one frame, so a burst is spread over several frames.
    /// </summary>
    const int maxMessagePerFrame = 10;
    int recvCount = maxMessagePerFrame;
    bool waitBackStage = false;
    
    /// <summary>
    /// Receives the user id as a string and the login result code when a login response arrives.
    /// </summary>
    public System.Action<string, int> loginCallback;
    
    protected override void Awake()
    {
        base.Awake();
    }
    void Start () {
        DontDestroyOnLoad(gameObject);
    }
    void Update () {
        // Stops after ten messages or when the queue is empty; the counter is refilled for the
        // next frame.
        while (recvCount > 0 && NetManager.Instance.GetOneNetRecvData(ref table)) {
            ParseMessage (table);
            table = null;
            recvCount--;
        }
        recvCount = maxMessagePerFrame;
    }
    
    void ParseMessage (Hashtable table)
    {
        // The value is unboxed as a byte, so a type stored as any other numeric type throws
        // InvalidCastException.
        byte type = (byte)table["type"];
        
        switch (type) {
        // Ping and king-update responses need no handling.
        case (int)MessageType.Res_Ping:
            {
                break;
            }
        case (int)MessageType.Res_Fail:
            {
                FailRes frp = (FailRes)table["obj"];
                // Fail code 0 shows the maintenance announcement. Any other code shows a generic
                // popup keyed "ServerFail" plus the code, and code 8 also logs the user out.
                if (frp.FailCode==0) {
                    //停服
                    UserInterface.System.PopupMachine.Spawn(new AnnouncePopop("服务器维护", "服务器正在维护中，请耐心等待\n可加入《疯狂爱消厨》官方群：12345678了解第一手情况！"), true);
                }else{
                    FailRes b = (FailRes)table["obj"];
                    UserInterface.System.PopupMachine.Spawn(new GenericPopup("userInfoTip", "ServerFail" + b.FailCode, CloseTrigger.ShortDelay),
                        true);
                    if (frp.FailCode==0 || frp.FailCode==8) {
                        SocialMediator.FenreNixNetwork.Logout();
                    }
                }
                break;
            }
        case (int)MessageType.Res_Login:
            {
                LoginRes lrp=(LoginRes)table["obj"];
                
                // The format string contains no date fields, so it yields the 1970-01-01 epoch
                // text regardless of the current time; the server's seconds are added to that.
                NetManager.Instance.ServerTimeUTC=DateTime.Parse(  DateTime.Now.ToString("1970-01-01 00:00:00") ).AddSeconds(lrp.ServerUTC);
                
                if (loginCallback!=null) {
                    loginCallback(lrp.UserID.ToString(), lrp.Code);
                }
                break;
            }
        case (int)MessageType.Res_WeekSign:
            {
                WeekSignRes srp=(WeekSignRes)table["obj"];
                
                string gifttips=string.Empty;
                
                // Each gift is credited by ID: 10001 adds premium currency, 20001 standard
                // currency, and the listed 3xxxx and 4xxxx IDs become virtual goods. Any other ID
                // credits nothing here but is still listed in the summary.
                for (int i = 0; i < srp.Gifts.Length; i++) {
                    switch (srp.Gifts[i].ID) {
                    case 10001:
                        Purchasing.Bank.CreditCurrency(Purchasing.Currency.Premium, srp.Gifts[i].Count);
                        break;
                    case 20001:
                        Purchasing.Bank.CreditCurrency(Purchasing.Currency.Standard, srp.Gifts[i].Count);
                        break;
                    case 30001:
                    case 31001:
                    case 32001:
                    case 33001:
                    case 40001:
                    case 41001:
                    case 42001:
                    case 43001:
                        LANTAVAN.Server.GameStateAssistant.UpdateVirtualGoods(LANTAVAN.Server.Constants.ItemType(srp.Gifts[i].ID),srp.Gifts[i].Count,null);
                        break;
                    case 44001:
                        break;
                    case 50001:
                        break;
                    case 51001:
                        break;
                    default:
                        break;
                    }
                    // Builds a summary such as "NameAx2，NameBx5", joined with a full-width comma.
                    if(!string.IsNullOrEmpty(gifttips)) gifttips+="，";
                    gifttips+=LANTAVAN.Server.Constants.ItemName(srp.Gifts[i].ID)+"x"+srp.Gifts[i].Count.ToString();
                }
                
                // A reissued sign-in increments the resign counter and uses the resign message,
                // otherwise the normal success message is shown. Sign days are updated in both
                // cases.
                if (DailySigninDataManager.IsReissue)
                {
                    DailySigninDataManager.ReSign++;
                    UserInterface.System.PopupMachine.Spawn(new GenericPopup("userInfoTip",
                        string.Format(LANTAVAN.Localization.LocalizationMediator.Localize("dailySigninResignSuc"),gifttips)
                        , CloseTrigger.ShortDelay),
                        true);
                }
                else
                {
                    UserInterface.System.PopupMachine.Spawn(new GenericPopup("userInfoTip",
                        string.Format(LANTAVAN.Localization.LocalizationMediator.Localize("dailySigninSuc"), gifttips)
                        , CloseTrigger.ShortDelay), true);
                }
                DailySigninDataManager.SetSignDays(srp.SignDay);

                break;
            }
        case (int)MessageType.Res_SignData:
            {
                SignDataRes srp = (SignDataRes)table["obj"];
                DailySigninDataManager.SetDataInfo(srp);
                break;
            }
        case (int)MessageType.Res_ExchangeActive:
            {
                UserInterface.System.PopupMachine.Spawn(new GenericPopup("userInfoTip", "礼包兑换成功！"
                    , CloseTrigger.ShortDelay),
                    true);
                break;
            }
        case (int)MessageType.Res_ServerTime:
            {
                ServerTimeRes str = (ServerTimeRes)table["obj"];
                NetManager.Instance.ServerTimeUTC = DateTime.Parse(DateTime.Now.ToString("1970-01-01 00:00:00")).AddSeconds(str.StartDate);
                break;
            }
        case (int)MessageType.Res_Exchange:
            {
                MallBuyRes mbr=(MallBuyRes)table["obj"];
                
                // Completes the pending store purchase, then replaces the local premium balance
                // with the server's diamond count and refreshes the bank.
                Purchasing.Store.PurchaseCallBack();
                
                LANTAVAN.Server.WalletAssistant.PremCurrency = mbr.Diamond; //为了有同步服务器
                Purchasing.Bank.Refresh();
                break;
            }
        case (int)MessageType.Res_Friend:
            {
                FriendRes sfr = (FriendRes)table["obj"];
                // The friend responses and notices only show a popup listing their raw fields.
                UserInterface.System.PopupMachine.Spawn(new GenericPopup("Res_Friend",
                    "Res_Friend UserID:" + sfr.UserID + "       FriendID:" + sfr.FriendID + "       Opreate:" + sfr.Opreate,
                    CloseTrigger.HandleSelf), true);
                break;
            }
        case (int)MessageType.Res_FriendReturn:
            {
                FriendRes sfr = (FriendRes)table["obj"];
                UserInterface.System.PopupMachine.Spawn(new GenericPopup("Res_FriendReturn",
                    "Res_FriendReturn UserID:" + sfr.UserID + "       FriendID:" + sfr.FriendID + "       Opreate:" + sfr.Opreate,
                    CloseTrigger.HandleSelf), true);
                break;
            }
        case (int)MessageType.Res_UpdateKing:
            {
                break;
            }
        case (int)MessageType.SM_AnnounceNotice:
            {
                PublishNoticeSM pns = (PublishNoticeSM)table["obj"];
                UserInterface.System.PopupMachine.Spawn(new AnnouncePopop(pns.Title, pns.Content, false), true);
                break;
            }
        case (int)MessageType.SM_RefreshAnnounce:
            {
                // Announcement and message refresh notices just trigger a reload with no callback.
                LANTAVAN.Server.AnnounceAssistant.LoadAnnounces(null);
                break;
            }
        case (int)MessageType.SM_RefreshDiamond:
            {
                DiamondSM pns = (DiamondSM)table["obj"];

                // The pushed diamond count overwrites the local premium balance before the bank
                // refreshes.
                LANTAVAN.Server.WalletAssistant.PremCurrency = pns.Diamond;
                Purchasing.Bank.Refresh();
                break;
            }
        case (int)MessageType.SM_RefreshMessage:
            {
                LANTAVAN.Server.MessageAssistant.FetchMessages(null);
                break;
            }
        case (int)MessageType.SM_FriendRequest:
            {
                FriendRes sfr = (FriendRes)table["obj"];
                UserInterface.System.PopupMachine.Spawn(new GenericPopup("SM_FriendReq",
                    "SM_FriendReq UserID:" + sfr.UserID + "       FriendID:" + sfr.FriendID + "       Opreate:" + sfr.Opreate,
                    CloseTrigger.HandleSelf), true);
                break;
            }
        case (int)MessageType.SM_FriendNotice:
            {
                FriendNoticeSM fns = (FriendNoticeSM)table["obj"];
                UserInterface.System.PopupMachine.Spawn(new GenericPopup("SM_FriendNotice",
                    "SM_FriendNotice FriendID:" + fns.FriendID + "       Level:" + fns.Level + "       Score:" + fns.Score,
                    CloseTrigger.HandleSelf), true);
                break;
            }
        default:
            {
                // Unknown types are logged and otherwise ignored.
                UnityEngine.Debug.Log("unKnownMessgae:::" + type);
                break;
            }
        }

    }

}
