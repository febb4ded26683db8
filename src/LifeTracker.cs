using UnityEngine;
using System;
using LANTAVAN.Localization;
using LANTAVAN.Server.Core.LocalData;
using LANTAVAN.Server.Core.ServerData;
using LANTAVAN.Utilities;
using LANTAVAN.Server;
using I2.Loc;
using BraleTix.Net;

/// <summary>
/// Life tracker. There is a slider in the main window
/// </summary>
public class LifeTracker : MonoBehaviour 
{
	#region 字段
    public delegate void LifeUpdate( int newLife, TimeSpan newTime );

	private const string _NEXT_TIME_FILENAME = "TimerNextTime";
    private static LifeTracker _instance;

    private DateTime? _nextTime;	//下次加生命的时间
    private static TimeSpan _regenTime = TimeSpan.MinValue;	//加生命的间隔，首次使用时从配置获取
    private static DateTime? _unlimitedLifeCutOff;	//无限生命的过期时间
	#endregion
    
    /// <summary>
    /// 生命数量或剩余时间更新时触发
    /// </summary>
    public static event LifeUpdate LifeUpdatedEvent;
   
    /// <summary>
    /// 生命追踪器的实例
    /// </summary>
    public static LifeTracker Instance
    {
        get
        {
            if ( _instance == null )
            {
                var lifeTrackerObj = new GameObject("Life Tracker");
                _instance = lifeTrackerObj.AddComponent<LifeTracker>();
					
            }
			
            return _instance;
        }
    }
    
	/// <summary>
	/// 生命上限
	/// </summary>
	public static int MaxLives { get { return Constants.MAX_LIVES; } }



	/// <summary>
    /// 生命的数量，映射GameState.Lives
    /// </summary>
    public int Life
    {
        get { return GameStateAssistant.Lives; }
        set { GameStateAssistant.Lives = value; }
    }

    private DateTime NextTime
    {
        get
        {
            if( !_nextTime.HasValue )
            {
                // The file has never been accessed, this is either the first attempt or the file has been deleted since
                if( FileIO.FileExists( _NEXT_TIME_FILENAME, string.Empty) )
                {
                    byte[] data = FileIO.ReadFromDisk<byte[]>(_NEXT_TIME_FILENAME, string.Empty);
                    _nextTime = FileIO.Deserialize<DateTime>(Obfuscator.DeObfuscate(data));
                }
                else
                    _nextTime = DateTime.MinValue;

            }

            return _nextTime.Value;
        }
        
        set
        {
            _nextTime = value;
            
            byte[] encryptedBytes = FileIO.SerializeToBytes(NextTime);
            FileIO.WriteToDisk(Obfuscator.Obfuscate(encryptedBytes), _NEXT_TIME_FILENAME, string.Empty);
        }
    }


    private static TimeSpan RegenTime
    {
        get
        {
            if (_regenTime == TimeSpan.MinValue)
            {
                _regenTime = new TimeSpan(0, ConfigAssistant.LifeRefreshInterval, 0);                
            }
            return _regenTime;
        }
    }

    private static DateTime UnlimitedLivesCutOff
    {
        get
        {
            if (!_unlimitedLifeCutOff.HasValue)
            {
				_unlimitedLifeCutOff = FileIO.FileExists("UnlimitedTimeCutOff", string.Empty) ? 
					FileIO.Deserialize<DateTime>(Obfuscator.DeObfuscate(FileIO.ReadFromDisk<byte[]>("UnlimitedTimeCutOff", string.Empty))) : default(DateTime);
            }
            return _unlimitedLifeCutOff.Value;
        }

        set
        {
            _unlimitedLifeCutOff = value;
            
            byte[] encryptedBytes = FileIO.SerializeToBytes(_unlimitedLifeCutOff);
            FileIO.WriteToDisk(Obfuscator.Obfuscate(encryptedBytes), "UnlimitedTimeCutOff", string.Empty);
        }
    }

    /// <summary>
    /// 当游戏第一次载入的时候，检测是否NextTime为初始值DateTime.MinValue
    /// </summary>
    private void Start()
    {
        // We first check to see if the NextTimer has been used yet, this will happen on the first install of the app only
        if ( NextTime == DateTime.MinValue )
            ResetTimer( true );
    }
	
	/// <summary>
    /// 判断是否满血
    /// </summary>
    public bool LivesFull
    {
        get { return Life == MaxLives; }
	}
	
	/// <summary>
	/// Update this instance.
	/// </summary>
    private void Update()
    {
		if (LANTAVAN.Server.UserAssistant.User == null)
			return;
		if( UnlimitedLives() )
			SendUpdatedEvent(  );

        // If the life counter has become greater than the max, we need to clamp the values downwards
        if( Life > MaxLives )
        {
            Life = MaxLives;
            ResetTimer( true );
            SendUpdatedEvent(  );
            return;
        }

        // If we're at full lives, don't need to update anything
        if ( LivesFull )
            return;

        // If there's still time left on the next life, then continue
        if ( NextTime > NetManager.Instance.ServerTimeUTC )
        {
            SendUpdatedEvent(  );
            return;
        }

        // The timer has completed, give a life
        AddLife();
        ResetTimer(false);
    }

    /// <summary>
    /// Adds a/some lives to the stat counter, clamps between 0 and the maximum
    /// </summary>
    /// <param name="amount">How many lives to add</param>
    public void AddLife(int amount = 1)
    {
        bool wasFull = LivesFull;
        Life = Mathf.Clamp( Life + amount, 0, MaxLives);

        // If we were full before, the tracker starts fresh
        if( wasFull )
            ResetTimer(true);

        SetLivesNotification();
		SendUpdatedEvent(  );
    }    
    
    /// <summary>
    /// Removes a number of lives from the counter
    /// </summary>
    /// <param name="amount">The amound of lives we are taking from our counter</param>
    public void TakeLife(int amount = 1)
    {
        if( !UnlimitedLives() )
        {
            AddLife(-amount);            
            SetLivesNotification();
        }               
    }    

    /// <summary>
    /// Attempts to remove 1 lives from the counter
    /// </summary>
    /// <returns>If the operation succeded or not</returns>
    public bool AttemptTakeLife()
    {
        // Admin controlled infinity period            
        if( UnlimitedLives() )
            return true;
        
        if( Life <= 0 )
            return false;
        
        TakeLife();
        return true;        
    }    

    /// <summary>
    /// Returns how much time is left until the lives are replenished for use in push notifications
    /// </summary>
    public int GetRemainingNotificationTime( ) 
    {
        // Get the seconds and persist as a ushort
        double secs = GetRemaining().TotalSeconds;

        // Multiply the time remaining by how many lives are left, then add our remaining count down
        //0<Life<5 
        int lifeNum = MaxLives - Life - 1;
        int sec = lifeNum * (int)RegenTime.TotalSeconds + (int)secs;
        return sec;
    }

    public void SetLivesNotification()
    {
        // Only if the life count is full is there no need to have a notification
        if (LivesFull)
        {
        }
        else if (Life <= 0)
        {
            int rand = UnityEngine.Random.Range(0, 4);

            int time = GetRemainingNotificationTime();
        }
    }


    /// <summary>
    /// Adds a life and restarts the timer, unless the lives are already full
    /// </summary>
    public void RefillLives()
    {
        if (Life >= MaxLives)
            return;

        // Process a life refill
        AudioController.Instance.PlaySound("Refill_Lives", 1f, false, 0.1f);
        AddLife();

        ResetTimer(true);
    }

    /// <summary>
    /// Returns how much time is left until the next life
    /// </summary>
    /// <returns>Time remaining</returns>
    public TimeSpan GetRemaining()
    {
        // If unlimited lives available admin controlled
        if( UnlimitedLives() )
            return UnlimitedLivesCutOff - NetManager.Instance.ServerTimeUTC;

        
        if( Life >= MaxLives || NextTime <= NetManager.Instance.ServerTimeUTC )
            return new TimeSpan (0);

        return  NextTime - NetManager.Instance.ServerTimeUTC;
    }
 
    /// <summary>
    /// Resets the time for the next life, if it a full reset removes the already elapsed time and starts fresh
    /// </summary>
    /// <param name="fullReset"></param>
    private void ResetTimer( bool fullReset = false )
    {
        if( fullReset )
        {
            NextTime = NetManager.Instance.ServerTimeUTC + RegenTime;
            return;
        }
        
        NextTime += RegenTime;
    }

    /// <summary>
    /// Sends out the event to update any time / life listeners
    /// </summary>
    private void SendUpdatedEvent(  )
    {
        if( LifeUpdatedEvent != null )
            LifeUpdatedEvent( Life, GetRemaining() );
    } 


    /// <summary>
    /// Sets how long lives are unlimited, called by an external event such as a player purchase
    /// </summary>
    /// <param name="freeTime"></param>
    public static void SetUnlimitedTimeOut( TimeSpan freeTime )
    {
        // Set the time
        UnlimitedLivesCutOff = NetManager.Instance.ServerTimeUTC + freeTime;        
        
        // Update the timer
        Instance.SendUpdatedEvent(  );
    }
	
	/// <summary>
	/// Unlimiteds the lives.
	/// </summary>
	/// <returns><c>true</c>, if lives was unlimiteded, <c>false</c> otherwise.</returns>
    public bool UnlimitedLives()
    {
        return NetManager.Instance.ServerTimeUTC < UnlimitedLivesCutOff;        
    }

	/// <summary>
	/// Determines whether this instance is full lives.
	/// </summary>
	/// <returns><c>true</c> if this instance is full lives; otherwise, <c>false</c>.</returns>
    public bool IsFullLives()
    {
        return Life == MaxLives;
    }
	#region 服务器模块

    public static void CalculateLifeRestore( DateTime lastSave )
    {

        if( Log.Validate( Log.Type.Server, Log.Verbosity.Entry ) )
            Debug.Log( "LifeTracker - Calculate Lives to be restored." );		

		TimeSpan totalSceondsAway = NetManager.Instance.ServerTimeUTC - lastSave ;
        int lifesToRestore = RegenTime.TotalMinutes > 0 ? (int)(totalSceondsAway.TotalMinutes / RegenTime.TotalMinutes) : 0;
        if( lifesToRestore > 0 )
            Instance.AddLife(lifesToRestore);
    }
    #endregion
}
